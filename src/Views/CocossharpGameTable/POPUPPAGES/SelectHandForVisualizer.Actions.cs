/*
 * Lets the player pick a recorded hand to replay, either through filters (date range, game type,
 * won/lost/all hands) or for one table session. The page's CommonPagesViewModel is its binding
 * context and holds every filter value, and LoadHands asks it for the hand data. The loaded list
 * is kept in ModCommon.ObjHandVisualizerList, which feeds the list view and the row-color logic.
 * EnableFilter or GetVisualizerSessionData sets the mode before the page is used. A tapped hand
 * closes the top popup and opens, or reuses, a GameTableHandVisualizer modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.CommanPages;
using BraroDex.Views.GameTableVisualizer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : PopupPage
    {
        #region --------Variable Decalarations--------
        /// <summary>
        /// Public so callers can check it; this page only clears it, when it disappears.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Handed to the visualizer page, but only when a new one is created in Handle_ItemTapped.
        /// </summary>
        private bool IsOpenFromTable = false;
        /// <summary>
        /// Says which date the shared calendar writes to: set by the two show-calendar handlers and
        /// read by StartDate_DateClicked.
        /// </summary>
        private bool IsEndDateCalendar = false;
        /// <summary>
        /// One view model per page instance, so filters chosen on one opening are still there on
        /// the next.
        /// </summary>
        private CommonPagesViewModel objCommonPagesViewModel = new CommonPagesViewModel();
        /// <summary>
        /// Kept so a second tapped hand can reuse the visualizer page while it is still on the
        /// modal stack.
        /// </summary>
        private GameTableHandVisualizer ObjGameTableHandVisualizer;
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                BindingContext = objCommonPagesViewModel;
                // An empty start date means defaults were never set, so a user's earlier filter
                // choice survives reopening.
                if (string.IsNullOrEmpty(objCommonPagesViewModel.V_StartDate))
                {
                    // The returned task is not awaited, so OnAppearing returns before the game
                    // list loads and the defaults fill in later.
                    SetDefaultFilters();
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-OnAppearing " + ex.Message); }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                IsPageOpen = false;
                // Both dropdowns are hidden on close, so the next opening starts with neither
                // open.
                CalendarCtrl.IsVisible = false;
                ObjGameTypeList.IsVisible = false;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-OnDisappearing " + ex.Message); }
        }

        /// <summary>
        /// Opened from the menu: the player chooses dates, game type and won/lost hands himself.
        /// </summary>
        public void EnableFilter()
        {
            try
            {
                IsOpenFromTable = false;
                // Clears the session and table ids left by a table opening through
                // GetVisualizerSessionData.
                objCommonPagesViewModel.CurrentSessionId = 0;
                objCommonPagesViewModel.CurrentTableId = 0;
                objCommonPagesViewModel.EnableVisualizerFilters = true;
                // Unlike GetVisualizerSessionData, defaults are applied only when nothing is set
                // yet.
                if (string.IsNullOrEmpty(objCommonPagesViewModel.V_StartDate))
                {
                    SetDefaultFilters();
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-EnableFilter " + ex.Message); }
        }

        /// <summary>
        /// Opened from a game table: TableDetails = { "1", session id, table id }; the hands of that session are loaded at once.
        /// </summary>
        public async void GetVisualizerSessionData(string[] TableDetails)
        {
            try
            {
                // Set first, so the visualizer page created from this session knows where it was
                // opened from.
                IsOpenFromTable = true;
                // Always resets to the defaults (last seven days, first game, all hands) before
                // the filters are disabled.
                await SetDefaultFilters();
                objCommonPagesViewModel.EnableVisualizerFilters = false;
                // Example: { "1", "42", "7" } gives session 42 and table 7, and a one-element
                // array gives 0 for both. A non-numeric id throws, and the catch logs it without
                // loading hands.
                objCommonPagesViewModel.CurrentSessionId = TableDetails.Length > 1 ? Convert.ToInt32(TableDetails[1]) : 0;
                objCommonPagesViewModel.CurrentTableId = TableDetails.Length > 2 ? Convert.ToInt32(TableDetails[2]) : 0;
                await LoadHands();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-GetVisualizerSessionData " + ex.Message); }
        }

        private async System.Threading.Tasks.Task SetDefaultFilters()
        {
            try
            {
                // The default game comes from the game list, so it is fetched first if it is still
                // null.
                if (ModCommon.ObjGameTypeList == null)
                    await ModCommon.GetGameList();                                             // the game list may not be loaded yet on the first opening
                DateTime today = DateTime.Today;
                // Start date is seven days before today and end date is today.
                SetFilterDate(today.AddDays(-7), false);
                SetFilterDate(today, true);
                // With no games, SelectedGameName and SelectedGameId keep whatever they held
                // before.
                if (ModCommon.ObjGameTypeList != null && ModCommon.ObjGameTypeList.ObjGameListDetails != null && ModCommon.ObjGameTypeList.ObjGameListDetails.Count > 0)
                {
                    GameList objGame = ModCommon.ObjGameTypeList.ObjGameListDetails[0];
                    objCommonPagesViewModel.SelectedGameName = objGame.DisplayString;
                    // A non-numeric GameID throws here, and the catch then skips SetHandsFilter,
                    // leaving the hand filter unchanged.
                    objCommonPagesViewModel.SelectedGameId = Convert.ToInt32(objGame.GameID);
                }
                SetHandsFilter(false, false);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-SetDefaultFilters " + ex.Message); }
        }

        /// <summary>
        /// Each date is stored twice: dd/MM/yyyy for the V_ fields and the ISO yyyy-MM-dd form in
        /// the Send fields.
        /// </summary>
        private void SetFilterDate(DateTime date, bool IsEndDate)
        {
            if (IsEndDate)
            {
                objCommonPagesViewModel.V_EndDate = date.ToString("dd/MM/yyyy");
                objCommonPagesViewModel.SendEndDate = date.ToString("yyyy-MM-dd");
            }
            else
            {
                objCommonPagesViewModel.V_StartDate = date.ToString("dd/MM/yyyy");
                objCommonPagesViewModel.SendStartDate = date.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// MyAllHands is true only when neither won nor lost is chosen, and each flag switches its
        /// icon to the "Selected" image. Example: (true, false) sets won true and all false, and
        /// only the won icon is selected. The tap handlers never pass true for both.
        /// </summary>
        private void SetHandsFilter(bool WonHands, bool LostHands)
        {
            objCommonPagesViewModel.MyWonHands = WonHands;
            objCommonPagesViewModel.MyLostHands = LostHands;
            objCommonPagesViewModel.MyAllHands = !WonHands && !LostHands;
            objCommonPagesViewModel.MyWonHandImageSource = WonHands ? "VisualizerWonHandsSelected.png" : "VisualizerWonHands.png";
            objCommonPagesViewModel.MyLostHandImageSource = LostHands ? "VisualizerLostHandsSelected.png" : "VisualizerLostHands.png";
            objCommonPagesViewModel.AllHandsImageSource = objCommonPagesViewModel.MyAllHands ? "VisualizerAllHandsSelected.png" : "VisualizerAllHands.png";
        }

        private async System.Threading.Tasks.Task LoadHands()
        {
            try
            {
                // The loader is shown here and hidden in finally, so it also goes away when the
                // request throws.
                objCommonPagesViewModel.IsShowLoader = true;
                HandVisualizerData objHandVisualizerData = await objCommonPagesViewModel.GetHandVisualizerData();
                // A null response or list becomes an empty list, so the count check below and the
                // IndexOf in Cell_OnAppearing always have a list.
                ModCommon.ObjHandVisualizerList = objHandVisualizerData?.ObjHandVisualizerList ?? new List<HandVisualizerDataList>();
                // Cleared before assigning so the list view rebuilds its rows from the new list.
                HandDetailList.ItemsSource = null;
                HandDetailList.ItemsSource = ModCommon.ObjHandVisualizerList;
                if (ModCommon.ObjHandVisualizerList.Count == 0)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgNoHandFound"));
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-LoadHands " + ex.Message); }
            finally
            {
                objCommonPagesViewModel.IsShowLoader = false;
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                // Pops the top popup without awaiting it, and only when the stack has one.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-OnBtnClosePopup " + ex.Message); }
        }

        private void OnShowCalendar(object sender, EventArgs e)
        {
            try
            {
                // Marks the calendar for the start date; the game list is closed so only one
                // dropdown is open at a time.
                IsEndDateCalendar = false;
                ObjGameTypeList.IsVisible = false;
                // Tapping again while the calendar is open closes it.
                CalendarCtrl.IsVisible = !CalendarCtrl.IsVisible;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-OnShowCalendar " + ex.Message); }
        }

        private void OnShowCalendarForEndDate(object sender, EventArgs e)
        {
            try
            {
                // Marks the calendar for the end date; the game list is closed so only one
                // dropdown is open at a time.
                IsEndDateCalendar = true;
                ObjGameTypeList.IsVisible = false;
                CalendarCtrl.IsVisible = !CalendarCtrl.IsVisible;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-OnShowCalendarForEndDate " + ex.Message); }
        }

        private void StartDate_DateClicked(object sender, XamForms.Controls.DateTimeEventArgs e)
        {
            try
            {
                // The picked date goes to the start or end date according to which button opened
                // the calendar last.
                SetFilterDate(e.DateTime, IsEndDateCalendar);
                CalendarCtrl.IsVisible = false;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-StartDate_DateClicked " + ex.Message); }
        }

        private void OnShowGameTypeList(object sender, EventArgs e)
        {
            try
            {
                CalendarCtrl.IsVisible = false;
                // Toggles the game list and closes the calendar so the two never overlap.
                ObjGameTypeList.IsVisible = !ObjGameTypeList.IsVisible;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-OnShowGameTypeList " + ex.Message); }
        }

        private void ObjGameTypeList_OnSelectGameType(GameList objGameList)
        {
            try
            {
                objCommonPagesViewModel.SelectedGameName = objGameList.DisplayString;
                // Same conversion as in SetDefaultFilters; a non-numeric id throws before the list
                // is hidden.
                objCommonPagesViewModel.SelectedGameId = Convert.ToInt32(objGameList.GameID);
                ObjGameTypeList.IsVisible = false;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-ObjGameTypeList_OnSelectGameType " + ex.Message); }
        }

        private void OnWonHandsTap(object sender, EventArgs e)
        {
            SetHandsFilter(true, false);
        }

        private void OnLostHandsTap(object sender, EventArgs e)
        {
            SetHandsFilter(false, true);
        }

        private void OnAllHandsTap(object sender, EventArgs e)
        {
            SetHandsFilter(false, false);
        }

        private async void OnSearch_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Closes any open dropdown, then searches with the current filter values.
                CalendarCtrl.IsVisible = false;
                ObjGameTypeList.IsVisible = false;
                await LoadHands();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-OnSearch_TouchCompleted " + ex.Message); }
        }

        /// <summary>
        /// Colors rows alternately by the hand's position in ModCommon.ObjHandVisualizerList.
        /// Example: index 0 gets (33,32,41) and index 1 gets (41,45,51). A hand missing from the
        /// list gives -1, and -1 % 2 is -1 in C#, so it gets the second color.
        /// </summary>
        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell objCell = sender as ViewCell;
                if (objCell?.View != null && objCell.BindingContext is HandVisualizerDataList objHand)
                {
                    int index = ModCommon.ObjHandVisualizerList.IndexOf(objHand);
                    objCell.View.BackgroundColor = index % 2 == 0 ? Color.FromRgb(33, 32, 41) : Color.FromRgb(41, 45, 51);
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-Cell_OnAppearing " + ex.Message); }
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Taps on anything other than a hand are ignored.
                if (!(e.Item is HandVisualizerDataList objHand))
                {
                    return;
                }
                // Clearing the selection lets the same row be tapped again.
                HandDetailList.SelectedItem = null;
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // Pops the top popup, which is this selection page when it is on top, before
                    // the visualizer opens.
                    await PopupNavigation.Instance.PopAsync();
                }
                INavigation navigation = Application.Current.MainPage.Navigation;
                // A new visualizer is created when none exists or the earlier one is no longer on
                // the modal stack. Otherwise the open page just gets the new hand, so a second
                // copy is never pushed.
                if (ObjGameTableHandVisualizer == null || !navigation.ModalStack.Contains(ObjGameTableHandVisualizer))
                {
                    ObjGameTableHandVisualizer = new GameTableHandVisualizer();
                    // A reused page keeps the flag it was created with.
                    ObjGameTableHandVisualizer.VisualizerOpenFromTable = IsOpenFromTable;
                    ObjGameTableHandVisualizer.VisualizerDetails(objHand);
                    await navigation.PushModalAsync(ObjGameTableHandVisualizer, false);
                }
                else
                {
                    ObjGameTableHandVisualizer.VisualizerDetails(objHand);
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error SelectHandForVisualizer-Handle_ItemTapped " + ex.Message); }
        }
    }
}
