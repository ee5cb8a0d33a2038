/*
 * Builds and drives the player side of the Cobra game table page: an overlay grid holding the
 * multi-table tab bar and ten seat controls, the routing of tab-bar and menu taps to report,
 * history, watcher and settings popups, the marking of reserved seats, and the animation of a
 * picked card flying to a seat. RummyAddPlayerControls must run first, because it creates
 * MultiTableTabBarView and Player1 to Player10, which the tab-bar events and OnReserveAction
 * depend on. Menu choices read hand ids and history codes from ObjGameTablesViewModel and the
 * user's email and id from App.objMainUserViewModel. Most menu choices act only while
 * ModCommon.IsGameTableOpen is true. Each method catches its own exceptions; some log them with
 * ModCommon.TraceLog and others drop them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.ApiCallingFunctions;
using BraroDex.DependencyInterface;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.ChildViews;
using BraroDex.Views.CocoNewChild;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    // GameTable Page for games views
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Moves PickCard from its current spot to the seat of PlayerId while turning it over, then
        /// hides it and puts it back on the deck or discard pile. No statement here awaits
        /// anything, so the returned Task is already complete once the animation is committed, not
        /// when it finishes.
        /// </summary>
        public async Task PickCardAnimation(int PlayerId, string From)
        {
            try
            {

                // The X and Y of this location are used directly as the final TranslationX and
                // TranslationY of PickCard.
                PlayerChipCoOrdinates playerLocation = GetPlayerLocation(PlayerId);

                // The parent runs on a 0 to 1 timeline that Commit maps onto 550 ms. Each child
                // covers a slice of it; for example, 0 to 0.01 is roughly the first 5.5 ms.
                var pickParentAnimation = new Animation();
                //appear card pretty soon
                pickParentAnimation.Add(0, 0.01, new Animation(vo =>
                {
                    // This runs on every tick inside the 0 to 0.01 slice, so the card is visible
                    // before it starts to move.
                    ObjGameTablesViewModel.IsVisiblePickCardAnimation = true;
                }, 0, 1));


                //-- Rotation
                var rotation = new Animation(v => PickCard.Rotation = v, 0, -180);
                // The rotation and both translations share the 0.01 to 1 slice, about 544 ms. The
                // card therefore turns from 0 to -180 degrees over the same time it travels.
                pickParentAnimation.Add(0.01, 1, rotation);

                //-- X Axis
                var pickDiscardedCardTranlationX = new Animation(v => PickCard.TranslationX = v, PickCard.TranslationX, playerLocation.X, Easing.SinOut);
                // The start value is read once, when this line runs, so the card flies from
                // wherever it sits at call time. SinOut makes it slow down as it nears the seat.
                pickParentAnimation.Add(0.01, 1, pickDiscardedCardTranlationX);
                //-- Y Axis
                var pickDiscardedCardTranlationY = new Animation(v => PickCard.TranslationY = v, PickCard.TranslationY, playerLocation.Y, Easing.SinOut);
                pickParentAnimation.Add(0.01, 1, pickDiscardedCardTranlationY);

                // This callback runs on each tick between 0.9 and 1 of the parent, which is the
                // last 55 ms. Each run starts three 1 ms animations on PickCard whose names
                // include PlayerId. Together they hide the card and snap it back to its source.
                pickParentAnimation.WithConcurrent((obj) =>
                {
                    //--  on scondary phase
                    PickCard.Animate($"DEALOPACITY1_{PlayerId}", new Animation(vo =>
           {
               ObjGameTablesViewModel.IsVisiblePickCardAnimation = false;
           }, 0, 1), 1, 1);
                    // When From is "CLOSEDDECK" the card goes back to CloseDeckCard. Any other
                    // value sends it to StackDiscardedCards. The same value is set whatever v1 is,
                    // so the move is a jump, not a glide.
                    PickCard.Animate($"PickX1_{PlayerId}", new Animation(v1 => PickCard.TranslationX = From == "CLOSEDDECK" ? CloseDeckCard.TranslationX : StackDiscardedCards.TranslationY, 0, 1), 1, 1);
                    PickCard.Animate($"PickY1_{PlayerId}", new Animation(v1 => PickCard.TranslationY = From == "CLOSEDDECK" ? CloseDeckCard.TranslationX : StackDiscardedCards.TranslationY, 0, 1), 1, 1);
                }, 0, 1, Easing.Linear, 0.9, 1);


                // The animation is named on this page, ticks every 16 ms and runs for 550 ms with
                // linear easing. The finished callback is empty, so nothing happens when it
                // completes.
                pickParentAnimation.Commit(this, "Player1CardDealAnimation", 16, 550, Easing.Linear, (v, c) =>
                {

                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Hands the tapped table id from the tab bar to MessagingCenter subscribers under
        /// "CardTabInfo", with the App instance as sender.
        /// </summary>
        void TabCardCommand(String TableID)
        {
            try
            {
                // If App.Current is not an App, the cast throws. The catch below logs the error
                // and no message is sent.
                MessagingCenter.Send(((App)App.Current), "CardTabInfo", TableID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("GameTable - TabCardCommand {0} {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Runs the option picked in the table menu. Because the method is async void, callers
        /// cannot await it. Any exception, including one thrown after an awaited popup push, lands
        /// in the catch at the end.
        /// </summary>
        async void TabMenuOptionCommand(string Command)
        {
            try
            {
                // The menu is hidden before the switch, so it closes for every command, including
                // ones that match no case.
                objGameTableMenuOption.IsVisible = false;
                switch (Command)
                {
                    case "FINALREPORT":
                        if (ModCommon.IsGameTableOpen)
                        {
                            // The report opens for the previous hand when PrevHandId is above
                            // zero. Otherwise it opens for the current hand, ThisHandId.
                            if (ObjGameTablesViewModel.PrevHandId > 0)
                            {
                                // The encrypted text is email, hand id and 11 characters from
                                // GenerateRandomString, joined by "|". For hand 42 it reads
                                // "<email>|42|<11 chars>" before ObjEncrypt turns it into the sid
                                // value of a relative report path.
                                string PrevHandIdCrypt = ObjEncrypt.Encrypt(App.objMainUserViewModel.UserEmail
                                                                        + "|" + ObjGameTablesViewModel.PrevHandId + "|" + GenerateRandomString(11));
                                ObjCobraFinalReportPanel.ShowWinnerPanel("myaccount/cobrafinalreport.asp?sid=" + PrevHandIdCrypt);
                            }
                            else
                            {
                                string CurrentLobbyHandIdCrypt = ObjEncrypt.Encrypt(App.objMainUserViewModel.UserEmail
                                                                        + "|" + ObjGameTablesViewModel.ThisHandId + "|" + GenerateRandomString(11));

                                ObjCobraFinalReportPanel.ShowWinnerPanel("myaccount/cobrafinalreport.asp?sid=" + CurrentLobbyHandIdCrypt);
                            }
                        }
                        break;
                    case "OPENMAINLOBBY":
                        try
                        {
                            // Whatever MySeatNo is, the same "ShowTableGameTable" message is sent
                            // with false.
                            if (ObjGameTablesViewModel.MySeatNo > 0)
                                MessagingCenter.Send(((App)App.Current), "ShowTableGameTable", false);
                            else
                                MessagingCenter.Send(((App)App.Current), "ShowTableGameTable", false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error TabMenuOptionCommand OPENMAINLOBBY" + "" + ex.Message + ex.StackTrace);
                        }
                        break;
                    case "HANDHISTORY":
                        if (ModCommon.IsGameTableOpen)
                        {
                            // With a HistoryUniqueCode the sid is that code, "|" and the user id,
                            // for example "ABC|7". Without one it is just the user id. Neither
                            // form is encrypted.
                            if (!String.IsNullOrEmpty(ObjGameTablesViewModel.HistoryUniqueCode))
                                ObjCobraHandHistoryPanel.ShowWinnerPanel("myaccount/DateWiseGameHistory.asp?sid=" + ObjGameTablesViewModel.HistoryUniqueCode + "|" + App.objMainUserViewModel.UserId);

                            else
                                ObjCobraHandHistoryPanel.ShowWinnerPanel("myaccount/DateWiseGameHistory.asp?sid=" + App.objMainUserViewModel.UserId);
                        }
                        break;
                    case "HANDHISTORYDETAILS":
                        if (ModCommon.IsGameTableOpen)
                        {
                            // Unlike FINALREPORT, which needs PrevHandId above zero, any nonzero
                            // value here, negative ones included, selects the previous hand.
                            if (ObjGameTablesViewModel.PrevHandId != 0)
                            {
                                string PrevHandIdCrypt = ObjEncrypt.Encrypt(App.objMainUserViewModel.UserEmail
                                                                        + "|" + ObjGameTablesViewModel.PrevHandId + "|" + GenerateRandomString(11));

                                ObjCobraHandDetailsPanel.ShowWinnerPanel("myaccount/cobraHH.asp?sid=" + PrevHandIdCrypt);
                            }
                            else
                            {
                                string CurrentLobbyHandIdCrypt = ObjEncrypt.Encrypt(App.objMainUserViewModel.UserEmail
                                                                        + "|" + ObjGameTablesViewModel.ThisHandId + "|" + GenerateRandomString(11));

                                ObjCobraHandDetailsPanel.ShowWinnerPanel("myaccount/cobraHH.asp?sid=" + CurrentLobbyHandIdCrypt);
                            }
                        }
                        break;
                    case "WATECHERS":
                        if (ModCommon.IsGameTableOpen)
                        {
                            // The WATCHERINFO request goes out only on a live socket, and
                            // SendAsync is not awaited. The popup below may therefore open before
                            // any watcher data has been sent or received.
                            if (ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                                ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("WATCHERINFO\n"));

                            if (!ObjplayerWattchers.IsPageOpen)
                            {
                                // The flag is set before the awaited push, so a second tap during
                                // the push skips it. The popup can be pushed again only after
                                // IsPageOpen reads false again.
                                ObjplayerWattchers.IsPageOpen = true;
                                await PopupNavigation.Instance.PushAsync(ObjplayerWattchers, true);
                            }
                        }
                        break;

                    case "SETTINGS":
                        // Unlike the other popups, settings open even when
                        // ModCommon.IsGameTableOpen is false.
                        if (!ObjTableSetttings.IsPageOpen)
                        {
                            ObjTableSetttings.IsPageOpen = true;
                            await PopupNavigation.Instance.PushAsync(ObjTableSetttings, true);
                        }
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("GameTable - TabCardCommand {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Builds the overlay that holds the tab bar and the ten seat controls and adds it to
        /// MainGridLayout. Each call creates new controls and adds another overlay without removing
        /// an earlier one. If an exception occurs, it is dropped and part of the overlay may
        /// already be in place.
        /// </summary>
        public void RummyAddPlayerControls()
        {
            try
            {
                //--Player control set

                PlayerControlSet = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                // One star row and one star column give a single cell that fills the overlay.
                // Every child below shares that cell and is placed by its own alignment and
                // translation.
                PlayerControlSet.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
                PlayerControlSet.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });


                // The bar is pinned to the top. Its height and icon sizes are given in pixels and
                // converted to device-independent units through App.
                MultiTableTabBarView = new BraroDex.Views.GameTables.SubViews.CSTMultiTableTabBar
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    CobraTableIconSource = "icon_menu.png",
                    IsCobraTable = true,
                    TranslationX = 0,
                    TranslationY = 0,
                    HeightRequest = App.ConvertHeightPixelsToDp(120),
                    IconUserHeight = App.ConvertHeightPixelsToDp(54),
                    IconUserWidth = App.ConvertWidthPixelsToDp(56)
                };

                // The close and lobby events go to handlers defined elsewhere on the page. Card
                // taps are forwarded to TabCardCommand, which posts the table id through
                // MessagingCenter.
                MultiTableTabBarView.CloseBtnClicked += OnCloseClicked;
                MultiTableTabBarView.LobbyClicked += LobbyMenuOtionClicked;
                MultiTableTabBarView.TabCardCommand += (string obj) =>
                {
                    TabCardCommand(obj);
                };
                //--Added Multi Table bar view
                PlayerControlSet.Children.Add(MultiTableTabBarView, 0, 0);

                // Each seat starts hidden and centred with no offset. PlayerSeatPosition 1 to 10
                // must match the Player1 to Player10 field it is stored in, because
                // OnReserveAction maps list positions to these fields.
                Player1 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 1,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };

                Player2 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 2,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };
                Player3 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 3,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };
                Player4 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 4,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };
                Player5 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 5,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };

                Player6 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 6,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };

                Player7 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 7,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };
                Player8 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 8,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };
                Player9 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 9,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };
                Player10 = new BraroDex.Views.GameTables.CobraSubViews.CSTCobraPlayerControl
                {
                    PlayerSeatPosition = 10,
                    PlayerControlState = PlayerState.HIDE,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0

                };
                //--Player controls

                Player1.OnSeatHereClicked += (obj, obj2) =>
                {
                    // Each seat passes its event arguments unchanged to
                    // PlayerControl_OnSeatHereClicked, so that handler serves all ten seats.
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player2.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player3.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player4.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player5.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player6.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player7.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player8.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player9.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };

                Player10.OnSeatHereClicked += (obj, obj2) =>
                {
                    PlayerControl_OnSeatHereClicked(obj, obj2);
                };


                // All seats go into the same cell after the tab bar. Later grid children are drawn
                // on top, so the seats sit above the bar, and Player10 sits above Player1 where
                // they overlap.
                PlayerControlSet.Children.Add(Player1, 0, 0);
                PlayerControlSet.Children.Add(Player2, 0, 0);
                PlayerControlSet.Children.Add(Player3, 0, 0);
                PlayerControlSet.Children.Add(Player4, 0, 0);
                PlayerControlSet.Children.Add(Player5, 0, 0);
                PlayerControlSet.Children.Add(Player6, 0, 0);
                PlayerControlSet.Children.Add(Player7, 0, 0);
                PlayerControlSet.Children.Add(Player8, 0, 0);
                PlayerControlSet.Children.Add(Player9, 0, 0);
                PlayerControlSet.Children.Add(Player10, 0, 0);

                // The overlay covers row 0 and the row below it in column 0 of MainGridLayout, so
                // it lies over the table content in both rows.
                Grid.SetRow(PlayerControlSet, 0);
                Grid.SetRowSpan(PlayerControlSet, 2);
                Grid.SetColumn(PlayerControlSet, 0);

                MainGridLayout.Children.Add(PlayerControlSet);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reacts only to the "IAMBACK" button type. It shows the same low-balance popup message as
        /// OnIamBackTap and ignores every other ButtonType.
        /// </summary>
        public void OnButtonClickClicked(string ButtonType, double ButtonValue)
        {
            if (ButtonType == "IAMBACK")
            {
                ObjGameTablesViewModel.IsVisiblePopMassage = true;
                ObjGameTablesViewModel.PopMassage = "Your table Balance is low.\n Please TopUp Credit.";
            }
        }


        /// <summary>
        /// Every tap shows the fixed low-balance message in the view-model popup, whatever the
        /// sender or arguments.
        /// </summary>
        void OnIamBackTap(object sender, EventArgs args)
        {
            try
            {
                ObjGameTablesViewModel.IsVisiblePopMassage = true;
                ObjGameTablesViewModel.PopMassage = "Your table Balance is low.\n Please TopUp Credit.";
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Marks seats as RESERVED by position: list entry 1 is seat 1, entry 2 is seat 2, and so
        /// on. Seats are never cleared here, so a seat reserved earlier stays reserved even if its
        /// entry is now empty.
        /// </summary>
        public void OnReserveAction(string[] reserverList, string maxPayer)
        {
            try
            {
                int Count = 0;
                // A null list makes ToArray throw. The catch then logs the error and no seat
                // changes.
                foreach (var ReserverID in reserverList.ToArray())
                {
                    // Count rises before the empty check, so a blank entry still uses up its seat
                    // number. For example, ["", "x", ""] reserves only Player2.
                    Count += 1;
                    switch (Count)
                    {
                        case 1:
                            // Inside the switch, continue moves on to the next list entry. That
                            // seat's state is left as it was.
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player1.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 2:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player2.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 3:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player3.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 4:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player4.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 5:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player5.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 6:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player6.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 7:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player7.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 8:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player8.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 9:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player9.PlayerControlState = PlayerState.RESERVED;
                            break;
                        case 10:
                            if (string.IsNullOrEmpty(ReserverID))
                                continue;
                            Player10.PlayerControlState = PlayerState.RESERVED;
                            break;
                        // Entries past the tenth match no seat and are ignored.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while setting a state are logged. Seats already reserved
                // before the failure keep that state.
                ModCommon.TraceLog("Error GameTable -  OnReserveAction " + "" + ex.Message + ex.StackTrace);
            }
        }
    }
}
