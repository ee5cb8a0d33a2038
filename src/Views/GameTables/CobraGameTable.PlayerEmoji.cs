/*
 * Handles seat-based effects on the Cobra game table. It flies an emoji from a sender's mover
 * image to another player's location, maps a seat number 1–10 to its player control or player
 * model, creates and slides the dealer button, plays table sounds and hides the action panel. Seat
 * numbers arrive as ints or strings and are routed by switch statements to the fixed controls
 * Player1..Player10 and EmojiMover1..EmojiMover10 and to the matching view-model properties.
 * Positions from GetPlayerLocation and PlayerDealerCoordinate are used as translation offsets from
 * each element's own grid placement. DealerButton must run before SetDealerChip, because the move
 * animates the DealerBtn field that DealerButton assigns.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.ViewModels.GameTables;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;
using Rectangle = Xamarin.Forms.Rectangle;
using SkiaSharp;
using Rg.Plugins.Popup.Extensions;

using BraroDex.Views.GameTables.CobraSubViews;
using System.ComponentModel;


namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable
    {
        #region REGION Emoji Control

        /// <summary>
        /// Expects cmdArray to carry the target seat at index 2, the emoji key at index 3 and the
        /// sender seat at index 4, so an array shorter than five entries throws here. These reads
        /// happen before the try block, so that exception reaches the caller. The method starts the
        /// animations and returns at once without waiting for them.
        /// </summary>
        public Task PlayOtherPlayerEmoji(string[] cmdArray)
        {
            string EmojiCmdValue = "";
            string PlayerSeatNo = "";
            string SenderSeatNo = "";

            //*** The Value of the Emoji
            EmojiCmdValue = cmdArray[3];

            //*** Sender SeatNo
            SenderSeatNo = cmdArray[4];

            //*** Player Seat NO
            PlayerSeatNo = cmdArray[2];

            // Failures inside this block, such as a seat string that Convert.ToInt32 cannot parse,
            // a missing emoji key or a failed location lookup, are swallowed with no log, and no
            // emoji is shown.
            try
            {
                var SenderLocation = GetPlayerLocation(Convert.ToInt32(SenderSeatNo));
                // The emoji flies toward the target player's location (seat index 2), not the
                // sender's. For example, with cmdArray {.., .., "7", key, "3"}, EmojiMover3 is the
                // one that moves, and it travels toward seat 7's coordinates.
                PlayerChipCoOrdinates RollLocation = GetPlayerLocation(Convert.ToInt32(PlayerSeatNo));

                // The mover is chosen by the sender's seat, so each sender has one dedicated
                // image. A sender seat outside "1".."10" falls to default and nothing is animated.
                switch (SenderSeatNo.ToString().Trim())
                {
                    case "1":
                        // Setting the view-model source makes the mover show the sprite for this
                        // emoji key. The same pattern repeats for each seat below, using that
                        // seat's own mover, property and animation names.
                        ObjGameTablesViewModel.EmojiMoverSrc1 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        // The rate and length of 1 make the opacity jump to fully visible almost
                        // at once, so the image is showing before it starts to move.
                        EmojiMover1.Animate("EMOJIMOVERANIM1", new Animation(v => EmojiMover1.Opacity = v, 0, 1), 1, 1);                                                  //*** Bring the Opacity to "1"
                        // The start value is the mover's current TranslationX, and translation is
                        // never reset to 0 here. A later emoji from the same sender therefore
                        // starts from wherever the previous flight ended. The X and Y animations
                        // use separate names so both run at the same time over 1000 ms, with a 16
                        // ms tick.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERX1", new Animation(v => EmojiMover1.TranslationX = v, EmojiMover1.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);            //*** Sets the Translation X Value
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERY1", new Animation(v => EmojiMover1.TranslationY = v, EmojiMover1.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);            //*** Sets the Translation Y Value
                        // The 1200 ms delay outlasts the 1000 ms flight, so the image is cleared
                        // only after it arrives. This continuation is not marshalled to the UI
                        // thread by this code, and it is not cancelled if another emoji from the
                        // same seat starts in the meantime.
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc1 = null);       //*** After 1.2 Sec Remove the Emoji Image of the Button that was clicked
                        break;
                    case "2":
                        ObjGameTablesViewModel.EmojiMoverSrc2 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover2.Animate("EMOJIMOVERANIM2", new Animation(v => EmojiMover2.Opacity = v, 0, 1), 1, 1);                                                                     //*** Bring the Opacity to "1"
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERX2", new Animation(v => EmojiMover2.TranslationX = v, EmojiMover2.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);                                      //*** Sets the Translation X Value
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERY2", new Animation(v => EmojiMover2.TranslationY = v, EmojiMover2.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);                                      //*** Sets the Translation Y Value
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc2 = null);                                //*** After 1.2 Sec Remove the Emoji Image of the Button that was clicked
                        break;
                    case "3":
                        ObjGameTablesViewModel.EmojiMoverSrc3 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover3.Animate("EMOJIMOVERANIM3", new Animation(v => EmojiMover3.Opacity = v, 0, 1), 1, 1);                                  //*** Bring the Opacity to "1"
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERX3", new Animation(v => EmojiMover3.TranslationX = v, EmojiMover3.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);      //*** Sets the Translation X Value
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERY3", new Animation(v => EmojiMover3.TranslationY = v, EmojiMover3.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);      //*** Sets the Translation Y Value
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc3 = null);                                                            //*** After 1.2 Sec Remove the Emoji Image of the Button that was clicked
                        break;
                    case "4":
                        ObjGameTablesViewModel.EmojiMoverSrc4 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover4.Animate("EMOJIMOVERANIM4", new Animation(v => EmojiMover4.Opacity = v, 0, 1), 1, 1);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERX4", new Animation(v => EmojiMover4.TranslationX = v, EmojiMover4.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);  //*** Sets the Translation X Value
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERY4", new Animation(v => EmojiMover4.TranslationY = v, EmojiMover4.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);  //*** Sets the Translation Y Value
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc4 = null);                                                                                       //*** After 1.2 Sec Remove the Emoji Image of the Button that was clicked
                        break;
                    case "5":
                        ObjGameTablesViewModel.EmojiMoverSrc5 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover5.Animate("EMOJIMOVERANIM5", new Animation(v => EmojiMover5.Opacity = v, 0, 1), 1, 1);                                           //*** Bring the Opacity to "1"
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERX5", new Animation(v => EmojiMover5.TranslationX = v, EmojiMover5.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);               //*** Sets the Translation X Value
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERY5", new Animation(v => EmojiMover5.TranslationY = v, EmojiMover5.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);               //*** Sets the Translation Y Value
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc5 = null);      //*** After 1.2 Sec Remove the Emoji Image of the Button that was clicked
                        break;
                    case "6":
                        ObjGameTablesViewModel.EmojiMoverSrc6 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover6.Animate("EMOJIMOVERANIM6", new Animation(v => EmojiMover6.Opacity = v, 0, 1), 1, 1);                                           //*** Bring the Opacity to "1"
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERX6", new Animation(v => EmojiMover6.TranslationX = v, EmojiMover6.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);               //*** Sets the Translation X Value
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERY6", new Animation(v => EmojiMover6.TranslationY = v, EmojiMover6.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);               //*** Sets the Translation Y Value
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc6 = null);                                //*** After 1.2 Sec Remove the Emoji Image of the Button that was clicked
                        break;
                    case "7":
                        ObjGameTablesViewModel.EmojiMoverSrc7 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover7.Animate("EMOJIMOVERANIM7", new Animation(v => EmojiMover7.Opacity = v, 0, 1), 1, 1);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERX7", new Animation(v => EmojiMover7.TranslationX = v, EmojiMover7.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERY7", new Animation(v => EmojiMover7.TranslationY = v, EmojiMover7.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc7 = null);
                        break;
                    case "8":
                        ObjGameTablesViewModel.EmojiMoverSrc8 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover8.Animate("EMOJIMOVERANIM8", new Animation(v => EmojiMover8.Opacity = v, 0, 1), 1, 1);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERX8", new Animation(v => EmojiMover8.TranslationX = v, EmojiMover8.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERY8", new Animation(v => EmojiMover8.TranslationY = v, EmojiMover8.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc8 = null);
                        break;
                    case "9":
                        ObjGameTablesViewModel.EmojiMoverSrc9 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover9.Animate("EMOJIMOVERANIM9", new Animation(v => EmojiMover9.Opacity = v, 0, 1), 1, 1);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERX9", new Animation(v => EmojiMover9.TranslationX = v, EmojiMover9.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERY9", new Animation(v => EmojiMover9.TranslationY = v, EmojiMover9.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc9 = null);
                        break;
                    case "10":
                        ObjGameTablesViewModel.EmojiMoverSrc10 = AnimationCLS.objEmojiSpriteBtn[EmojiCmdValue];
                        EmojiMover10.Animate("EMOJIMOVERANIM10", new Animation(v => EmojiMover10.Opacity = v, 0, 1), 1, 1);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERX10", new Animation(v => EmojiMover10.TranslationX = v, EmojiMover10.TranslationX, RollLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERY10", new Animation(v => EmojiMover10.TranslationY = v, EmojiMover10.TranslationY, RollLocation.Y), 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(t => ObjGameTablesViewModel.EmojiMoverSrc10 = null);
                        break;

                    // Covers seat strings other than "1".."10", including an empty or
                    // padded-but-invalid value, after Trim.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

            // Always returns a completed task, so awaiting this method does not wait for the
            // flight or for the delayed clear.
            return Task.CompletedTask;
        }
        #endregion

        #region REGION Get Player Component

        //**** This Function will return Player Data based On the Players Seat Position
        private PlayerModel GetPlayerComponent(int SeatPosition)
        {
            // Stays null for any seat outside 1..10, so callers must handle a null result.
            PlayerModel BindingContext = null;

            try
            {
                // Seats are 1-based: seat 1 maps to Player1 and seat 10 to Player10. 0 or 11 hit
                // the default branch.
                switch (SeatPosition)
                {
                    case 1:
                        BindingContext = this.Player1.OBJPlayerModel;
                        break;
                    case 2:
                        BindingContext = this.Player2.OBJPlayerModel;
                        break;
                    case 3:
                        BindingContext = this.Player3.OBJPlayerModel;
                        break;
                    case 4:
                        BindingContext = this.Player4.OBJPlayerModel;
                        break;
                    case 5:
                        BindingContext = this.Player5.OBJPlayerModel;
                        break;
                    case 6:
                        BindingContext = this.Player6.OBJPlayerModel;
                        break;
                    case 7:
                        BindingContext = this.Player7.OBJPlayerModel;
                        break;
                    case 8:
                        BindingContext = this.Player8.OBJPlayerModel;
                        break;
                    case 9:
                        BindingContext = this.Player9.OBJPlayerModel;
                        break;
                    case 10:
                        BindingContext = this.Player10.OBJPlayerModel;
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // If a player control is null, the resulting exception is logged here and null is
                // returned, the same as for an out-of-range seat.
                ModCommon.TraceLog("Error GameTableLayer -  GetPlayerComponent " + ex.Message.ToString() + ex.StackTrace);
            }

            return BindingContext;
        }

        /// <summary>
        /// Same seat-to-control mapping as GetPlayerComponent, but returns the player control
        /// itself rather than its OBJPlayerModel, giving callers access to the view as well as its
        /// data.
        /// </summary>
        private CSTCobraPlayerControl GetPlayerComponent2(int SeatPosition)
        {
            CSTCobraPlayerControl PlayerCmp = null;

            try
            {
                // Seats 1..10 map one-to-one onto Player1..Player10. Any other value leaves
                // PlayerCmp null.
                switch (SeatPosition)
                {
                    case 1:
                        PlayerCmp = Player1;
                        break;
                    case 2:
                        PlayerCmp = Player2;
                        break;
                    case 3:
                        PlayerCmp = Player3;
                        break;
                    case 4:
                        PlayerCmp = Player4;
                        break;
                    case 5:
                        PlayerCmp = Player5;
                        break;
                    case 6:
                        PlayerCmp = Player6;
                        break;
                    case 7:
                        PlayerCmp = Player7;
                        break;
                    case 8:
                        PlayerCmp = Player8;
                        break;
                    case 9:
                        PlayerCmp = Player9;
                        break;
                    case 10:
                        PlayerCmp = Player10;
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Unlike the emoji method, failures here are written to the trace log before null
                // is returned.
                ModCommon.TraceLog("Error GameTableLayer -  GetPlayerComponent 2 " + ex.Message.ToString() + ex.StackTrace);
            }

            return PlayerCmp;
        }
        #endregion

        //*** The Dealer Button that moves
        public void DealerButton()
        {
            try
            {
                // The button starts centred in its grid cell with zero translation. SetDealerChip
                // later moves it by animating TranslationX and TranslationY away from that centre,
                // so the dealer coordinates are offsets from this starting point.
                Image dealerBtn = new Image()
                {
                    Source = "btnTag.png",                                  //*** Image
                    HeightRequest = App.ConvertHeightPixelsToDp(64),        //*** Height
                    WidthRequest = App.ConvertWidthPixelsToDp(64),          //*** Width
                    HorizontalOptions = LayoutOptions.Center,               //*** Center
                    VerticalOptions = LayoutOptions.Center,                 //*** Center
                    TranslationX = 0,                                       //*** Initial Translation X
                    TranslationY = 0,                                       //*** Initial Translation Y
                };

                // The field keeps the reference that SetDealerChip animates. Each call creates and
                // adds a new image and repoints the field to it.
                DealerBtn = dealerBtn;

                // Row 0 with a row span of 2 in column 0 fixes the cell that every translation
                // offset is measured from. Changing this placement shifts where every dealer
                // position lands on screen.
                Grid.SetRow(DealerBtn, 0);             //*** SetRow
                Grid.SetRowSpan(DealerBtn, 2);          //*** SetRowSpan 
                Grid.SetColumn(DealerBtn, 0);          //*** SetColumn

                // Until this runs, DealerBtn is not in the layout, and SetDealerChip has nothing
                // visible to move.
                MainGridLayout.Children.Add(DealerBtn);  //*** Add it to the MainLayout

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGametable -  DealerButton " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Slides the dealer button from its current offset to the dealer position stored for the
        /// given seat, over 300 ms with a SinOut ease.
        /// </summary>
        public Task SetDealerChip(int PlayerSeatNo)
        {
            try
            {
                Animation transform = new Animation();

                // PlayerDealerCoordinate is indexed directly by the seat number. A seat with no
                // entry throws, which sends control to the retry in the catch block.
                PlayerChipCoOrdinates DealerCoordinate = PlayerDealerCoordinate[PlayerSeatNo]; //*** The Dealer Co-ordinates is the Player's Chip Coordinates

                // Both child animations span the full 0 to 1 range of the parent, so X and Y
                // change together and the button moves in a straight line rather than one axis
                // after the other.
                transform.Add(0, 1, new Animation(v => DealerBtn.TranslationX = v, DealerBtn.TranslationX, DealerCoordinate.X));
                transform.Add(0, 1, new Animation(v => DealerBtn.TranslationY = v, DealerBtn.TranslationY, DealerCoordinate.Y));

                // Committing under the name MoveDealerBtn on DealerBtn ties the timing to that
                // element: 16 ms ticks over 300 ms. A null DealerBtn fails here or earlier and is
                // handled by the catch block.
                transform.Commit(DealerBtn, "MoveDealerBtn", 16, 300, Easing.SinOut);
            }
            catch (Exception)
            {
                // On any failure, such as DealerBtn not yet created or a missing coordinate, the
                // same move is retried after 2 seconds. Each failed retry schedules another one,
                // so this keeps repeating every 2 s until the call succeeds. These retries run
                // from a task continuation, not from the original caller.
                Task.Delay(2000).ContinueWith(t => SetDealerChip(PlayerSeatNo));
            }

            // Returns at once. The slide and any scheduled retry finish later, independently of
            // the caller.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Plays a named sound effect through AnimationCLS, but only when the table is in a state
        /// where sound should be heard.
        /// </summary>
        public Task PlayGameTableSound(string SoundName)
        {
            try
            {
                // All three conditions must hold: game sound not muted in settings, the game table
                // open, and this table's tab active. A muted user, or a table in a background tab,
                // therefore stays silent even while commands keep arriving.
                if (!SettingsImplementationChanges.IsMuteGameSound && ModCommon.IsGameTableOpen && ObjGameTablesViewModel.IsGameTabActive)
                {
                    AnimationCLS.PlayGameSoundEffect(SoundName);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayGameTableSound " + ex.Message.ToString() + ex.StackTrace);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Hides the local player's action panel, except when it is showing a panel that must stay
        /// up.
        /// </summary>
        private void HideActionControlButtons()
        {
            try
            {
                // MySeatNo > 0 limits this to a user who holds a seat, so a spectator's panel is
                // left alone. The confirm, new-game and waiting-for-players panels are also left
                // as they are; only other panel types are replaced.
                if (ObjGameTablesViewModel.MySeatNo > 0 && (ActionControl.ControlPNLType != GameActionPanel.CONFIRMPANEL) && (ActionControl.ControlPNLType != GameActionPanel.NEWGAMEPANEL) && (ActionControl.ControlPNLType != GameActionPanel.WATTINGPLAYERSPANEL))
                {
                    // Switching ControlPNLType to HIDEPANEL is how the panel is hidden. The change
                    // is applied through the ActionControl's panel type, not by removing the
                    // control.
                    ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HideMuckButtons " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
