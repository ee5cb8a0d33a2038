using BraroDex.Models;
using BraroDex.ViewModels.GameTables;
using BraroDex.WebCall;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        public ObservableCollection<dynamic> objHandHistoryList;
        public bool IsPageOpen = false;
        public bool IsTourney = false;
        //this is Last Hand Details
        private HandHistoryDetails HandData;
        public String Blinds = "";
        public String HandGameId = "";
        public string TourneyId = "";
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>
        /// ownsHandle is false, so disposing this wrapper never closes an operating-system handle.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        // Track whether Dispose has been called.
        private bool disposed = false;

        /// <summary>
        /// The new modifier hides an inherited member of the same name, so handlers attached
        /// through a base-type reference are not raised by this event.
        /// </summary>
        public new event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public PlayerHandHistory()
        {
            // Shows hand number 0 until a hand is loaded.
            vm.HHCurentHandNo = "0";
            // The binding context is set before InitializeComponent so XAML bindings resolve
            // against vm when the page is built.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
			try {
            lblHandNumber.IsVisible = false;
            lblHandBlinds.IsVisible = false;
            lblTourId.IsVisible = false;
            LoadHandHistory();
            // When there are hands, the popup opens on the last-hand view with the list hidden.
            if (objHandHistoryList.Count > 0)
            {
                OnClickReturnImage.IsVisible = false;
                HandHistoryListGrid.IsVisible = false;
                LastHandDetails.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = true;
            }
			} catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History OnAppearing() {0} {1}", ex.Message, ex.StackTrace)); }
        }

        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    PageLoader.IsVisible = true;
                }
                else
                {
                    PageLoader.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Hand History-ShowLoder " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The list view and detail view are shown one at a time, and each image button is visible
        /// only while the other view is shown.
        /// </summary>
        void OnClickHandHistory(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
			try {
            LastHandDetails.IsVisible = false;
            HandHistoryListGrid.IsVisible = true;
            OnClickHandHistoryImage.IsVisible = false;
            OnClickReturnImage.IsVisible = true;
			} catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History OnClickHandHistory() {0} {1}", ex.Message, ex.StackTrace)); }
        }
        void OnClickReturn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
			try {
            LastHandDetails.IsVisible = true;
            OnClickHandHistoryImage.IsVisible = true;
            HandHistoryListGrid.IsVisible = false;
            OnClickReturnImage.IsVisible = false;
			} catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History OnClickReturn() {0} {1}", ex.Message, ex.StackTrace)); }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
			try {
            // The guard avoids popping an empty stack; PopAsync is not awaited, so the close
            // finishes after this handler returns.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
			} catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History OnBtnClosePopup() {0} {1}", ex.Message, ex.StackTrace)); }
        }
        private void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
			try {
            dynamic HandItem = e.Item;
            // The item is read dynamically, so HandNumber may be a string or a number;
            // Convert.ToInt32 accepts either.
            int determineHandNo = Convert.ToInt32(HandItem.HandNumber);
            OnHandTap(determineHandNo);
			} catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History HandHistoryListview_ItemTapped() {0} {1}", ex.Message, ex.StackTrace)); }
        }

        /// <summary>
        /// Both tapped list items and other callers use this; exceptions are logged here because an
        /// async void method cannot pass them to the caller.
        /// </summary>
        public async void OnHandTap(int CurrentHandNo)
        {
			try {
            ShowLoder(true);
            if (!IsTourney)
            { HandData = await GetHandData(CurrentHandNo); }
            else
            { HandData = await GetTourneyHandData(CurrentHandNo); }
            // The fetch methods log their own failures and return a new HandHistoryDetails instead
            // of throwing, so this checks the list, not the result.
            if (HandData.ObjGamestatus != null)
            {
                LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();
                if (HandData.ObjGamestatus.Count > 0)
                {
                    // The start date is the TransDate of the first row whose ActionValues is
                    // empty, taken as the row that opens the hand.
                    List<string> ObjData = (from x in HandData.ObjGamestatus where x.ActionValues == "" select x.TransDate).ToList();
                    vm.HHCurentHandNo = CurrentHandNo.ToString();
                    vm.HHCurentHandStartDate = (ObjData[0]).ToString();
                }
            }
            LastHandDetails.IsVisible = true;
            HandHistoryListGrid.IsVisible = false;
            OnClickHandHistoryImage.IsVisible = true;
            OnClickReturnImage.IsVisible = false;
            ShowLoder(false);
			} catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History OnHandTap() {0} {1}", ex.Message, ex.StackTrace)); }
        }

        private async Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter objfilter = new HandHistoryFilter()
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId)
                };

                ObjHandData = Newtonsoft.Json.JsonConvert.DeserializeObject<HandHistoryDetails>(
                    await WebServiceCall.GetDataFromAPI("GetHandDetailsData", objfilter));
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error HandHistory-GetHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }
        private async Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter objfilter = new HandHistoryFilter()
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId),
                    TournamentId = Convert.ToInt32(TourneyId)
                };

                ObjHandData = Newtonsoft.Json.JsonConvert.DeserializeObject<HandHistoryDetails>(
                    await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", objfilter));
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;
                // Raised last, so subscribers see IsPageOpen false and the list sources already
                // cleared.
                PopupClose?.Invoke();
            }
            catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History OnDisappearing() {0} {1}", ex.Message, ex.StackTrace)); }
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return false;
        }

        #region IDisposable Support

        // Use C# destructor syntax for finalization code.
        ~PlayerHandHistory()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing; the handle is released only on the
            // disposing path.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }

        #endregion IDisposable Support
    }
}
