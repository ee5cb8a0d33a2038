/*
 * Draws one seat of the table and keeps its PlayerModel in step with the seat commands the table
 * sends. The control binds to itself, so every binding path starts at OBJPlayerModel, and model
 * changes redraw the name, credit, avatar, callout and status images. Commands come from the
 * table's UpdatePlayerControl event after SetBaseTableEvent, only those for this seat or for seat
 * 0 are applied, and Dispose detaches again. A tap raises OnSeatHereClicked with the seat and a
 * request to sit or to open the emoji box, while seven card frames show cards by position.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTPlayerControl : Grid, IDisposable
    {
        /// <summary>
        /// Registered as a two-way bindable property with a null default; the constructor replaces
        /// the null with a fresh model, and every binding below reads through it.
        /// </summary>
        public static readonly BindableProperty PlayerModelProperty =
            BindableProperty.Create("PlayerModel", typeof(PlayerModel), typeof(CSTPlayerControl), null, BindingMode.TwoWay);

        public PlayerModel OBJPlayerModel
        {
            get { return (PlayerModel)GetValue(PlayerModelProperty); }
            set { SetValue(PlayerModelProperty, value); }
        }

        /// <summary>
        /// Defaults to -1 until the table assigns the seat.
        /// </summary>
        public static readonly BindableProperty PlayerSeatPositionProperty =
            BindableProperty.Create(nameof(PlayerSeatPosition), typeof(int), typeof(CSTPlayerControl), -1, BindingMode.OneWay);

        public int PlayerSeatPosition
        {
            get { return (int)GetValue(PlayerSeatPositionProperty); }
            set { SetValue(PlayerSeatPositionProperty, value); }
        }

        private Image PlayerAvatar, ImgPlayerReserve, ImgPlayerControl, ImgColorNote, OwnEmojiAnimation;
        private Label txtPlayerName, txtPlayerCredit, txtPlayerCallout, txtWinnerHandStrength;
        private readonly StringToBooleanConverter stringToBooleanConverter = new StringToBooleanConverter();
        private readonly TapGestureRecognizer AddPlayerControlRecognizer = new TapGestureRecognizer();
        public event Action<int, string> OnSeatHereClicked;
        private CSTImageFrame Card1, Card2, Card3, Card4, Card5, Card6, Card7;
        private CSTChatBubble frmChatMsg;
        private StackLayout PlayerCards;
        private readonly ProfileImageFromURL SetProfileImage = new ProfileImageFromURL();
        private BaseGameTable objBaseGameTable;

        public CSTPlayerControl()
        {
            try
            {
                // The model must exist before AddPlayerControl binds to its properties; its colour
                // note starts transparent.
                OBJPlayerModel = new PlayerModel();
                OBJPlayerModel.PlayerColorNote = Color.Transparent;
                AddPlayerControl();
                // Setting the binding context to the control itself makes paths such as
                // "OBJPlayerModel.PlayerCredit" resolve against this control's model property.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-CSTPlayerControl " + ex.Message);
            }
        }

        public void AddPlayerControl()
        {
            try
            {
                // Four auto-height rows: cards on row 0, avatar on row 1, name box on row 2,
                // credit on row 3. Later children share these cells and are drawn over each other
                // in the order they are added.
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Negative spacing makes the seven card frames overlap; all of them start hidden
                // and are shown one at a time by ShowPlayerCard.
                PlayerCards = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = -20, HorizontalOptions = LayoutOptions.Center };
                Card1 = new CSTImageFrame { IsVisible = false };
                Card2 = new CSTImageFrame { IsVisible = false };
                Card3 = new CSTImageFrame { IsVisible = false };
                Card4 = new CSTImageFrame { IsVisible = false };
                Card5 = new CSTImageFrame { IsVisible = false };
                Card6 = new CSTImageFrame { IsVisible = false };
                Card7 = new CSTImageFrame { IsVisible = false };
                PlayerCards.Children.Add(Card1);
                PlayerCards.Children.Add(Card2);
                PlayerCards.Children.Add(Card3);
                PlayerCards.Children.Add(Card4);
                PlayerCards.Children.Add(Card5);
                PlayerCards.Children.Add(Card6);
                PlayerCards.Children.Add(Card7);
                Children.Add(PlayerCards, 0, 0);

                PlayerAvatar = new Image { HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFill };
                // The stored image URL reaches the Image through the ProfileImageFromURL
                // converter.
                PlayerAvatar.SetBinding(Image.SourceProperty, new Binding("OBJPlayerModel.PlayerImageURL", BindingMode.OneWay, SetProfileImage));
                Children.Add(PlayerAvatar, 0, 1);

                ImgColorNote = new Image { Aspect = Aspect.Fill };                                          // the name box, coloured by the player's note
                ImgColorNote.SetBinding(Image.SourceProperty, "OBJPlayerModel.PlayerColorNoteSource");
                Children.Add(ImgColorNote, 0, 2);

                txtPlayerName = new Label { HorizontalOptions = LayoutOptions.Center, TextColor = Color.White };
                txtPlayerName.SetBinding(Label.TextProperty, "OBJPlayerModel.PlayerDisplayName");
                Children.Add(txtPlayerName, 0, 2);

                txtPlayerCredit = new Label { HorizontalOptions = LayoutOptions.Center, TextColor = Color.White };
                txtPlayerCredit.SetBinding(Label.TextProperty, "OBJPlayerModel.PlayerCredit");
                // The credit's visibility follows PlayerStatus through the converter, with
                // "SEATED,OCCUPIED,SITOUT" as its parameter; the reserve and empty-seat images
                // below are bound the same way, each with a single state.
                txtPlayerCredit.SetBinding(VisualElement.IsVisibleProperty, new Binding("OBJPlayerModel.PlayerStatus", BindingMode.OneWay, stringToBooleanConverter, "SEATED,OCCUPIED,SITOUT"));
                Children.Add(txtPlayerCredit, 0, 3);

                txtPlayerCallout = new Label { HorizontalOptions = LayoutOptions.Center, TextColor = Color.Yellow };
                txtPlayerCallout.SetBinding(Label.TextProperty, "OBJPlayerModel.PlayerCalloutText");
                // The callout and the chat bubble share the cards' row and are drawn over the
                // cards.
                Children.Add(txtPlayerCallout, 0, 0);

                frmChatMsg = new CSTChatBubble { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start };
                Children.Add(frmChatMsg, 0, 0);

                OwnEmojiAnimation = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                OwnEmojiAnimation.SetBinding(Image.SourceProperty, "OBJPlayerModel.OwnPlayerEmoji");
                Children.Add(OwnEmojiAnimation, 0, 1);

                txtWinnerHandStrength = new Label { HorizontalOptions = LayoutOptions.Center, TextColor = Color.Yellow };
                txtWinnerHandStrength.SetBinding(Label.TextProperty, "OBJPlayerModel.WinnerHandStrength");
                Children.Add(txtWinnerHandStrength, 0, 2);

                // The reserve image, the empty-seat image and the emoji all share the avatar's
                // cell.
                ImgPlayerReserve = new Image { HorizontalOptions = LayoutOptions.Center, Source = AnimationCLS.PlayerControl_Reserve };
                ImgPlayerReserve.SetBinding(VisualElement.IsVisibleProperty, new Binding("OBJPlayerModel.PlayerStatus", BindingMode.OneWay, stringToBooleanConverter, "RESERVED"));
                Children.Add(ImgPlayerReserve, 0, 1);

                ImgPlayerControl = new Image { HorizontalOptions = LayoutOptions.Center, Source = AnimationCLS.EmptyPositionImgSrc };
                ImgPlayerControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("OBJPlayerModel.PlayerStatus", BindingMode.OneWay, stringToBooleanConverter, "AVIALABLETOSEAT"));
                Children.Add(ImgPlayerControl, 0, 1);

                // A tap anywhere on the seat goes to SitAtTable.
                AddPlayerControlRecognizer.Tapped += (sender, e) => SitAtTable();
                GestureRecognizers.Add(AddPlayerControlRecognizer);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-AddPlayerControl " + ex.Message);
            }
        }

        /// <summary>
        /// An empty seat requests SEATONTABLE; a hidden, unavailable or reserved seat requests
        /// nothing; every other state requests EMOJIBOX. The seat position is sent with the
        /// request.
        /// </summary>
        public void SitAtTable()
        {
            try
            {
                string ActionType = "";
                if (OBJPlayerModel.PlayerStatus == PlayerState.AVIALABLETOSEAT)
                    ActionType = "SEATONTABLE";
                else if (OBJPlayerModel.PlayerStatus != PlayerState.HIDE && OBJPlayerModel.PlayerStatus != PlayerState.NOTAVIALABLETOSEAT && OBJPlayerModel.PlayerStatus != PlayerState.RESERVED)
                    ActionType = "EMOJIBOX";
                if (ActionType != "")
                    OnSeatHereClicked?.Invoke(PlayerSeatPosition, ActionType);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-SitAtTable " + ex.Message);
            }
        }

        /// <summary>
        /// Maps positions 1 to 7 onto the card frames; any other position gives null.
        /// </summary>
        private CSTImageFrame GetCard(int cardPos)
        {
            switch (cardPos)
            {
                case 1: return Card1;
                case 2: return Card2;
                case 3: return Card3;
                case 4: return Card4;
                case 5: return Card5;
                case 6: return Card6;
                case 7: return Card7;
                default: return null;
            }
        }

        /// <summary>
        /// Shows the frame at cardPos: -1 and -2 draw the card back, and any other number is passed
        /// on as the card's value. Positions outside 1 to 7 are ignored. The work is synchronous,
        /// so the returned task is already complete.
        /// </summary>
        public Task ShowPlayerCard(int cardPos, int CardNo)
        {
            try
            {
                CSTImageFrame Card = GetCard(cardPos);
                if (Card != null)
                {
                    Card.IsVisible = true;
                    if (CardNo == -1 || CardNo == -2)
                        Card.SetCardValue("SETBACKCARD");
                    else
                        Card.SetCardValue(CardNo.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-ShowPlayerCard " + ex.Message);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gives each of the seven frames the CLEARIMAGE value and leaves their visibility as it
        /// is.
        /// </summary>
        private void ClearPlayerCards()
        {
            for (int cardPos = 1; cardPos <= 7; cardPos++)
            {
                CSTImageFrame Card = GetCard(cardPos);
                Card.SetCardValue("CLEARIMAGE");
            }
        }

        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            objBaseGameTable = baseGameTable;
            baseGameTable.UpdatePlayerControl += BaseGameTable_UpdatePlayerControl;
        }

        private Task BaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Seat 0 addresses every seat, so a command sent with it reaches every control
                // subscribed to the same table.
                if (PlayerSeatPosition == e.playerSeatNo || e.playerSeatNo == 0)
                {
                    switch (e.command)
                    {
                        case "CLEARDETAILS":
                            ClearPlayerCards();
                            OBJPlayerModel.PlayerName = string.Empty;
                            OBJPlayerModel.PlayerDisplayName = string.Empty;
                            OBJPlayerModel.PlayerImageURL = string.Empty;
                            OBJPlayerModel.PlayerCredit = 0;
                            OBJPlayerModel.PlayerId = 0;
                            OBJPlayerModel.PlayerColorNoteSource = "name_chips.png";
                            OBJPlayerModel.IsDealer = false;
                            OBJPlayerModel.PlayerCalloutText = string.Empty;
                            OBJPlayerModel.WinnerHandStrength = string.Empty;
                            // A first detail of "1" marks the emptied seat as not open to sitting;
                            // no details, or any other value, leaves it open.
                            OBJPlayerModel.PlayerStatus = e.objCommandDetails != null && e.objCommandDetails.Length > 0 && e.objCommandDetails[0] == "1" ? PlayerState.NOTAVIALABLETOSEAT : PlayerState.AVIALABLETOSEAT;
                            break;
                        case "HIDECARDS":
                            ClearPlayerCards();
                            OBJPlayerModel.PlayerCalloutText = OBJPlayerModel.WinnerHandStrength = string.Empty;
                            break;
                        case "CHANGETHEME":
                        case "CHANGEFACECARDTHEME":
                            for (int cardPos = 1; cardPos <= 7; cardPos++)
                            {
                                CSTImageFrame Card = GetCard(cardPos);
                                // Only frames that hold a card are redrawn in the new theme; blank
                                // frames stay blank.
                                if (Card.CardSource != GameTableCard.BLANKIMAGE)
                                    Card.SetCardValue("CHANGETHEME");
                            }
                            break;
                        case "SITBACK":
                            OBJPlayerModel.PlayerStatus = PlayerState.SEATED;
                            break;
                        case "SETDETAILS":
                            // Reads fields 3 to 17 by fixed position, so a detail array shorter
                            // than 18 throws, is logged, and leaves the model with only the fields
                            // set before the failing read.
                            OBJPlayerModel.PlayerStatus = Convert.ToBoolean(e.objCommandDetails[8]) ? PlayerState.SITOUT : PlayerState.SEATED;
                            OBJPlayerModel.PlayerName = e.objCommandDetails[4];
                            // Matching the name with the signed-in user's email records this seat
                            // as the user's own before the display name is chosen, so on an
                            // anonymous table this seat keeps the real name; another seat with
                            // field 3 "7" shows "ANONYM7".
                            if (App.objMainUserViewModel.UserEmail == OBJPlayerModel.PlayerName)
                                OBJPlayerModel.MySeatNo = PlayerSeatPosition;
                            OBJPlayerModel.PlayerDisplayName = OBJPlayerModel.IsAnonymousTable && OBJPlayerModel.MySeatNo != PlayerSeatPosition ? "ANONYM" + e.objCommandDetails[3] : e.objCommandDetails[4];
                            OBJPlayerModel.IsDealer = Convert.ToBoolean(e.objCommandDetails[5]);
                            OBJPlayerModel.PlayerCredit = Convert.ToDouble(e.objCommandDetails[6]);
                            OBJPlayerModel.PlayerVIPLevel = e.objCommandDetails[11];
                            OBJPlayerModel.PlayerId = Convert.ToInt32(e.objCommandDetails[16]);
                            // The name box colour comes from a saved note for this player id;
                            // without a note, an empty colour code is passed to GetColorImageBG.
                            OBJPlayerModel.PlayerColorNoteSource = ModCommon.GetColorImageBG(SettingsImplementationChanges.ObjPlayerNote.TryGetValue(OBJPlayerModel.PlayerId, out PlayerNoteDetails SavedNote) ? SavedNote.PlayerColorCode : "");
                            // Anonymous tables show a fixed avatar instead of the one in field 17.
                            OBJPlayerModel.PlayerImageURL = OBJPlayerModel.IsAnonymousTable ? "Annonymus_Avatar.png" : e.objCommandDetails[17];
                            break;
                        case "MYAVATAR":
                            OBJPlayerModel.PlayerImageURL = OBJPlayerModel.IsAnonymousTable ? "Annonymus_Avatar.png" : e.objCommandDetails[2];
                            break;
                        case "PLAYERCREDIT":
                            OBJPlayerModel.PlayerCredit = Convert.ToDouble(e.objCommandDetails[1]);
                            break;
                        case "CALLOUT":
                            OBJPlayerModel.PlayerCalloutText = e.objCommandDetails[0];
                            OBJPlayerModel.WinnerHandStrength = e.objCommandDetails.Length > 1 ? e.objCommandDetails[1] : string.Empty;
                            break;
                        case "CHAT":                                                                    // the player's chat bubble, unless he is muted, for 5 s
                            if (SettingsImplementationChanges.ObjPlayerNote.TryGetValue(OBJPlayerModel.PlayerId, out PlayerNoteDetails Note) && Note.IsMutePlayer)
                                break;
                            // The text after the first '>' is shown, with "//n" turned into line
                            // breaks: "x>hi//nall" becomes "hi" and "all" on two lines. Text with
                            // no '>' is shown whole, because IndexOf gives -1 and the substring
                            // starts at 0.
                            frmChatMsg.PlayerChatText = OBJPlayerModel.PlayerMessage = e.objCommandDetails[1].Substring(e.objCommandDetails[1].IndexOf('>') + 1).Replace("//n", "\n");
                            frmChatMsg.IsVisible = true;
                            string Shown = frmChatMsg.PlayerChatText;
                            // The timer hides the bubble only if it still shows the same text, so
                            // a newer message is not cut short by an older timer; returning false
                            // makes the timer run once.
                            Device.StartTimer(TimeSpan.FromSeconds(5), () => { if (frmChatMsg.PlayerChatText == Shown) frmChatMsg.IsVisible = false; return false; });
                            break;
                        case "EMOJI":                                                                   // the player's own emoji on his seat, for 3 s
                            string Emoji = OBJPlayerModel.OwnPlayerEmoji = e.objCommandDetails[3];
                            OwnEmojiAnimation.IsVisible = true;
                            // The emoji uses the same check, so a newer emoji keeps its full 3 s.
                            Device.StartTimer(TimeSpan.FromSeconds(3), () => { if (OBJPlayerModel.OwnPlayerEmoji == Emoji) OwnEmojiAnimation.IsVisible = false; return false; });
                            break;
                        case "ALLPLAYERCARDS":
                            // Card values start at field 2 and fill positions from 1: for ["a",
                            // "b", "12", "-1"], card 1 shows value 12 and card 2 shows its back.
                            // Fields that do not parse are skipped, and ShowPlayerCard drops
                            // positions past 7.
                            for (int cardPos = 1; cardPos + 1 < e.objCommandDetails.Length; cardPos++)
                                if (int.TryParse(e.objCommandDetails[cardPos + 1], out int CardNo))
                                    ShowPlayerCard(cardPos, CardNo);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-BaseGameTable_UpdatePlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            try
            {
                // Detaching stops a removed seat from reacting to the table's later commands.
                if (objBaseGameTable != null)
                    objBaseGameTable.UpdatePlayerControl -= BaseGameTable_UpdatePlayerControl;
                objBaseGameTable = null;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-Dispose " + ex.Message);
            }
        }
    }
}
