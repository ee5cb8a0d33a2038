/*
 * Code-behind members of the cashier page, all working on one CashierViewModel that serves as the
 * page's binding context. The string constructor chains to the parameterless one, binds the view
 * model and opens the named tab through SetTabs. Handlers open popups for notes and KYC upload,
 * refill play chips, and send the player to a payment page after a deposit request. PayTM's
 * payment URL goes to OnOpenDepositPage; any other gateway gets a modal PaymentGatewayWebView
 * whose close event reaches OnPaymentSucccessfull. GetPaymentgatewayNotes fetches a note for the
 * skin and shows it as the withdraw message when it is not blank.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Cashier;
using BraroDex.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace BraroDex.Views.Cashier
{
    public partial class CashierHomePage
    {
        private CashierViewModel vm = new CashierViewModel();
        private BankDetailList _BankDetailList = new BankDetailList();
        private WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        private CancelWithdrawRequest ObjCancelWithdrawRequest;
        /// <summary>
        /// One mebibyte: 1024 × 1024 = 1,048,576 bytes.
        /// </summary>
        private readonly double maxSizeInBytes = 1024 * 1024;
        public string BindEmailFromTab = "DASHBOARD";

        public CashierHomePage(string StrTab) : this()
        {
            try
            {
                // The page binds to the same vm instance its handlers update, so their changes
                // reach the view.
                BindingContext = vm;
                SetTabs(StrTab);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-CashierHomePage " + ex.Message);
            }
        }

        private void BindDashBoardData()
        {
            try
            {
                // Copies the shared chip balance once, at call time; later changes to PlayerChip
                // are not followed.
                vm.AvailableCredit = App.objMainUserViewModel.PlayerChip;
                lvwHistory.BindingContext = vm;
                // Binding by property name makes the list follow TransactionHistoryList on vm
                // instead of holding a fixed copy of it.
                lvwHistory.SetBinding(ListView.ItemsSourceProperty, nameof(CashierViewModel.TransactionHistoryList));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BindDashBoardData " + ex.Message);
            }
        }

        /// <summary>A tab of the tab bar: its parameter names the tab SetTabs shows.</summary>
        private void OnTabClick(object sender, TouchCompletedEventArgs args)
        {
            SetTabs(Convert.ToString(args.Parameter));
        }

        /// <summary>The deposit or withdraw note: CallFromDepositeNote or CallFromWithdrawNote.</summary>
        private async void OnNoteClick(object sender, TouchCompletedEventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new CashierDepositNotePopup(Convert.ToString(args.Parameter)));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnNoteClick " + ex.Message);
            }
        }

        private async void OnUploadKYCClick(object sender, EventArgs args)
        {
            try
            {
                UploadKYCDocument ObjUploadKYCDocument = new UploadKYCDocument(vm.KYCStatus);
                // Subscribed before the push, so the popup's close is reported to OnCloseKYCPopup.
                ObjUploadKYCDocument.PopupClose += OnCloseKYCPopup;
                await PopupNavigation.Instance.PushAsync(ObjUploadKYCDocument);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnUploadKYCClick " + ex.Message);
            }
        }

        private void OnReloadChipsClick(object sender, EventArgs args)
        {
            RefillPlayMoney();
        }

        /// <summary>After a deposit request: the gateway's page for it (PayTM in the deposit web view).</summary>
        private async Task OpenPaymentGateway()
        {
            try
            {
                // Without gateway details there is no page to open, so the method returns quietly.
                if (vm.ObjPayGatewayDetails == null)
                    return;
                // An exact, case-sensitive match; any other value, null included, takes the modal
                // web view.
                if (vm.PaymentGatewayType == "PayTM")
                {
                    OnOpenDepositPage(vm.ObjPayGatewayDetails.PaymentURL);
                    return;
                }
                PaymentGatewayWebView ObjPaymentGatewayWebView = new PaymentGatewayWebView(vm.ObjPayGatewayDetails);
                // Wired before the page is pushed, so its close event reaches
                // OnPaymentSucccessfull.
                ObjPaymentGatewayWebView.PopupClose += OnPaymentSucccessfull;
                await Navigation.PushModalAsync(ObjPaymentGatewayWebView);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OpenPaymentGateway " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            App.objMainUserViewModel.isBackBtnVisible = false;
            // Clears the shared back-button flag before the default back handling runs.
            return base.OnBackButtonPressed();
        }

        private async void GetPaymentgatewayNotes()
        {
            try
            {
                string StrResult = await WebServiceCall.GetDataFromAPI("GetPaymentGatewayNotes", new { SkinId = App.objMainUserViewModel.SkinID });
                // Deserializing without a type and calling ToString turns a JSON string reply into
                // its plain text; a JSON null reply gives null. A blank or missing note leaves
                // WithdrawMsg and IsShowWithdrawMsg as they were.
                string StrNote = JsonConvert.DeserializeObject(StrResult)?.ToString();
                if (!string.IsNullOrWhiteSpace(StrNote))
                {
                    vm.WithdrawMsg = StrNote;
                    vm.IsShowWithdrawMsg = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetPaymentgatewayNotes " + ex.Message);
            }
        }
    }
}
