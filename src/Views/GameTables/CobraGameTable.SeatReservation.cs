/*
 * Keeps the ten seat controls of the table page in step with the table size, with reservations and
 * with the local player's seat. It also reads the local player's seven cards out of a card message
 * and wires app-wide messages to the theme, note-colour, avatar and logout handlers. The methods
 * share state on ObjGameTablesViewModel (Maxplayers, MySeatNo, SeatNoForReserve and the socket
 * manager) and on the controls Player1 to Player10, each of which carries a PlayerControlState.
 * OnOpenPlayerSeatControlAction opens the seats that exist for the table size, the reservation
 * handlers overwrite single seats, and MySeatNo decides whether a released seat shows BUYIN or
 * FREE. Most handlers catch their own exceptions and log them through ModCommon.TraceLog instead
 * of passing them on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BraroDex.DLLEntities;
using BraroDex.SubViews;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.Models;
using Xamarin.Forms;
namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        #region Local function

        /// <summary>
        /// Opens the seats that exist for the current table size. Maxplayers is read as an integer,
        /// and that value picks a fixed layout out of the ten controls. A control in the layout
        /// that is not RESERVED, SEATED or SITOUT becomes BUYIN in a tournament (IsTourney) and
        /// FREE otherwise, so occupied or held seats keep their state. PlayerPositionArray is then
        /// replaced with the same seat numbers in ascending order. Sizes other than 2, 4, 6, 8, 9
        /// and 10 change nothing, and PlayerPositionArray stays as it was.
        /// </summary>
        private void OnOpenPlayerSeatControlAction()
        {
            try
            {
                // If Maxplayers cannot be converted, the exception goes to the catch below and no
                // seat is touched.
                switch (Convert.ToInt32(ObjGameTablesViewModel.Maxplayers))
                {
                    // The two-player layout uses only seats 1 and 6.
                    case 2:
                        if (Player1.PlayerControlState != PlayerState.RESERVED && Player1.PlayerControlState != PlayerState.SEATED && Player1.PlayerControlState != PlayerState.SITOUT)
                            Player1.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player6.PlayerControlState != PlayerState.RESERVED && Player6.PlayerControlState != PlayerState.SEATED && Player6.PlayerControlState != PlayerState.SITOUT)
                            Player6.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;
                        // PlayerPositionArray mirrors the seats opened just above, so a layout
                        // change has to edit both places.
                        PlayerPositionArray = new List<int>() { 1, 6 };
                        break;

                    // The four-player layout uses seats 1, 3, 6 and 9.
                    case 4:
                        if (Player1.PlayerControlState != PlayerState.RESERVED && Player1.PlayerControlState != PlayerState.SEATED && Player1.PlayerControlState != PlayerState.SITOUT)
                            Player1.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player3.PlayerControlState != PlayerState.RESERVED && Player3.PlayerControlState != PlayerState.SEATED && Player3.PlayerControlState != PlayerState.SITOUT)
                            Player3.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player6.PlayerControlState != PlayerState.RESERVED && Player6.PlayerControlState != PlayerState.SEATED && Player6.PlayerControlState != PlayerState.SITOUT)
                            Player6.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player9.PlayerControlState != PlayerState.RESERVED && Player9.PlayerControlState != PlayerState.SEATED && Player9.PlayerControlState != PlayerState.SITOUT)
                            Player9.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;
                        PlayerPositionArray = new List<int>() { 1, 3, 6, 9 };
                        break;

                    // The six-player layout leaves out seats 3, 4, 8 and 9.
                    case 6:
                        if (Player1.PlayerControlState != PlayerState.RESERVED && Player1.PlayerControlState != PlayerState.SEATED && Player1.PlayerControlState != PlayerState.SITOUT)
                            Player1.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player2.PlayerControlState != PlayerState.RESERVED && Player2.PlayerControlState != PlayerState.SEATED && Player2.PlayerControlState != PlayerState.SITOUT)
                            Player2.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player5.PlayerControlState != PlayerState.RESERVED && Player5.PlayerControlState != PlayerState.SEATED && Player5.PlayerControlState != PlayerState.SITOUT)
                            Player5.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player6.PlayerControlState != PlayerState.RESERVED && Player6.PlayerControlState != PlayerState.SEATED && Player6.PlayerControlState != PlayerState.SITOUT)
                            Player6.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player7.PlayerControlState != PlayerState.RESERVED && Player7.PlayerControlState != PlayerState.SEATED && Player7.PlayerControlState != PlayerState.SITOUT)
                            Player7.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player10.PlayerControlState != PlayerState.RESERVED && Player10.PlayerControlState != PlayerState.SEATED && Player10.PlayerControlState != PlayerState.SITOUT)
                            Player10.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;
                        PlayerPositionArray = new List<int>() { 1, 2, 5, 6, 7, 10 };
                        break;

                    // The eight-player layout leaves out seats 3 and 9.
                    case 8:
                        if (Player1.PlayerControlState != PlayerState.RESERVED && Player1.PlayerControlState != PlayerState.SEATED && Player1.PlayerControlState != PlayerState.SITOUT)
                            Player1.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player2.PlayerControlState != PlayerState.RESERVED && Player2.PlayerControlState != PlayerState.SEATED && Player2.PlayerControlState != PlayerState.SITOUT)
                            Player2.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player4.PlayerControlState != PlayerState.RESERVED && Player4.PlayerControlState != PlayerState.SEATED && Player4.PlayerControlState != PlayerState.SITOUT)
                            Player4.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player5.PlayerControlState != PlayerState.RESERVED && Player5.PlayerControlState != PlayerState.SEATED && Player5.PlayerControlState != PlayerState.SITOUT)
                            Player5.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player6.PlayerControlState != PlayerState.RESERVED && Player6.PlayerControlState != PlayerState.SEATED && Player6.PlayerControlState != PlayerState.SITOUT)
                            Player6.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player7.PlayerControlState != PlayerState.RESERVED && Player7.PlayerControlState != PlayerState.SEATED && Player7.PlayerControlState != PlayerState.SITOUT)
                            Player7.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player8.PlayerControlState != PlayerState.RESERVED && Player8.PlayerControlState != PlayerState.SEATED && Player8.PlayerControlState != PlayerState.SITOUT)
                            Player8.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player10.PlayerControlState != PlayerState.RESERVED && Player10.PlayerControlState != PlayerState.SEATED && Player10.PlayerControlState != PlayerState.SITOUT)
                            Player10.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;
                        PlayerPositionArray = new List<int>() { 1, 2, 4, 5, 6, 7, 8, 10 };
                        break;

                    // The nine-player layout leaves out seat 6, so that control is not reset here
                    // and keeps whatever state it already had.
                    case 9:
                        if (Player1.PlayerControlState != PlayerState.RESERVED && Player1.PlayerControlState != PlayerState.SEATED && Player1.PlayerControlState != PlayerState.SITOUT)
                            Player1.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player2.PlayerControlState != PlayerState.RESERVED && Player2.PlayerControlState != PlayerState.SEATED && Player2.PlayerControlState != PlayerState.SITOUT)
                            Player2.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player3.PlayerControlState != PlayerState.RESERVED && Player3.PlayerControlState != PlayerState.SEATED && Player3.PlayerControlState != PlayerState.SITOUT)
                            Player3.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player4.PlayerControlState != PlayerState.RESERVED && Player4.PlayerControlState != PlayerState.SEATED && Player4.PlayerControlState != PlayerState.SITOUT)
                            Player4.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player5.PlayerControlState != PlayerState.RESERVED && Player5.PlayerControlState != PlayerState.SEATED && Player5.PlayerControlState != PlayerState.SITOUT)
                            Player5.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player7.PlayerControlState != PlayerState.RESERVED && Player7.PlayerControlState != PlayerState.SEATED && Player7.PlayerControlState != PlayerState.SITOUT)
                            Player7.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player8.PlayerControlState != PlayerState.RESERVED && Player8.PlayerControlState != PlayerState.SEATED && Player8.PlayerControlState != PlayerState.SITOUT)
                            Player8.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player9.PlayerControlState != PlayerState.RESERVED && Player9.PlayerControlState != PlayerState.SEATED && Player9.PlayerControlState != PlayerState.SITOUT)
                            Player9.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;


                        if (Player10.PlayerControlState != PlayerState.RESERVED && Player10.PlayerControlState != PlayerState.SEATED && Player10.PlayerControlState != PlayerState.SITOUT)
                            Player10.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;
                        PlayerPositionArray = new List<int>() { 1, 2, 3, 4, 5, 7, 8, 9, 10 };
                        break;

                    // The ten-player layout opens every control.
                    case 10:
                        if (Player1.PlayerControlState != PlayerState.RESERVED && Player1.PlayerControlState != PlayerState.SEATED && Player1.PlayerControlState != PlayerState.SITOUT)
                            Player1.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player2.PlayerControlState != PlayerState.RESERVED && Player2.PlayerControlState != PlayerState.SEATED && Player2.PlayerControlState != PlayerState.SITOUT)
                            Player2.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player3.PlayerControlState != PlayerState.RESERVED && Player3.PlayerControlState != PlayerState.SEATED && Player3.PlayerControlState != PlayerState.SITOUT)
                            Player3.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player4.PlayerControlState != PlayerState.RESERVED && Player4.PlayerControlState != PlayerState.SEATED && Player4.PlayerControlState != PlayerState.SITOUT)
                            Player4.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player5.PlayerControlState != PlayerState.RESERVED && Player5.PlayerControlState != PlayerState.SEATED && Player5.PlayerControlState != PlayerState.SITOUT)
                            Player5.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player6.PlayerControlState != PlayerState.RESERVED && Player6.PlayerControlState != PlayerState.SEATED && Player6.PlayerControlState != PlayerState.SITOUT)
                            Player6.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player7.PlayerControlState != PlayerState.RESERVED && Player7.PlayerControlState != PlayerState.SEATED && Player7.PlayerControlState != PlayerState.SITOUT)
                            Player7.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player8.PlayerControlState != PlayerState.RESERVED && Player8.PlayerControlState != PlayerState.SEATED && Player8.PlayerControlState != PlayerState.SITOUT)
                            Player8.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player9.PlayerControlState != PlayerState.RESERVED && Player9.PlayerControlState != PlayerState.SEATED && Player9.PlayerControlState != PlayerState.SITOUT)
                            Player9.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;

                        if (Player10.PlayerControlState != PlayerState.RESERVED && Player10.PlayerControlState != PlayerState.SEATED && Player10.PlayerControlState != PlayerState.SITOUT)
                            Player10.PlayerControlState = IsTourney ? PlayerState.BUYIN : PlayerState.FREE;
                        PlayerPositionArray = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

                        break;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so seats updated before the failure keep
                // their new state.
                ModCommon.TraceLog("Error GameTable - OnOpenPlayerSeatControlAction" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Marks each listed seat as RESERVED whatever its current state, so a SEATED or SITOUT
        /// seat in the list is overwritten. Entries are seat numbers as text, and a number outside
        /// 1 to 10 matches no case and is ignored. For example, {"2", "", "7"} reserves seats 2 and
        /// 7 and skips the blank entry.
        /// </summary>
        private void OnMarkReserveAction(string[] reserverList)
        {
            try
            {
                // A null list throws from ToArray, and a non-numeric entry throws from
                // Convert.ToInt32. Either way the catch ends the loop, so the entries after the
                // failure are not marked.
                foreach (var reserveSeat in reserverList.ToArray())
                {

                    // Blank or whitespace entries are skipped before conversion, so empty slots do
                    // not reach Convert.ToInt32.
                    if (string.IsNullOrWhiteSpace(reserveSeat))
                        continue;
                    switch (Convert.ToInt32(reserveSeat))
                    {
                        case 1:
                            Player1.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 2:
                            Player2.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 3:
                            Player3.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 4:
                            Player4.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 5:
                            Player5.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 6:
                            Player6.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 7:
                            Player7.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 8:
                            Player8.PlayerControlState = PlayerState.RESERVED;

                            break;

                        case 9:
                            Player9.PlayerControlState = PlayerState.RESERVED;
                            break;

                        case 10:
                            Player10.PlayerControlState = PlayerState.RESERVED;
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR GameTableOnMarkReserveAction: {ex.Message} STACK STRACE : {ex.StackTrace} ");
            }
        }

        /// <summary>
        /// Sets one seat to RESERVED, or releases it. A released seat becomes BUYIN when MySeatNo
        /// is above 0 and FREE otherwise. If the seat is the local player's own, MySeatNo is
        /// cleared to -1 first, whether the seat is being reserved or released. The BUYIN or FREE
        /// choice reads MySeatNo after that step, so releasing one's own seat yields FREE. Example:
        /// with MySeatNo 3, releasing seat 3 sets MySeatNo to -1 and seat 3 to FREE; with MySeatNo
        /// 5, releasing seat 3 gives BUYIN.
        /// </summary>
        private void OnSetReserveUnReserveAction(int SeatNumber, bool IsReserve)
        {
            try
            {
                if (ObjGameTablesViewModel.MySeatNo == SeatNumber)
                {
                    ObjGameTablesViewModel.MySeatNo = -1;
                }
                // A seat number outside 1 to 10 changes no control, but the MySeatNo check before
                // this switch and the SeatNoForReserve check after it still run.
                switch (SeatNumber)
                {
                    case 1:
                        Player1.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 2:
                        Player2.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 3:
                        Player3.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 4:
                        Player4.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 5:
                        Player5.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 6:
                        Player6.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 7:
                        Player7.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 8:
                        Player8.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;

                        break;

                    case 9:
                        Player9.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                    case 10:
                        Player10.PlayerControlState = IsReserve ? PlayerState.RESERVED : ObjGameTablesViewModel.MySeatNo > 0 ? PlayerState.BUYIN : PlayerState.FREE;
                        break;

                }
                // Clears the pending reservation marker once that seat has been handled, whether
                // it was reserved or released.
                if (ObjGameTablesViewModel.SeatNoForReserve == SeatNumber)
                {
                    ObjGameTablesViewModel.SeatNoForReserve = -1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  OnSetReserveUnReserveAction " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Finds the local player's entry in a card message and shows its seven cards, and does so
        /// only while MySeatNo is above 0. Only entries containing '&amp;' are read. In such an
        /// entry, field 0 is a seat number and fields 1 to 7 are codes passed through
        /// ModCommon.GetMultiTabCard into PlayerCard1 to PlayerCard7. Example: with MySeatNo 4, the
        /// entry "4&amp;10&amp;11&amp;12&amp;13&amp;14&amp;15&amp;16" fills all seven cards, while
        /// an entry for seat 2 is passed over.
        /// </summary>
        private void SetSmallCards(string[] playerCardArray)
        {
            try
            {
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    // The loop never examines index 0 or the last index, so an array with two or
                    // fewer elements does nothing.
                    for (int i = 1; i < playerCardArray.Length - 1; i++)
                    {
                        if (playerCardArray[i].Contains('&'))
                        {
                            var cardData = playerCardArray[i].Split('&');


                            // Every matching entry is applied, so if several entries carry the
                            // local seat, the last one wins.
                            if (ObjGameTablesViewModel.MySeatNo == Convert.ToInt32(cardData[0]))
                            {
                                // An entry with fewer than eight fields throws partway through.
                                // The cards already assigned stay, the remaining ones are left
                                // unchanged, and the catch below logs the error.
                                ObjPlayerCards.PlayerCard1 = ModCommon.GetMultiTabCard(Convert.ToInt32(cardData[1]));
                                ObjPlayerCards.PlayerCard2 = ModCommon.GetMultiTabCard(Convert.ToInt32(cardData[2]));
                                ObjPlayerCards.PlayerCard3 = ModCommon.GetMultiTabCard(Convert.ToInt32(cardData[3]));
                                ObjPlayerCards.PlayerCard4 = ModCommon.GetMultiTabCard(Convert.ToInt32(cardData[4]));
                                ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(cardData[5]));
                                ObjPlayerCards.PlayerCard6 = ModCommon.GetMultiTabCard(Convert.ToInt32(cardData[6]));
                                ObjPlayerCards.PlayerCard7 = ModCommon.GetMultiTabCard(Convert.ToInt32(cardData[7]));
                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-GetPlayerCards " + ex.Message + ex.StackTrace);
            }

        }

        /// <summary>
        /// Entry point for the card message. It only forwards to SetSmallCards, which already
        /// catches and logs its own exceptions.
        /// </summary>
        private void OnSetPlayerCardsAnimationAction(string[] playerCardArray)
        {
            try
            {
                SetSmallCards(playerCardArray);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnSetPlayerCardsAnimationAction " + ex.Message + ex.StackTrace);
            }

        }


        /// <summary>
        /// Returns early when the page's ContentView is null or disposed. As an async void method
        /// it cannot be awaited by callers, and its catch logs nothing.
        /// </summary>
        public async void ChangeSetTopTable()
        {
            try
            {
                if (this.ContentView == null || this.ContentView.IsDisposed)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
            }
        }



        #endregion

        #region Messgin Center Area
        /// <summary>
        /// Registers the app-wide MessagingCenter handlers this page reacts to. The subscriber
        /// object passed is the current App instance, not the page, so an unsubscribe has to name
        /// that same App instance along with the message. The resume handler is registered only on
        /// iOS. Only that handler has its own try/catch here; SetColorCode, ChangePlayerProfile and
        /// SendLogout catch their errors internally.
        /// </summary>
        public void SubscribeMessages()
        {

            if (Device.RuntimePlatform == Device.iOS)
            {
                MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "ApplicationResume", (sender) =>
                {
                    try
                    {
                        // On resume, pending entries in the view model's MessageQueue are dropped
                        // rather than processed.
                        ObjGameTablesViewModel.MessageQueue.Clear();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error GameTable ApplicationResume " + ex.Message + ex.StackTrace);
                    }
                });
            }
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "ChangeTableTheme", (sender) =>
            {

                // The table theme is applied before the face-card theme.
                SetTableTheme();
                SetFaceCardTheme();

            });
            // The payload is the array of seat, colour and player id that SetColorCode reads.
            MessagingCenter.Subscribe<App, string[]>(Xamarin.Forms.Application.Current as App, "SetPlayerNoteColor", (sender, PlayerColorCode) =>
            {
                SetColorCode(PlayerColorCode);
            });
            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current as App, "ChangePlayerAvatar", (sender, PlayerProfile) =>
            {
                ChangePlayerProfile(PlayerProfile);
            });
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "CloseApplication", (sender) =>
            {
                SendLogout();
            });


            // Adds the top-card handlers of MultiTableTabBarView after this page's own
            // subscriptions.
            MultiTableTabBarView.AddMessaginCenterForTopCards();

        }

        /// <summary>
        /// Applies a player-note colour to a seat. ObjColorData holds the seat number, the colour
        /// text and the player id, in that order. The colour is applied only if the control at that
        /// seat still carries that player id, so a note for someone who has since left the seat is
        /// ignored. Missing or non-numeric fields end in the catch.
        /// </summary>
        public void SetColorCode(string[] ObjColorData)
        {
            try
            {
                int SeatNo = Convert.ToInt32(ObjColorData[0]);
                string ColorCode = Convert.ToString(ObjColorData[1]);
                int PlayerId = Convert.ToInt32(ObjColorData[2]);

                if (GetPlayerComponent(SeatNo).PlayerId == PlayerId)
                {
                    // Non-empty colour text is parsed with Color.FromHex and also picks a
                    // background image through ModCommon.GetColorImageBG. Empty text resets the
                    // note to transparent with the default box image.
                    if (ColorCode != "")
                    {
                        // The Xamarin.Forms colour is cast to System.Drawing.Color, the type that
                        // PlayerColorNote is assigned here.
                        GetPlayerComponent(SeatNo).PlayerColorNote = (System.Drawing.Color)Color.FromHex(ColorCode);
                        GetPlayerComponent(SeatNo).PlayerColorNoteSource = ModCommon.GetColorImageBG(ColorCode, "CGT");
                    }
                    else
                    {
                        GetPlayerComponent(SeatNo).PlayerColorNote = (System.Drawing.Color)Color.Transparent;
                        GetPlayerComponent(SeatNo).PlayerColorNoteSource = "playerbox_bg_cobra.png";
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetColorCode " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// When seated, tells the server about an avatar change with a tab-separated MYAVATAR line
        /// holding the user id and the seat number, ended by a newline. The Avatar argument is not
        /// part of that line, and nothing is sent while MySeatNo is 0 or below.
        /// </summary>
        public void ChangePlayerProfile(string Avatar)
        {
            try
            {
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    var PlayerProfileValue = string.Format("MYAVATAR\t{0}\t{1}\n", App.objMainUserViewModel.UserId, ObjGameTablesViewModel.MySeatNo);
                    ObjGameTablesViewModel.CobraSocketManager.SendAsync(PlayerProfileValue);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangePlayerProfile " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends a tab-separated LOGGEDOUTPLAYER line with the game id, table id, user email and
        /// seat number, but only while the socket reports a connection. MySeatNo goes out as it
        /// stands, which is -1 after the local seat has been cleared by
        /// OnSetReserveUnReserveAction.
        /// </summary>
        public void SendLogout()
        {
            try
            {
                if (ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                {
                    ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("LOGGEDOUTPLAYER\t{0}\t{1}\t{2}\t{3}\n", ObjGameTablesViewModel.GameID, ObjGameTablesViewModel.tableid, App.objMainUserViewModel.UserEmail, ObjGameTablesViewModel.MySeatNo));
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendLogout " + ex.Message + ex.StackTrace);
            }
        }
        #endregion
    }
}
