/*
 * Handles seat taps and table resets for the game table page. It clears dealt cards and player
 * controls on disconnect, shows or hides the bet bar, and broadcasts card-tab requests. When a
 * real-money user with no seat taps to sit, location is checked first, and ModCommon's latitude
 * and longitude strings are filled in. The RESERVE command then sends these coordinates along with
 * the seat, table and stake values. While SeatNoForReserve is positive, further seat taps are
 * ignored. A seated user's emoji-box taps open either another player's profile popup or the user's
 * own profile, and IsGPSISON refreshes the shared coordinates behind a loader.
 */
using System;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using BraroDex.Models;
using BraroDex.Models.GameTables;
using BraroDex.ViewModels.Common;
using BraroDex.ViewModels.GameTables;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables.SubViews;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.CommanPages;
using BraroDex.Views.SideMenu;
using Rg.Plugins.Popup.Extensions;
using TouchTracking;
using Xamarin.Forms;
namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        ///  Clear table on disconnect
        /// </summary>
        private void ClearTableOnDisconnect()
        {
            // All resets share one try, so an exception from any card or control skips the
            // remaining steps and is only logged.
            try
            {
                // The five board cards are always cleared; the second row of RIT cards is cleared
                // only when IsRITTable is true.
                TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                if (IsRITTable)
                {
                    TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                }
                // The null-conditional calls skip notifying the action and pre-play controls if
                // those objects do not exist; both get seat 0 and a one-element array holding an
                // empty string.
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                HideActionControlButtons();
                ShowHideBetBar(false);
                // The view model's table state is cleared last, after all visual controls are
                // hidden.
                objGameTablesViewModel.SetClearTableAction();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClearTableOnDisconnect : " + ex.Message.ToString()+""+ex.StackTrace);
            }
        }
        /// <summary>
        /// Show / Hide Betbar
        /// </summary>
        private void ShowHideBetBar(bool isShow)
        {
            try
            {
                // Tables whose StakeType is "BL" skip all bet bar handling; for any other stake
                // type the bar is reset before being shown or hidden.
                if (objTable.StakeType != "BL")
                {
                    BetBar.ResetBetbar();
                    if (isShow)
                    {
                        // Visibility is set inside the animation callback, and a length of 1 makes
                        // the change take effect almost at once.
                        BetBar.Animate("BetBarShow", new Animation((d) =>
                        {
                            BetBar.IsVisible = true;
                        }, 1, 0), 1, 1);
                        // Keypad values are emptied after showing, so each new bet entry starts
                        // blank.
                        BetBar.KeyPadValues.Clear();
                    }
                    else
                    {
                        BetBar.Animate("BetBarHide", new Animation((d) =>
                        {
                            BetBar.IsVisible = false;
                        }, 1, 0), 1, 1);
                        // If the numeric keyboard was open when the bar is hidden, the bar is
                        // switched back to its minus/plus buttons, so the next show starts in that
                        // mode.
                        if (BetBar.GridKeyBoardButtons.IsVisible)
                        {
                            BetBar.GridKeyBoardButtons.IsVisible = false;
                            BetBar.GridMinusPlusButtons.IsVisible = true;
                        }
                    }

                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error GameTable -  ShowHideBetBar " + ex.Message.ToString() + ex.StackTrace); }
        }

        /// <summary>
        /// Sends the table id through MessagingCenter under the "CardTabInfo" message, with the
        /// current App as sender; any subscriber registered for App and string receives it.
        /// </summary>
        private   void TabCardCommand(string TableID)
        {
            try
            {
                 MessagingCenter.Send<App, string>((App)App.Current, "CardTabInfo", TableID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - TabCardCommand : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Seat Here Click
        /// </summary>
        private async void PlayerControl_OnSeatHereClicked(int SeatNo, string ActionType)
        {
            try
            {
                // A positive SeatNoForReserve means a reserve request is already pending, so
                // repeated taps return without doing anything.
                if(objGameTablesViewModel.SeatNoForReserve > 0){ return; }
                // Location checks run only for real-money users, and only when the user has no
                // seat (MySeatNo < 0) and taps to sit.
                if (!ModCommon.IsPlayMoneyUser)
                {
                    try
                    {
                        if (objGameTablesViewModel.MySeatNo < 0 && ActionType == "SEATONTABLE")
                        {
                            // On GPS-restricted tables, a disabled location service shows GPSPopup
                            // and stops the tap. If the shared coordinates are still both "0.0", a
                            // fresh fix is requested. A null fix keeps them at "0.0" and stops
                            // without reserving.
                            if (IsGpsRestrictedTable)
                            {
                                var _IGPSPermission = DependencyService.Get<IGPSPermission>();

                                    IsDeviceGPSIsEnable = _IGPSPermission.IsLocationEnabled();

                                    if (IsDeviceGPSIsEnable == false)
                                  {
                                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(new GPSPopup(false, false), true);
                                        return;
                                  }

                                    if (ModCommon.MYLATITUDE == "0.0" && ModCommon.MYLONGITUDE == "0.0")
                                    {
                                       var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(Xamarin.Essentials.GeolocationAccuracy.Best));

                                    if (location != null)
                                    {
                                        ModCommon.MYLATITUDE = location.Latitude.ToString();
                                        ModCommon.MYLONGITUDE = location.Longitude.ToString();
                                    }
                                    else
                                    {
                                        ModCommon.MYLATITUDE = "0.0";
                                        ModCommon.MYLONGITUDE = "0.0";
                                        return;
                                    }
                                    }

                                
                            }
                            else
                            {
                                // On unrestricted tables, null coordinates are replaced by "0.0",
                                // so the RESERVE line carries "0.0" instead of empty fields.
                                if (ModCommon.MYLATITUDE == null || ModCommon.MYLONGITUDE == null)
                                {
                                    ModCommon.MYLATITUDE = "0.0";
                                    ModCommon.MYLONGITUDE = "0.0";
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure during the location steps hides the GPS loader and ends the
                        // tap, so no RESERVE is sent.
                        objGameTablesViewModel.GettingGpsLocationLodder(false);
                        ModCommon.TraceLog(string.Format("ERROR GameTable PlayerControl_OnSeatHereClicked : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
                        return;
                    }
                }
                // Only a user with no seat, or one who has stood up, can reserve, and tourney
                // tables never send RESERVE from here.
                if (objGameTablesViewModel.MySeatNo < 0 || objGameTablesViewModel.isStandup)
                {
                    if (ActionType == "SEATONTABLE" && !IsTourney)
                    {
                        // The balance checked depends on MoneyType: "R" uses PlayerChip, and any
                        // other value uses PlayerPlayChip. It must be at least Min_Limit converted
                        // to double. For example, 500 chips against a Min_Limit of "1000" shows
                        // the chips-not-available toast instead of reserving.
                        if ((objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip) >= Convert.ToDouble(objGameTablesViewModel.Min_Limit))
                        {
                            try
                            {
                                // SeatNoForReserve is set before sending so the guard at the top
                                // blocks duplicate taps. It is set even when SendCommand is null
                                // and nothing is sent.
                                objGameTablesViewModel.SeatNoForReserve = SeatNo;                              
                                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                {
                                    // RESERVE is one tab-separated line ending in a newline, with
                                    // eleven fields in this order: email, seat, game id, table id,
                                    // a literal "0", money type, min stake, max stake, min limit,
                                    // latitude and longitude.
                                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format
                                        ("RESERVE\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\n",
                                         App.objMainUserViewModel.UserEmail, SeatNo, objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, "0", objGameTablesViewModel.MoneyType, objGameTablesViewModel.MinStake, objGameTablesViewModel.MaxStake, objGameTablesViewModel.Min_Limit, ModCommon.MYLATITUDE, ModCommon.MYLONGITUDE));
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog(string.Format("ERROR CMD CUSTOMCREDIT : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
                            }
                        }
                        else
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChipsNotAvalible"));
                        }
                    }
                }
                else if (objGameTablesViewModel.MySeatNo > 0 && ActionType == "EMOJIBOX")
                {
                    //EMOJI 押した椅子　
                    if (objGameTablesViewModel.MySeatNo != SeatNo)  //他人のシートをクリックした場合
                    {
                        // For another player's seat, that seat's player component fills the
                        // other-profile popup. It is pushed only while the table is open and the
                        // popup is not already open, and IsPageOpen is set before the push so a
                        // second tap cannot push it again.
                        if (ModCommon.IsGameTableOpen && !ObjShowOtherProfileData.IsPageOpen)
                        {
                            string PlayerName = GetPlayerComponent(SeatNo).PlayerDisplayName;
                            long PlayerId = GetPlayerComponent(SeatNo).PlayerId;
                            ObjShowOtherProfileData.IsPageOpen = true;
                            ObjShowOtherProfileData.objEmoji = SeatNo;
                            ObjShowOtherProfileData.PlayerID = PlayerId;
                            ObjShowOtherProfileData.PlayerName = PlayerName;
                            ObjShowOtherProfileData.SeatNo = SeatNo;
                            ObjShowOtherProfileData.ProfileURL = GetPlayerComponent(SeatNo).PlayerImageURL;
                            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjShowOtherProfileData);
                        }
                    }
                    else if (objGameTablesViewModel.MySeatNo == SeatNo)  //ユーザーのシートをクリックした場合
                    {
                        // For the user's own seat, the remaining emoji and time bank counts come
                        // from the user's player component. They are handed to the own-profile
                        // popup under the same open-state guards.
                        if (ModCommon.IsGameTableOpen && !ObjShowOwnProfileData.IsPageOpen)
                        {
                            string PlayerName = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerDisplayName;
                            long PlayerId = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerId;
                            int PlayerEmojiCount = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerEmojiCount;
                            int PlayerTimeBankCount = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerTimeBankCount;
                            ObjShowOwnProfileData.IsPageOpen = true;
                            ObjShowOwnProfileData.objEmoji = SeatNo;
                            ObjShowOwnProfileData.PlayerID = PlayerId;
                            ObjShowOwnProfileData.PlayerName = PlayerName;
                            ObjShowOwnProfileData.EmojiLeft = PlayerEmojiCount;
                            ObjShowOwnProfileData.TimeBankLeft = PlayerTimeBankCount;
                            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjShowOwnProfileData);
                        }
                    }

                }
                else
                {
                    // Every other case lands here, such as a seated user tapping to sit again or a
                    // MySeatNo of 0. It shows the already-on-table toast except at tourney tables.
                    if(!IsTourney)
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgAlreadyontable"));
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error PlayerControl_OnSeatHereClicked " + ex.Message.ToString() + ex.StackTrace); }
        }
        /// <summary>
        /// Shows the GPS loader, then requests a best-accuracy fix with a 10-second timeout. The
        /// coordinates are stored in ModCommon's shared strings, or set to "0.0" when no fix is
        /// returned. The loader is hidden afterwards, including after an exception.
        /// </summary>
        public async Task IsGPSISON()
        {
            try
            {
                objGameTablesViewModel.GettingGpsLocationLodder(true);
                var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(Xamarin.Essentials.GeolocationAccuracy.Best, TimeSpan.FromSeconds(10)));
                if (location != null)
                {
                    ModCommon.MYLATITUDE = location.Latitude.ToString();
                    ModCommon.MYLONGITUDE = location.Longitude.ToString();
                }
                else
                {

                    ModCommon.MYLATITUDE = "0.0";
                    ModCommon.MYLONGITUDE = "0.0";
                }
                objGameTablesViewModel.GettingGpsLocationLodder(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IsGPSISON " + ex.Message.ToString() + ex.StackTrace);
                objGameTablesViewModel.GettingGpsLocationLodder(false);
            }
        }
    }
}
