/*
 * Draws one seat of the hand visualizer as a four-row grid: cards with a hand-strength label,
 * avatar with emoji and callout, name, and credit. Every label binds to this control's own
 * OBJPlayerModel, because the control is its own binding context. SetBaseTableEvent subscribes to
 * a table's UpdatePlayerControl event. Each command sent to this seat, or to seat 0, updates the
 * model or the card images. Changing PlayerControlState runs OnPlayerStateChanged, which sets
 * visibility and opacity.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;
using Xamarin.Forms;

namespace BraroDex.Views.GameTableVisualizer
{
    /// <summary>
    /// One seat of the hand visualizer: the player's avatar, name, credit, callout and cards, driven by the replayed seat commands.
    /// </summary>
    public class CSTVisualizerPlayerControl : Grid, IDisposable
    {
        /// <summary>
        /// Two-way with a null default, but the constructor assigns a fresh model at once.
        /// </summary>
        public static readonly BindableProperty PlayerModelProperty =
            BindableProperty.Create(nameof(OBJPlayerModel), typeof(PlayerModel), typeof(CSTVisualizerPlayerControl), null, BindingMode.TwoWay);

        public PlayerModel OBJPlayerModel
        {
            get { return (PlayerModel)GetValue(PlayerModelProperty); }
            set { SetValue(PlayerModelProperty, value); }
        }

        /// <summary>
        /// The default is HIDE, which matches IsVisible = false in the constructor. The callback
        /// runs only when the value actually changes.
        /// </summary>
        public static readonly BindableProperty PlayerStateProperty =
            BindableProperty.Create(nameof(PlayerControlState), typeof(PlayerState), typeof(CSTVisualizerPlayerControl), PlayerState.HIDE, BindingMode.TwoWay, null, OnPlayerStateChanged);

        public PlayerState PlayerControlState
        {
            get { return (PlayerState)GetValue(PlayerStateProperty); }
            set { SetValue(PlayerStateProperty, value); }
        }

        /// <summary>
        /// Left at -1, the seat matches no seat number, so only seat-0 commands reach it.
        /// </summary>
        public static readonly BindableProperty PlayerSeatPositionProperty =
            BindableProperty.Create(nameof(PlayerSeatPosition), typeof(int), typeof(CSTVisualizerPlayerControl), -1, BindingMode.OneWay);

        public int PlayerSeatPosition
        {
            get { return (int)GetValue(PlayerSeatPositionProperty); }
            set { SetValue(PlayerSeatPositionProperty, value); }
        }

        #region "UI Element"
        private Image PlayerAvatar;
        private Image PlayerEmoji;
        private Label txtPlayerName;
        private Label txtPlayerCredit;
        private Label lblCallout;
        private Label lblHandStrength;
        private StackLayout CardsLayout;
        /// <summary>
        /// Slots for card positions 1 to 7; ShowPlayerCard maps position n to index n - 1.
        /// </summary>
        private Image[] PlayerCards = new Image[7];
        #endregion
        /// <summary>
        /// The table whose event is subscribed, compared so the same table is not subscribed twice.
        /// </summary>
        private BaseGameTable objBaseGameTable;
        /// <summary>
        /// Makes repeated Dispose calls do nothing after the first.
        /// </summary>
        private bool disposed = false;

        public CSTVisualizerPlayerControl()
        {
            try
            {
                // The model exists before any binding is made, so the binding paths below resolve
                // to it.
                OBJPlayerModel = new PlayerModel();
                OBJPlayerModel.PlayerColorNote = Color.Transparent;
                RowSpacing = 0;
                ColumnSpacing = 0;
                // Hidden until a state change makes it visible.
                IsVisible = false;
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Negative spacing overlaps neighboring cards by 20 units.
                CardsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = -20, HorizontalOptions = LayoutOptions.Center };
                for (int i = 0; i < PlayerCards.Length; i++)
                {
                    PlayerCards[i] = new Image { WidthRequest = 40, HeightRequest = 56, IsVisible = false };
                    CardsLayout.Children.Add(PlayerCards[i]);
                }
                Grid.SetRow(CardsLayout, 0);
                Children.Add(CardsLayout);

                PlayerAvatar = new Image { WidthRequest = 70, HeightRequest = 70, HorizontalOptions = LayoutOptions.Center };
                PlayerAvatar.SetBinding(Image.SourceProperty, "OBJPlayerModel.PlayerImageURL");
                Grid.SetRow(PlayerAvatar, 1);
                Children.Add(PlayerAvatar);

                PlayerEmoji = new Image { WidthRequest = 50, HeightRequest = 50, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsVisible = false };
                Grid.SetRow(PlayerEmoji, 1);
                Children.Add(PlayerEmoji);

                lblCallout = new Label { TextColor = Color.Yellow, FontSize = 12, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start };
                lblCallout.SetBinding(Label.TextProperty, "OBJPlayerModel.PlayerCalloutText");
                Grid.SetRow(lblCallout, 1);
                Children.Add(lblCallout);

                txtPlayerName = new Label { TextColor = Color.White, FontSize = 12, HorizontalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
                txtPlayerName.SetBinding(Label.TextProperty, "OBJPlayerModel.PlayerDisplayName");
                Grid.SetRow(txtPlayerName, 2);
                Children.Add(txtPlayerName);

                txtPlayerCredit = new Label { TextColor = Color.White, FontSize = 12, HorizontalOptions = LayoutOptions.Center };
                // Shows up to two decimals without trailing zeros: 3.14159 gives "3.14", 10 gives
                // "10", 2.5 gives "2.5".
                txtPlayerCredit.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.PlayerCredit", stringFormat: "{0:0.##}"));
                Grid.SetRow(txtPlayerCredit, 3);
                Children.Add(txtPlayerCredit);

                lblHandStrength = new Label { TextColor = Color.FromRgb(240, 240, 30), FontSize = 10, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.End };
                lblHandStrength.SetBinding(Label.TextProperty, "OBJPlayerModel.HandStrength");
                // Shares row 0 with the cards and sits at the bottom of that row.
                Grid.SetRow(lblHandStrength, 0);
                Children.Add(lblHandStrength);

                // All binding paths above start from this control, so they follow whatever
                // OBJPlayerModel is set to.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTVisualizerPlayerControl " + ex.Message);
            }
        }

        private static void OnPlayerStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CSTVisualizerPlayerControl objControl = (CSTVisualizerPlayerControl)bindable;
            PlayerState state = (PlayerState)newValue;
            // SEATED shows the seat at full opacity, while OCCUPIED and SITOUT show it at 0.5.
            // HIDE and any other state hide it.
            objControl.IsVisible = state == PlayerState.SEATED || state == PlayerState.OCCUPIED || state == PlayerState.SITOUT;
            objControl.Opacity = state == PlayerState.SITOUT || state == PlayerState.OCCUPIED ? 0.5 : 1;
            if (objControl.OBJPlayerModel != null)
            {
                // Mirrors the state into the model.
                objControl.OBJPlayerModel.PlayerStatus = state;
            }
        }

        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            // Calling again with the same table does nothing, so its handler is not attached
            // twice.
            if (objBaseGameTable == baseGameTable)
            {
                return;
            }
            objBaseGameTable = baseGameTable;
            // Every UpdatePlayerControl event from that table runs the command handler below.
            baseGameTable.UpdatePlayerControl += async (CmdEventArgs obj) => await BaseGameTable_UpdatePlayerControl(obj);
        }

        /// <summary>
        /// Shows card number CardNo (-1 = face down) at position cardPos (1..7) of the player's hand.
        /// </summary>
        public Task ShowPlayerCard(int cardPos, int CardNo)
        {
            try
            {
                // Positions outside 1 to 7 (e.g. 0 or 8) return without changing anything.
                if (cardPos < 1 || cardPos > PlayerCards.Length)
                {
                    return Task.CompletedTask;
                }
                Image objCard = PlayerCards[cardPos - 1];
                // A negative card number shows the back-card image; any other goes to
                // ModCommon.GetDeckCard.
                objCard.Source = CardNo < 0 ? BackCardImage() : ModCommon.GetDeckCard(CardNo);
                objCard.IsVisible = true;
                // Restores full opacity after a HIDECARDSFOLD dimming.
                objCard.Opacity = 1;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTVisualizerPlayerControl-ShowPlayerCard " + ex.Message);
            }
            return Task.CompletedTask;
        }

        private string BackCardImage()
        {
            // With no theme it uses "backcard3", and ".png" is appended when missing: "red"
            // becomes "red.png".
            string backCard = string.IsNullOrEmpty(OBJPlayerModel.BackCardTheme) ? "backcard3" : OBJPlayerModel.BackCardTheme;
            return backCard.EndsWith(".png") ? backCard : backCard + ".png";
        }

        /// <summary>
        /// Entry i goes to position i + 1. Non-numeric entries leave their slot as it was, and
        /// entries past seven are ignored. Example: ["12","x","-1"] shows card 12 in slot 1, leaves
        /// slot 2 alone, and puts a back card in slot 3.
        /// </summary>
        private void ShowCards(string[] cards)
        {
            for (int i = 0; i < PlayerCards.Length; i++)
            {
                if (i < cards.Length && int.TryParse(cards[i], out int cardNo))
                {
                    ShowPlayerCard(i + 1, cardNo);
                }
            }
        }

        private void HideCards()
        {
            foreach (Image objCard in PlayerCards)
            {
                objCard.IsVisible = false;
                // Clearing the source keeps an old card from flashing when the slot is shown
                // again.
                objCard.Source = null;
            }
        }

        private void ClearDetails()
        {
            HideCards();
            OBJPlayerModel.PlayerName = string.Empty;
            OBJPlayerModel.PlayerDisplayName = string.Empty;
            OBJPlayerModel.PlayerImageURL = string.Empty;
            OBJPlayerModel.PlayerCredit = 0;
            OBJPlayerModel.PlayerCalloutText = string.Empty;
            OBJPlayerModel.HandStrength = string.Empty;
            OBJPlayerModel.PlayerId = 0;
            // Setting HIDE runs OnPlayerStateChanged, which hides the whole seat.
            PlayerControlState = PlayerState.HIDE;
        }

        Task BaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Example: the control at seat 3 handles commands for seat 3 and seat 0, and
                // ignores seat 5.
                if (PlayerSeatPosition != e.playerSeatNo && e.playerSeatNo != 0)
                {
                    return Task.CompletedTask;
                }
                // Null details become an empty array. A command that indexes into it then throws,
                // and the catch below logs it with the command name.
                string[] details = e.objCommandDetails ?? new string[0];
                switch (e.command)
                {
                    case "SETDETAILS":
                        // Expects at least nine fields: [3] goes into the anonymous name, [4] is
                        // the name, [5] the dealer flag, [6] the credit, and [8] chooses OCCUPIED
                        // (dimmed) over SEATED. Fields [11], [16] and [17] are optional and get
                        // defaults when absent.
                        PlayerControlState = Convert.ToBoolean(details[8]) ? PlayerState.OCCUPIED : PlayerState.SEATED;
                        OBJPlayerModel.PlayerName = details[4];
                        OBJPlayerModel.IsDealer = Convert.ToBoolean(details[5]);
                        OBJPlayerModel.PlayerCredit = Convert.ToDouble(details[6]);
                        OBJPlayerModel.PlayerVIPLevel = details.Length > 11 ? details[11] : string.Empty;
                        OBJPlayerModel.PlayerId = details.Length > 16 ? Convert.ToInt64(details[16]) : 0;
                        // On an anonymous table the name is "ANONYM" plus field 3, e.g. "ANONYM2".
                        OBJPlayerModel.PlayerDisplayName = OBJPlayerModel.IsAnonymousTable ? "ANONYM" + details[3] : details[4];
                        // The stock avatar is used on anonymous tables or when field 17 is missing
                        // (fewer than 18 fields).
                        OBJPlayerModel.PlayerImageURL = OBJPlayerModel.IsAnonymousTable || details.Length <= 17 ? "Annonymus_Avatar.png" : details[17];
                        break;
                    case "PLAYERCREDIT":
                        OBJPlayerModel.PlayerCredit = Convert.ToDouble(details[1]);
                        break;
                    case "CALLOUT":
                        // Uses field 1 when it is present and non-empty, else field 0.
                        OBJPlayerModel.PlayerCalloutText = details.Length > 1 && !string.IsNullOrEmpty(details[1]) ? details[1] : details[0];
                        break;
                    case "PLAYERACTION":
                    case "MOVEPLAYERACTION":
                        // Any player action clears the previous callout.
                        OBJPlayerModel.PlayerCalloutText = string.Empty;
                        break;
                    case "PLAYERBACK":
                        // Only the exact string "true" seats the player; anything else, or no
                        // field, means SITOUT, shown dimmed.
                        PlayerControlState = details.Length > 0 && details[0] == "true" ? PlayerState.SEATED : PlayerState.SITOUT;
                        break;
                    case "ALLPLAYERCARDS":
                        // The first two fields are not cards, so card 1 is field 2.
                        ShowCards(details.Skip(2).ToArray());
                        break;
                    case "PLAYERCARDSINGAME":
                        ShowCards(details);
                        break;
                    case "HIDECARDSFOLD":
                        foreach (Image objCard in PlayerCards)
                        {
                            // Folded cards are dimmed, and ShowPlayerCard restores them to full
                            // opacity.
                            objCard.Opacity = 0.4;
                        }
                        break;
                    case "HIDECARDS":
                        HideCards();
                        break;
                    case "CRDCOMBINATION":
                        OBJPlayerModel.WinnerHandStrength = details.Length > 2 ? details[2] : string.Empty;
                        break;
                    case "HH":
                        OBJPlayerModel.HandStrength = details.Length > 1 ? details[1] : string.Empty;
                        break;
                    case "MYAVATAR":
                        // The current image stays when the command has fewer than three fields.
                        OBJPlayerModel.PlayerImageURL = details.Length > 2 ? details[2] : OBJPlayerModel.PlayerImageURL;
                        break;
                    case "EMOJI":
                        // Field 3 is the emoji key. Unknown keys are ignored. A known one shows
                        // for two seconds, and returning false makes the timer fire only once.
                        if (details.Length > 3 && AnimationCLS.objEmojiSpriteBtn.ContainsKey(details[3]))
                        {
                            PlayerEmoji.Source = AnimationCLS.objEmojiSpriteBtn[details[3]];
                            PlayerEmoji.IsVisible = true;
                            Device.StartTimer(TimeSpan.FromSeconds(2), () => { PlayerEmoji.IsVisible = false; return false; });
                        }
                        break;
                    case "CLEARDETAILS":
                        // Seat 0 clears only cards, callout and hand strengths, keeping the
                        // player. For a single seat, details ["0"] do nothing, while ["1"] or
                        // empty details clear the whole seat through ClearDetails.
                        if (e.playerSeatNo == 0 || details.Length == 0 || details[0] != "0")
                        {
                            if (e.playerSeatNo == 0)
                            {
                                HideCards();
                                OBJPlayerModel.PlayerCalloutText = string.Empty;
                                OBJPlayerModel.HandStrength = string.Empty;
                                OBJPlayerModel.WinnerHandStrength = string.Empty;
                            }
                            else
                            {
                                ClearDetails();
                            }
                        }
                        break;
                    case "CHANGETHEME":
                        // Only the model's theme changes; cards already shown keep their image
                        // until drawn face down again.
                        OBJPlayerModel.BackCardTheme = SettingsImplementationChanges.BACKCARDNAME;
                        break;
                }
            }
            catch (Exception ex)
            {
                // The command name is logged so a bad field layout can be traced to its command.
                ModCommon.TraceLog("Error CSTVisualizerPlayerControl-BaseGameTable_UpdatePlayerControl " + e.command + " " + ex.Message);
            }
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            // Disposing only hides the cards.
            HideCards();
        }
    }
}
