/*
 * Handles two lobby actions on the partial NewGameLobby page: opening the selected table and
 * switching the game-type tab. Opening a table passes through gates in order (open-table limit,
 * optional location check, optional password), and only then does GetProtectedCommand close any
 * current table page or bottom-up popup and push a new GameTablePopup. Every tab handler goes
 * through SetGameType, which selects one tab on the view model, turns the other tab flags and
 * images off, writes a filter code to LobbyFilters and reloads the list through LoadLobbydata. The
 * open-table path shares IsTapped and vm.IsBusy, and clears IsTapped on each early return and in
 * each catch.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BraroDex.ViewModels.Lobby;
using Xamarin.Forms;
using BraroDex.UtilityClasses;
using Xamarin.Essentials;
using BraroDex.Models;
using Rg.Plugins.Popup.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BraroDex.Views.Lobby;
using BraroDex.ViewModels.CommanViewModels;
using BraroDex.Views.CommanPages;
namespace BraroDex.Views.Lobby
{
    public partial class NewGameLobby : ContentPage
    {
        /// <summary>
        /// Works on the table held in ObjLobbyData. Each gate that fails returns without opening
        /// anything. The password step only hands control to GetProtectedCommand, which does the
        /// actual opening.
        /// </summary>
        public async Task OnTapOpenGameTable()
        {
            try
            {
                // A table that is already open always passes this check. When the check fails, any
                // popup is closed and a toast gives the limit, in Spanish when the language
                // setting is "es" and in English otherwise.
                if (!SetOpenTableLimit(ObjLobbyData.tableid.ToString()))
                {
                    IsTapped = false;
                    await ModCommon.ClosePopupPage();
                    CustomToast.LongMessage((SettingsImplementationChanges.Lang == "es") ? "¡¡¡Puedes jugar " + ModCommon.MaxTableOpenCount + " mesas a la vez!!!" : "You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!");
                    return;
                }

                // The location steps run only for tables flagged as needing GPS. Other tables go
                // straight to the password check.
                if (ObjLobbyData.IsGPSEnable)
                {
                    var service = DependencyService.Get<IGPSPermission>();

                    // The device-level location switch is read here but tested only after the
                    // app-permission check.
                    bool IsDeviceGPSIsEnable = service.IsLocationEnabled();
                    // On iOS the app-permission check is skipped, so only the device switch and
                    // the location fix are tested.
                    if (Device.RuntimePlatform != Device.iOS)
                    {
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

                        if (status != PermissionStatus.Granted)
                        {
                            // A Denied status shows GPSPopup(true, false). Any other status that
                            // is not Granted triggers a permission request instead. In both cases
                            // the tap ends here, even if the user grants the request, so the table
                            // needs a fresh tap.
                            if (status == PermissionStatus.Denied)
                            {
                                await PopupNavigation.Instance.PushAsync(new GPSPopup(true, false), true);
                            }
                            else
                            {
                                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                            }
                            IsTapped = false;
                            return;
                        }
                    }

                    // Location is switched off on the device. GPSPopup(false, false) is shown and
                    // the tap ends.
                    if (!IsDeviceGPSIsEnable)
                    {
                        await PopupNavigation.Instance.PushAsync(new GPSPopup(false, false), true);
                        IsTapped = false;
                        return;
                    }
                    // The busy state covers the wait for a fix, which GeolocationRequest limits to
                    // ten seconds at Best accuracy.
                    vm.IsBusy = true;
                    var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10)));
                    if (location != null)
                    {
                        // The coordinates are stored as strings in ModCommon statics rather than
                        // passed along.
                        ModCommon.MYLATITUDE = location.Latitude.ToString();
                        ModCommon.MYLONGITUDE = location.Longitude.ToString();
                    }
                    else
                    {
                        // With no fix, the stored coordinates are reset to "0.0" and the open is
                        // abandoned. The busy state and IsTapped are both cleared.
                        ModCommon.MYLATITUDE = "0.0";
                        ModCommon.MYLONGITUDE = "0.0";
                        vm.IsBusy = false;
                        IsTapped = false;
                        return;
                    }
                }

                // For protected tables the panel receives the table's password and reports its
                // verdict through ProtectedTableCommand, which GetProtectedCommand handles.
                // Unprotected tables go straight to GetProtectedCommand with true.
                if (ObjLobbyData.IsPassword)
                {
                    PasswordProtectedPanel panel = new PasswordProtectedPanel(ObjLobbyData.Password);
                    panel.ProtectedTableCommand += GetProtectedCommand;
                    await PopupNavigation.Instance.PushAsync(panel, true);
                }
                else
                {
                    GetProtectedCommand(true);
                }
            }
            catch (Exception ex)
            {
                // On any error the tap is released, popups are closed and busy is cleared, so the
                // lobby can be used again.
                IsTapped = false;
                await ModCommon.ClosePopupPage();
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [INNER]" + ex.Message);
            }
        }

        /// <summary>
        /// Receives the password verdict, either from PasswordProtectedPanel or directly as true.
        /// On true it opens the table popup. On false it releases the tap and closes the popup
        /// page.
        /// </summary>
        private async Task GetProtectedCommand(bool IsPasswordOK)
        {
            try
            {
                if (IsPasswordOK)
                {
                    vm.IsBusy = true;
                    // The opening work is queued on the main thread, and this method returns
                    // before that work runs. Errors inside it are therefore caught only by the
                    // inner catch below, not by the outer one.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                        // Only one table view is kept: an existing GameTableMaster page is popped
                        // and its static Instance cleared before the new popup is created.
                        if (GameTableMaster.Instance != null && GameTableMaster.Instance.Navigation != null)
                        {
                            await GameTableMaster.Instance.Navigation.PopAsync(false);
                            GameTableMaster.Instance = null;
                        }
                        // Any bottom-up table popup is closed the same way, and its static
                        // Instance is cleared.
                        if (BraroDex.Models.GameModels.BottomUpTablePopup.Instance != null)
                        {
                            await BraroDex.Models.GameModels.BottomUpTablePopup.Instance.ClosePopup(false, true);
                            BraroDex.Models.GameModels.BottomUpTablePopup.Instance = null;
                        }

                        // The popup's forex enquiry event is routed to the view model's handler
                        // before the popup is shown.
                        GameTablePopup TablePopupPage = new GameTablePopup();
                        TablePopupPage.FireGameTableForexEnquiry += vm.FireGameTableForexEnquiry;
                        await PopupNavigation.Instance.PushAsync(TablePopupPage, true);
                        // The popup is initialised with the selected table data after it has been
                        // pushed. The data field is then cleared, so the next open needs
                        // ObjLobbyData set again.
                        TablePopupPage.InitializePage(ObjLobbyData);
                        ObjLobbyData = null;
                        }
                        catch (Exception ex)
                        {
                            IsTapped = false;
                            vm.IsBusy = false;
                            ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message);
                        }
                    });


                }
                else
                {
                    // A false verdict releases the tap and closes the popup page without opening
                    // the table.
                    IsTapped = false;
                    await ModCommon.ClosePopupPage();
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message);
            }
        }
        /// <summary>
        /// Returns whether opening TableId keeps the number of open tables within
        /// ModCommon.MaxTableOpenCount. ActiveGameList is keyed by table id. If anything throws,
        /// the error is logged and the method still returns true.
        /// </summary>
        public bool SetOpenTableLimit(string TableId)
        {
            try
            {
                // A table that is already open is allowed regardless of the count.
                if (ModCommon.ActiveGameList.ContainsKey(TableId))
                    return true;

                // With MaxTableOpenCount 3, a new table is refused when three are open (3 >= 3)
                // and allowed when two are open (2 < 3).
                if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("GameTable - SetTableLimit", ex.Message, ex.StackTrace));
            }
            return true;
        }

        /// <summary>
        /// FilterType is one of the tab keys passed by the tap handlers below. Each game-type case
        /// acts only when its tab is not already selected. It then sets its own flag, clears every
        /// other tab flag including the filter flag, turns its image to On and the others to Off,
        /// writes a code to LobbyFilters.GameType and calls the matching LobbyFilters setup method.
        /// </summary>
        public void SetGameType(string FilterType)
        {
            try
            {
                switch (FilterType)
                {
                    // "ALL" stores the code "AT" and calls SetGameType on LobbyFilters.
                    case "ALL":
                        if (vm.BtnAllSelected == false)
                        {
                            vm.BtnAllSelected = true;
                            // This chained assignment clears the other eight flags in one
                            // statement. Clearing BtnFilterSelected here lets the FILTER case run
                            // again later.
                            vm.BtnCobraSelected = vm.BtnTexasSelected = vm.BtnPLOSelected = vm.BtnHiLoSelected = vm.Btn5CardsSelected = vm.BtnFilterSelected = vm.Btn6CardsSelected = vm.Btn7CardsSelected = false;
                            vm.ImageAllSource = "GameLobbyBtnAllOn";
                            vm.ImageCobraSource = "GameLobbyBtnCobraOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "AT";
                            LobbyFilters.SetGameType();
                        }
                        break;
                    // "COBRA" stores "CR" and calls SetCobraTab.
                    case "COBRA":
                        if (vm.BtnCobraSelected == false)
                        {
                            vm.BtnCobraSelected = true;
                            vm.BtnTexasSelected = vm.BtnAllSelected = vm.BtnPLOSelected = vm.BtnHiLoSelected = vm.Btn5CardsSelected = vm.BtnFilterSelected = vm.Btn6CardsSelected = vm.Btn7CardsSelected = false;
                            vm.ImageCobraSource = "GameLobbyBtnCobraOn";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "CR";
                            LobbyFilters.SetCobraTab();
                        }
                        break;
                    // "TEXAS" stores "TX" and calls SetTexasTab.
                    case "TEXAS":
                        if (vm.BtnTexasSelected == false)
                        {
                            vm.BtnTexasSelected = true;
                            vm.BtnCobraSelected = vm.BtnAllSelected = vm.BtnPLOSelected = vm.BtnHiLoSelected = vm.Btn5CardsSelected = vm.BtnFilterSelected = vm.Btn6CardsSelected = vm.Btn7CardsSelected = false;
                            vm.ImageTexasSource = "GameLobbyBtnTexasOn";
                            vm.ImageCobraSource = "GameLobbyBtnCobraOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "TX";
                            LobbyFilters.SetTexasTab();
                        }
                        break;
                    // "PLO" stores "OH" and calls SetOmahaTab.
                    case "PLO":
                        if (vm.BtnPLOSelected == false)
                        {
                            vm.BtnPLOSelected = true;
                            vm.BtnAllSelected = vm.BtnTexasSelected = vm.BtnCobraSelected = vm.BtnHiLoSelected = vm.Btn5CardsSelected = vm.BtnFilterSelected = vm.Btn6CardsSelected = vm.Btn7CardsSelected = false;
                            vm.ImagePLOSource = "GameLobbyBtnPLOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageCobraSource = "GameLobbyBtnCobraOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "OH";
                            LobbyFilters.SetOmahaTab();
                        }
                        break;
                    // "HILO" stores "HILO" and calls SetOmahaHILOTab.
                    case "HILO":
                        if (vm.BtnHiLoSelected == false)
                        {
                            vm.BtnHiLoSelected = true;
                            vm.BtnAllSelected = vm.BtnTexasSelected = vm.BtnCobraSelected = vm.BtnPLOSelected = vm.Btn5CardsSelected = vm.BtnFilterSelected = vm.Btn6CardsSelected = vm.Btn7CardsSelected = false;
                            vm.ImageHILOSource = "GameLobbyBtnHILOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageCobraSource = "GameLobbyBtnCobraOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "HILO";
                            LobbyFilters.SetOmahaHILOTab();
                        }
                        break;
                    // The 5-, 6- and 7-card cases store their own key as the code and call the
                    // matching SetOmaha…CardTab method.
                    case "5CARD":
                        if (vm.Btn5CardsSelected == false)
                        {
                            vm.Btn5CardsSelected = true;
                            vm.BtnAllSelected = vm.BtnTexasSelected = vm.BtnCobraSelected = vm.BtnPLOSelected = vm.BtnHiLoSelected = vm.BtnFilterSelected = vm.Btn6CardsSelected = vm.Btn7CardsSelected = false;
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageCobraSource = "GameLobbyBtnCobraOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "5CARD";
                            LobbyFilters.SetOmaha5CardTab();
                        }
                        break;
                    case "6CARD":
                        if (vm.Btn6CardsSelected == false)
                        {
                            vm.Btn6CardsSelected = true;
                            vm.Btn7CardsSelected = vm.Btn5CardsSelected = vm.BtnAllSelected = vm.BtnTexasSelected = vm.BtnCobraSelected = vm.BtnPLOSelected = vm.BtnHiLoSelected = vm.BtnFilterSelected = false;
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOn";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageCobraSource = "GameLobbyBtnCobraOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            LobbyFilters.GameType = "6CARD";
                            LobbyFilters.SetOmaha6CardTab();
                        }
                        break;
                    case "7CARD":
                        if (vm.Btn7CardsSelected == false)
                        {
                            vm.Btn7CardsSelected = true;
                            vm.Btn6CardsSelected = vm.Btn5CardsSelected = vm.BtnAllSelected = vm.BtnTexasSelected = vm.BtnCobraSelected = vm.BtnPLOSelected = vm.BtnHiLoSelected = vm.BtnFilterSelected = false;
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOn";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageCobraSource = "GameLobbyBtnCobraOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            LobbyFilters.GameType = "7CARD";
                            LobbyFilters.SetOmaha7CardTab();
                        }
                        break;
                    // FILTER leaves the other tab flags and images as they are. It only shows the
                    // filter panel and background frame and hides both menus. Its flag is cleared
                    // only when a game-type tab is later selected.
                    case "FILTER":
                        if (vm.BtnFilterSelected == false)
                        {
                            vm.BtnFilterSelected = true;
                            vm.IsFilterVisible = true;
                            vm.IsBGFrameVisible = true;
                            vm.IsMenuVisible = false;
                            vm.IsIPhoneMenuVisible = false;
                        }
                        break;
                }
                // Every value except "FILTER" reloads the list. That includes a tap on the tab
                // that is already selected and any string that matches no case.
                if (FilterType != "FILTER")
                {
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("Hand Replayer SetHandFilterType() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Each tap handler below just forwards a fixed tab key to SetGameType.
        /// </summary>
        private void OnTabAll_Tapped(object sender, EventArgs e)
        {
            SetGameType("ALL");
        }
        private void OnTabTexas_Tapped(object sender, EventArgs e)
        {
            SetGameType("TEXAS");
        }
        private void OnTabCobra_Tapped(object sender, EventArgs e)
        {
            SetGameType("COBRA");
        }
        private void OnTabPLO_Tapped(object sender, EventArgs e)
        {
            SetGameType("PLO");
        }
        private void OnTabHILO_Tapped(object sender, EventArgs e)
        {
            SetGameType("HILO");
        }
        private void OnTab5Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("5CARD");
        }
        private void OnTab6Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("6CARD");
        }
        private void OnTab7Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("7CARD");
        }
        private void OnTabFilter_Tapped(object sender, EventArgs e)
        {
            SetGameType("FILTER");
        }
        /// <summary>
        /// Declared async void, so callers such as SetGameType cannot await it, and all of its
        /// errors are handled inside. It hides the no-data icon, marks the view busy, fetches the
        /// tables into ObjLobbyTables and binds them with SetDataToList, which must run after the
        /// fetch completes.
        /// </summary>
        public async void LoadLobbydata()
        {
            try
            {
                vm.IsShowNoDataFoundIcon = false;
                vm.IsBusy = true;
                ObjLobbyTables = await vm.GetLobbyTables();
                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                // Busy is cleared on failure as well, so a failed fetch does not leave the page
                // showing as busy.
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-LoadLobbydata " + ex.Message);
            }
        }
    }
}
