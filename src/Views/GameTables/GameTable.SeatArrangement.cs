/*
 * Lays out the table's ten seat controls so that the local player's seat is rotated into a fixed
 * screen slot, then animates each seat, chip and emoji control there and sets their stacking
 * order. OnSetPlayerSeatControlAction builds one combined animation and, while doing so, rebuilds
 * PlayerDealerCoordinate, the chips' DefaultX/DefaultY and DealerSeatNo, which later steps read.
 * When that animation finishes, OnCompleteSeatControlAnimation fixes the z-order, places the
 * dealer chip and starts SetPositionsInPlayerControl. SetPositionsInPlayerControl polls until
 * Player1 has been translated and then asks OnSetAllPlayerAction to apply "SETPOSITIONS".
 * SendChatToServer is separate: it checks chat permissions for seated players and watchers and
 * sends one tab-separated CHAT command over the socket client.
 */
using System.Threading.Tasks;
using BraroDex.UtilityClasses;

using BraroDex.Models;
using BraroDex.ServiceAccess.SocketHandler;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.GameTables;
using BraroDex.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;
//Using For AutoseqExtvsUsgsPopup
using BraroDex.ViewModels.GameTables.SubViewModels;
using BraroDex.ViewModels;
using BraroDex.CustomStyle.Droid;
using Java.Lang;
//Endusing For AutoseqExtvsUsgsPopup
using Android.Graphics.Drawables.Shapes;
using BraroDex.Models.Response;
using System.Threading.Tasks;
using BraroDex.ViewModels.GameTables;

namespace BraroDex.Views.GameTables
{
    /// <summary>
    /// GameTable
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    /// <seealso cref="System.IDisposable" />
    public partial class GameTable : ContentPage, IDisposable
    {
        #region OnSetAllPlayerAction

        /// <summary>
        /// Walks PlayerPositionArray once for every entry, pairing each screen slot with a seat
        /// number taken from a rotated position in the same array. For each pairing it queues the
        /// matching PlayerN, PlayerChipN and EmojiMoverN moves and records that slot's dealer and
        /// chip coordinates. It then commits everything as one animation whose finish callback
        /// continues the layout.
        /// </summary>
        private void OnSetPlayerSeatControlAction()
        {
            // Seat number (1 to 10) whose chip slot has X exactly 0, or 0 if there is none; if
            // several seats match, the last one handled wins. The completion callback uses it to
            // raise that player after the move.
            double firstPlayer;
            try
            {
                firstPlayer = 0;
                int index1 = 0;
                // Cleared first so the Add calls below rebuild the seat-to-dealer-coordinate map
                // from this pass alone, with no entries left over from an earlier layout.
                PlayerDealerCoordinate.Clear();
                // Parent animation; each seat adds child animations to it and it is committed once
                // after the loop, so all seats move together.
                Xamarin.Forms.Animation aniSetControl = new Xamarin.Forms.Animation();

                // Start of the rotation. A watcher (MySeatNo below 0) starts at index 0; a seated
                // player starts at the index of their own seat, so their seat is paired with the
                // first slot. Example: array [1,2,3,4] and MySeatNo 3 give seatPosition 2, so
                // Player3 goes to slot 1, Player4 to slot 2, then after the wrap Player1 to slot 3
                // and Player2 to slot 4.
                int seatPosition = objGameTablesViewModel.MySeatNo < 0 ? 0 : PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
                int playerCount = PlayerPositionArray.IndexOf(-1);
                // One pass per array entry. index1 runs straight through the slots while
                // seatPosition runs through the seats from the rotation start and wraps, so every
                // slot and every seat is visited once.
                for (int loopPlayer = 0; loopPlayer < PlayerPositionArray.Count; loopPlayer++)
                {
                    try
                    {
                         // The slot key for this pass is the array value at index1, not index1
                         // itself. It indexes PlayerSeatCoordinate, PlayerChipCoordinate and
                         // TempPlayerDealerCoordinate.
                         playerCount = PlayerPositionArray[index1];
                        // Seat number at the rotated position. Only 1 to 10 match a case. Any
                        // other value, such as -1, moves nothing, but the counters below still
                        // advance, so that slot simply stays unused.
                        switch (PlayerPositionArray[seatPosition])
                        {
                            case 1:
                                // Copies the slot key into a local so the animation lambdas
                                // capture this pass's value. Captured directly, playerCount would
                                // be read after later passes had changed it.
                                var Pos1 = playerCount;
                                // The three children all span 0 to 1 of the parent, so they start
                                // together. The emoji mover follows the seat coordinate, not the
                                // chip coordinate, so it travels with the player control.
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player1.TranslateTo(PlayerSeatCoordinate[Pos1].X, PlayerSeatCoordinate[Pos1].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip1.TranslateTo(PlayerChipCoordinate[Pos1].X, PlayerChipCoordinate[Pos1].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover1.TranslateTo(PlayerSeatCoordinate[Pos1].X, PlayerSeatCoordinate[Pos1].Y, 250)));

                                // Stored under the seat number rather than the slot, so later code
                                // can find a seat's dealer-chip spot by seat.
                                PlayerDealerCoordinate.Add(1, TempPlayerDealerCoordinate[Pos1]);
                                // Remembers the slot's chip position on the chip control itself,
                                // so it is known after the translation animation has run.
                                PlayerChip1.DefaultX = PlayerChipCoordinate[Pos1].X;
                                PlayerChip1.DefaultY = PlayerChipCoordinate[Pos1].Y;
                                // Only a seat whose model says IsDealer overwrites DealerSeatNo.
                                // Otherwise the earlier value is kept, so the last dealer found in
                                // this pass wins.
                                DealerSeatNo = Player1.OBJPlayerModel.IsDealer ? 1 : DealerSeatNo;

                                // Z-order follows the side of the chip slot: a negative X sends
                                // the player control back and a positive X brings it forward. X
                                // equal to 0 defers the raise until the animation has finished.
                                if (PlayerChip1.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player1);
                                }
                                else if (PlayerChip1.DefaultX == 0)
                                {
                                    // Not raised here; OnCompleteSeatControlAnimation raises this
                                    // player once the move is done.
                                    firstPlayer = 1;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player1);
                                }
                                break;
                            // Cases 2 to 10 repeat case 1 for their own PlayerN, PlayerChipN and
                            // EmojiMoverN controls and dictionary key. A change to one case has to
                            // be copied to all ten.
                            case 2:
                                var Pos2 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player2.TranslateTo(PlayerSeatCoordinate[Pos2].X, PlayerSeatCoordinate[Pos2].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip2.TranslateTo(PlayerChipCoordinate[Pos2].X, PlayerChipCoordinate[Pos2].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover2.TranslateTo(PlayerSeatCoordinate[Pos2].X, PlayerSeatCoordinate[Pos2].Y, 250)));

                                PlayerDealerCoordinate.Add(2, TempPlayerDealerCoordinate[Pos2]);
                                PlayerChip2.DefaultX = PlayerChipCoordinate[Pos2].X;
                                PlayerChip2.DefaultY = PlayerChipCoordinate[Pos2].Y;
                                DealerSeatNo = Player2.OBJPlayerModel.IsDealer ? 2 : DealerSeatNo;

                                if (PlayerChip2.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player2);
                                }
                                else if (PlayerChip2.DefaultX == 0)
                                {
                                    firstPlayer = 2;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player2);
                                }
                                break;
                            case 3:
                                var Pos3 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip3.TranslateTo(PlayerChipCoordinate[Pos3].X, PlayerChipCoordinate[Pos3].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250)));

                                PlayerDealerCoordinate.Add(3, TempPlayerDealerCoordinate[Pos3]);
                                PlayerChip3.DefaultX = PlayerChipCoordinate[Pos3].X;
                                PlayerChip3.DefaultY = PlayerChipCoordinate[Pos3].Y;
                                DealerSeatNo = Player3.OBJPlayerModel.IsDealer ? 3 : DealerSeatNo;


                                if (PlayerChip3.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player3);
                                }
                                else if (PlayerChip3.DefaultX == 0)
                                {
                                    firstPlayer = 3;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player3);
                                }
                                break;
                            case 4:
                                var Pos4 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip4.TranslateTo(PlayerChipCoordinate[Pos4].X, PlayerChipCoordinate[Pos4].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250)));

                                PlayerDealerCoordinate.Add(4, TempPlayerDealerCoordinate[Pos4]);
                                PlayerChip4.DefaultX = PlayerChipCoordinate[Pos4].X;
                                PlayerChip4.DefaultY = PlayerChipCoordinate[Pos4].Y;
                                DealerSeatNo = Player4.OBJPlayerModel.IsDealer ? 4 : DealerSeatNo;


                                if (PlayerChip4.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player4);
                                }
                                else if (PlayerChip4.DefaultX == 0)
                                {
                                    firstPlayer = 4;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player4);
                                }
                                break;
                            case 5:
                                var Pos5 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip5.TranslateTo(PlayerChipCoordinate[Pos5].X, PlayerChipCoordinate[Pos5].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250)));

                                PlayerDealerCoordinate.Add(5, TempPlayerDealerCoordinate[Pos5]);
                                PlayerChip5.DefaultX = PlayerChipCoordinate[Pos5].X;
                                PlayerChip5.DefaultY = PlayerChipCoordinate[Pos5].Y;
                                DealerSeatNo = Player5.OBJPlayerModel.IsDealer ? 5 : DealerSeatNo;

                                if (PlayerChip5.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player5);
                                }
                                else if (PlayerChip5.DefaultX == 0)
                                {
                                    //dont change background color
                                    firstPlayer = 5;
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player5);
                                }
                                break;
                            case 6:
                                var Pos6 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip6.TranslateTo(PlayerChipCoordinate[Pos6].X, PlayerChipCoordinate[Pos6].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250)));

                                PlayerDealerCoordinate.Add(6, TempPlayerDealerCoordinate[Pos6]);
                                PlayerChip6.DefaultX = PlayerChipCoordinate[Pos6].X;
                                PlayerChip6.DefaultY = PlayerChipCoordinate[Pos6].Y;
                                DealerSeatNo = Player6.OBJPlayerModel.IsDealer ? 6 : DealerSeatNo;

                                if (PlayerChip6.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player6);
                                }
                                else if (PlayerChip6.DefaultX == 0)
                                {
                                    firstPlayer = 6;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player6);
                                }
                                break;
                            case 7:
                                var Pos7 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip7.TranslateTo(PlayerChipCoordinate[Pos7].X, PlayerChipCoordinate[Pos7].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250)));

                                PlayerDealerCoordinate.Add(7, TempPlayerDealerCoordinate[Pos7]);
                                PlayerChip7.DefaultX = PlayerChipCoordinate[Pos7].X;
                                PlayerChip7.DefaultY = PlayerChipCoordinate[Pos7].Y;
                                DealerSeatNo = Player7.OBJPlayerModel.IsDealer ? 7 : DealerSeatNo;

                                if (PlayerChip7.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player7);
                                }
                                else if (PlayerChip7.DefaultX == 0)
                                {
                                    firstPlayer = 7;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player7);
                                }
                                break;
                            case 8:
                                var Pos8 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip8.TranslateTo(PlayerChipCoordinate[Pos8].X, PlayerChipCoordinate[Pos8].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250)));

                                PlayerDealerCoordinate.Add(8, TempPlayerDealerCoordinate[Pos8]);
                                PlayerChip8.DefaultX = PlayerChipCoordinate[Pos8].X;
                                PlayerChip8.DefaultY = PlayerChipCoordinate[Pos8].Y;
                                DealerSeatNo = Player8.OBJPlayerModel.IsDealer ? 8 : DealerSeatNo;

                                if (PlayerChip8.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player8);
                                }
                                else if (PlayerChip8.DefaultX == 0)
                                {
                                    firstPlayer =  8;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player8);
                                }
                                break;
                            case 9:
                                var Pos9 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip9.TranslateTo(PlayerChipCoordinate[Pos9].X, PlayerChipCoordinate[Pos9].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250)));

                                PlayerDealerCoordinate.Add(9, TempPlayerDealerCoordinate[Pos9]);
                                PlayerChip9.DefaultX = PlayerChipCoordinate[Pos9].X;
                                PlayerChip9.DefaultY = PlayerChipCoordinate[Pos9].Y;
                                DealerSeatNo = Player9.OBJPlayerModel.IsDealer ? 9 : DealerSeatNo;

                                if (PlayerChip9.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player9);
                                }
                                else if (PlayerChip9.DefaultX == 0)
                                {
                                    firstPlayer = 9;
                                    //dont change background color
                                }
                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player9);
                                }
                                break;
                            case 10:
                                var Pos10 = playerCount;
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => Player10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip10.TranslateTo(PlayerChipCoordinate[Pos10].X, PlayerChipCoordinate[Pos10].Y, 250)));
                                aniSetControl.Add(0, 1, new Xamarin.Forms.Animation(v => EmojiMover10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250)));

                                PlayerDealerCoordinate.Add(10, TempPlayerDealerCoordinate[Pos10]);
                                PlayerChip10.DefaultX = PlayerChipCoordinate[Pos10].X;
                                PlayerChip10.DefaultY = PlayerChipCoordinate[Pos10].Y;
                                DealerSeatNo = Player10.OBJPlayerModel.IsDealer ? 10 : DealerSeatNo;

                                if (PlayerChip10.DefaultX < 0)
                                {
                                    //to Move back
                                    PlayerControlSet.LowerChild(Player10);
                                }
                                else if (PlayerChip10.DefaultX == 0)
                                {
                                   firstPlayer = 10;
                                    //dont change background color
                                }

                                else
                                {
                                    //to move front
                                    PlayerControlSet.RaiseChild(Player10);
                                }
                                break;
                        }
                        // Advanced only when the try body completes; if an exception is thrown
                        // above, these steps are skipped and the next pass reuses the same index1
                        // and seatPosition.
                        index1 += 1;
                        seatPosition += 1;
                        // Wraps the rotated seat index, so a start in the middle of the array
                        // still reaches the seats before it. Example with four entries: 2, 3, then
                        // 0, 1.
                        if (seatPosition >= PlayerPositionArray.Count)
                        {
                            seatPosition = 0; //sets to 0 after reaching max position
                        }

                    }
                    catch(System.Exception ex)
                    {
                        // Caught per entry so one bad seat or a missing coordinate key does not
                        // stop the remaining seats from being queued.
                        ModCommon.TraceLog("Error OnSetPlayerSeatControlAction1 " + ex.Message.ToString() + ex.StackTrace);
                    }
                }

                // Runs once, because the repeat callback returns false, with rate 300 and length
                // 70 passed to Commit. The finish callback reads firstPlayer, which has its final
                // value by then.
                aniSetControl.Commit(this, "SEATCONTROLANIMATION", 300, 70, Xamarin.Forms.Easing.CubicInOut,
                    (v, c) => OnCompleteSeatControlAnimation(firstPlayer,false), () => false);
    

    }
            catch (System.Exception ex)
            {
                // Logs failures outside the loop, such as in the setup or the Commit call. No
                // animation is committed in that case, so the completion step does not run.
                ModCommon.TraceLog("Error GameTable - OnSetPlayerSeatControlAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Animation finish step. It sends the multi-table tab bar behind the seats, raises the
        /// seat whose chip slot had X 0 (v1, where 0 raises none), schedules the position update
        /// and places the dealer chip at DealerSeatNo.
        /// </summary>
        private void OnCompleteSeatControlAnimation(double v1,bool v2)
        {
            try
            {
               
                // Lowers the tab bar before the optional raise below, so neither it nor the
                // deferred player is left covering the other seats.
                PlayerControlSet.LowerChild(MultiTableTabBarView);
                // v1 is the firstPlayer value from the seat pass. Values 1 to 10 raise that
                // player; 0 and anything else fall to default and change nothing.
                switch (v1)
                {
                    case 1:
                        PlayerControlSet.RaiseChild(Player1);
                        break;
                    case 2:
                        PlayerControlSet.RaiseChild(Player2);
                        break;
                    case 3:
                        PlayerControlSet.RaiseChild(Player3);
                        break;
                    case 4:
                        PlayerControlSet.RaiseChild(Player4);
                        break;
                    case 5:
                        PlayerControlSet.RaiseChild(Player5);
                        break;
                    case 6:
                        PlayerControlSet.RaiseChild(Player6);
                        break;
                    case 7:
                        PlayerControlSet.RaiseChild(Player7);
                        break;
                    case 8:
                        PlayerControlSet.RaiseChild(Player8);
                        break;
                    case 9:
                        PlayerControlSet.RaiseChild(Player9);
                        break;
                    case 10:
                        PlayerControlSet.RaiseChild(Player10);
                        break;
                    default:
                        break;

                }
                // Fire-and-forget: the position update starts 1200 ms later on a continuation, and
                // this method does not wait for it.
                Task.Delay(1200).ContinueWith(v => { SetPositionsInPlayerControl(); });
                if (objGameTablesViewModel.ismoveDealer && DealerSeatNo > 0)
                {
                    SetDealerChip(DealerSeatNo);
                }
                // DealerSeatNo keeps the value it had before this pass when no seat reported
                // IsDealer. A value above 0 therefore places the chip at the last known dealer
                // seat, and 0 or below skips it.
                if (DealerSeatNo > 0)
                {
                    SetDealerChip(DealerSeatNo);
                }
               
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error OnCompleteSeatControlAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Waits for the seat move to show on Player1 before applying positions. It checks
        /// immediately and then every 500 ms until Player1 exists and its TranslationY is non-zero,
        /// then calls OnSetAllPlayerAction with "SETPOSITIONS".
        /// </summary>
        public Task SetPositionsInPlayerControl()
        {
            try
            {
                // A null Player1 and a TranslationY still at 0 are both treated as not yet ready
                // and lead to a retry. Polling has no retry limit and continues while the
                // condition stays false.
                if (Player1 != null)
                    if (Player1.TranslationY != 0)
                    {
                            // Runs once the first player control has moved off its untranslated Y,
                            // so the positions sent are the post-animation ones.
                            OnSetAllPlayerAction("SETPOSITIONS", null);
                    }
                    else
                    {
                        // Retries by scheduling a new call rather than looping, so this call
                        // returns straight away.
                        Task.Delay(500).ContinueWith(v => { SetPositionsInPlayerControl(); });
                    }
                else
                {
                    Task.Delay(500).ContinueWith(v => { SetPositionsInPlayerControl(); });
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error SetPositionsInPlayerControl " + ex.Message.ToString() + ex.StackTrace);
            }
            // Returns an already completed task. Callers cannot await the polling or the final
            // SETPOSITIONS call through it.
            return Task.CompletedTask; 
        }

        #endregion OnSetAllPlayerAction

        #region SendChatToServer

        /// <summary>
        /// cmdArray[0] is the command name and cmdArray[1] the chat text. A "CLOSECHAT" command, a
        /// chat ban, a table chat block for a seated player, or a watcher chat ban each stop the
        /// send. Any blocked case other than CLOSECHAT shows a toast.
        /// </summary>
        public void SendChatToServer(string[] cmdArray)
        {
            try
            {
                // Starts as allowed; each rule below can only turn it off, so any single failing
                // rule blocks the send.
                bool connCheck = true;
                // Closing the chat sends nothing to the server, without a toast.
                if (cmdArray[0] == "CLOSECHAT")
                {
                    connCheck = false;
                }
                else if (ModCommon.IsChatBan)
                {
                    // Account-level chat ban: the player is told chat is blocked and nothing is
                    // sent.
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChatBlocked"));
                    connCheck = false;
                }
              
                // A seat number above 0 means a seated player, who is subject to the table's chat
                // block. Anyone else, with 0 or below, is treated as a watcher.
                if (objGameTablesViewModel.MySeatNo > 0)
                {
                    // Compared as the string "Y". Any other value, including null, leaves table
                    // chat allowed.
                    if (ModCommon.BlockTableChat == "Y")
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChatBlocked"));
                        connCheck = false;
                    }
                }
                else if (ModCommon.AllowWatcherChat == "N")
                {
                    // Watchers are blocked only when the setting is exactly "N"; any other value
                    // lets them chat.
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgObserverNotAllowTochat"));
                    connCheck = false;
                }

                    // Also requires the socket client to expose a send command; if SendCommand is
                    // null, the message is dropped silently.
                    if (connCheck && objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)//modified on Sep20 15 for recent Chat
                    {
                        // Tabs and line breaks are replaced with spaces because the wire format
                        // separates fields with tabs and ends a command with a newline. Example:
                        // "hi\tall\n" becomes "hi all ". A null text stays null, and string.Format
                        // writes it as an empty field.
                        string chatText = cmdArray[1]?.Replace("\t", " ").Replace("\r", " ").Replace("\n", " ");
                        // Sends "CHAT", the cleaned text and the sender's seat number as
                        // tab-separated fields, for example "CHAT\thi all\t3\n" from seat 3; a
                        // watcher sends its own seat value of 0 or below.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CHAT\t{0}\t{1}\n", chatText, objGameTablesViewModel.MySeatNo));
                    }
            }
            catch (System.Exception Ex)
            {
                // Any failure, such as a cmdArray shorter than two entries or a failure from the
                // send command, is logged with its message only and no stack trace, and the chat
                // is not sent.
                ModCommon.TraceLog("Error SendChatToServer " + Ex.Message.ToString());
            }
        }

        #endregion SendChatToServer
    }



}
