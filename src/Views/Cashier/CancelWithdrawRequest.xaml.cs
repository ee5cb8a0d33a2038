/*
 * Shows a popup listing a player's pending withdrawal transactions and lets the user cancel one of
 * them. Tapping a row's image stores that row's item and opens a confirmation page. When the
 * confirmation page raises its close event, the stored item's ids are sent to the
 * "CancelPendingRequest" API. On success, subscribers of RefreshWithdrawTab are notified and this
 * popup removes itself from the popup stack. IsInProcess is true while the call runs.
 */
using Newtonsoft.Json;
using BraroDex.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.WebCall;
using BraroDex.UtilityClasses;
using System.Linq;
using BraroDex.Views.CommanPages;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelWithdrawRequest : PopupPage
    {
        PendingTransList ObjPendingTransList;
        public bool IsPageOpen;
        ConfirmationPage ObjConfirmationPage;
        /// <summary>
        /// Registered under the name "IsInProcess" and read and written only through the
        /// IsInProcess property below.
        /// </summary>
        public static readonly BindableProperty TableDefaultBackgroundProperty =
        BindableProperty.Create("IsInProcess", typeof(bool), typeof(CancelWithdrawRequest), false, BindingMode.OneWay, null);
        public bool IsInProcess
        {
            get { return (bool)GetValue(TableDefaultBackgroundProperty); }
            set { SetValue(TableDefaultBackgroundProperty, value); }
        }
        /// <summary>
        /// Raised after a successful cancel so a subscriber can reload its withdrawal data.
        /// </summary>
        public event RefreshWithdrawTabDelegate RefreshWithdrawTab;

        public CancelWithdrawRequest(PlayerPendingTransactions ObjPendingWithdrawTrans)
        {
            // The page is its own binding context, so bindings in its XAML resolve against members
            // such as IsInProcess.
            this.BindingContext = this;
            InitializeComponent();
            PendingTransList.ItemsSource = ObjPendingWithdrawTrans.ObjPendingTransactions;
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        private void OnCancelRequest(object sender, EventArgs e)
        {
            try
            {
                ObjPendingTransList = null;
                Image barcodeImage = (Image)sender;
                // The tapped image inherits its row's binding context, so this yields the
                // transaction shown in that row.
                ObjPendingTransList = (PendingTransList)barcodeImage.BindingContext;
                if (ObjPendingTransList != null)
                {
                    ShowConfirmationoPopup();
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnCancelRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public async void ShowConfirmationoPopup()
        {
            try
            {
                // Each call creates a new confirmation page with its own handler, so this guard
                // stops a second one from being pushed while the first still reports itself open.
                if (ObjConfirmationPage != null && ObjConfirmationPage.IsPageOpen)
                {
                    //// DO NOT PUSH POP UP
                }
                else
                {
                    ObjConfirmationPage = new ConfirmationPage();
                    ObjConfirmationPage.IsPageOpen = true;
                    ObjConfirmationPage.PopupClose += OnConfirmCancel;
                    await PopupNavigation.Instance.PushAsync(ObjConfirmationPage);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ShowConfirmationoPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Uses the ObjPendingTransList set by the last tap.
        /// </summary>
        public async Task OnConfirmCancel()
        {
            try
            {
                IsInProcess = true;
                CancelPendingRequestFilter ObjFilter = new CancelPendingRequestFilter()
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    RequestId = ObjPendingTransList.RequestId,
                    TransactionId = ObjPendingTransList.TransId,
                    NickName = App.objMainUserViewModel.UserEmail,
                    IPAddress = ModCommon.MyIPAddress
                };
                string strResultJson = await WebServiceCall.GetDataFromAPI("CancelPendingRequest", ObjFilter);
                object objResponse = JsonConvert.DeserializeObject(strResultJson);
                // Any JSON that deserializes to a non-null value counts as success. A "null" body
                // gives null and shows the generic error message.
                if (objResponse != null)
                {
                    CustomToast.ShortMessage((App.translateExtension.TranslateTextValue("TMsgWithdrawReqCancled")));
                    RefreshWithdrawTab?.Invoke();
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage((App.translateExtension.TranslateTextValue("TMsgSomethingWrong")));
                }
                // This reset runs on both outcomes, so the busy state never stays set after a
                // normal return.
                IsInProcess = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnConfirmCancel " + ex.Message.ToString() + ex.StackTrace);
                IsInProcess = false;
                CustomToast.ShortMessage((App.translateExtension.TranslateTextValue("TMsgSomethingWrong")));
            }
        }
        public void ClosePopup()
        {
            try
            {
                // The removal is only attempted when this page is actually on the popup stack.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ClosePopup " + ex.Message.ToString());
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the public open flag, so code that checks it treats this popup as closed.
            IsPageOpen = false;
        }
    }
}
