/*
 * Hosts a payment gateway page inside a hybrid web view and turns the pipe-delimited messages that
 * page sends back into either a server-side transaction update or an on-screen result table. The
 * constructor hands the payment details to the web view and registers MakePayment as its callback.
 * A "TransID" message posts the ids to the UpdateTransaction API. A "success" or "failure" message
 * hides the web view and fills the details grid. IsSuccess, written by MakePayment, decides
 * whether the close button raises PopupClose. The hardware back button instead opens a
 * confirmation popup whose close event pops this modal page.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using BraroDex.Models;
using Newtonsoft.Json;
using BraroDex.WebCall;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.UtilityClasses;
using TouchEffect.EventArgs;
using Rg.Plugins.Popup.Services;
using BraroDex.Views.ActionButton;

namespace BraroDex.Views.Cashier
{
    public partial class PaymentGatewayWebView : ContentPage
    {
        #region [  Properties  ]

        /// <summary>
        /// Kept so that further back presses are swallowed while this confirmation popup reports
        /// itself open.
        /// </summary>
        ClosePaymentGatewayPopup ObjClosePaymentPage;
        public event PopupCloseDelegate PopupClose;
        /// <summary>
        /// Set only by the main-thread success and failure branches, so it stays false until a
        /// success message arrives.
        /// </summary>
        bool IsSuccess;
        /// <summary>
        /// Flipped once per appearing cell and never reset, so striping continues from the previous
        /// parity when the list is refilled.
        /// </summary>
        bool IsRowEven = false;
        /// <summary>
        /// Reused for every result; each branch clears it before adding its five rows.
        /// </summary>
        private ObservableCollection<PaymentGateWayStatus> ObjPaymentStatus = new ObservableCollection<PaymentGateWayStatus>();

        #endregion

        public PaymentGatewayWebView(PayGatewayDetails vm)
        {
            try
            {
                this.BindingContext = vm;
                InitializeComponent();
                hybridWebView.objPayGatewayDetails = vm;
                // The web view calls back with one raw string per message, and this forwards it
                // unchanged to MakePayment.
                hybridWebView.RegisterAction(data => MakePayment(data));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("PaymentGatewayWebView : " + ex.Message);
            }
        }

        public async void MakePayment(string temp)
        {
            string[] ObjGatewayResponse = null;
            try
            {

                // Example: "TransID|T1|O1|H1" splits to [0]="TransID", [1]="T1" (TxnId), [2]="O1"
                // (OrderId), [3]="H1" (hash). Order id and transaction id sit in the reverse order
                // from the success layout.
                ObjGatewayResponse = temp.Split('|');
                OnSuccesCall objWebCall = new OnSuccesCall() { Message = ObjGatewayResponse[0] };
                // This comparison is case-sensitive after trimming, unlike the success and failure
                // checks, which lowercase first.
                if (objWebCall.Message.Trim().Equals("TransID"))
                {
                    UpdatePayUTxnid ObjUpdatePayUTxnid = new UpdatePayUTxnid();
                    ObjUpdatePayUTxnid.OrderId = ObjGatewayResponse[2];
                    ObjUpdatePayUTxnid.TxnId = ObjGatewayResponse[1];
                    ObjUpdatePayUTxnid.hash = ObjGatewayResponse[3];
                    // The call is awaited, so a thrown error reaches the outer catch and is only
                    // traced.
                    string jsonResponse = await WebServiceCall.GetDataFromAPI("UpdateTransaction", ObjUpdatePayUTxnid);
                    var ObjUpdateTransactionDetails = JsonConvert.DeserializeObject<PayGatewayDetails>(jsonResponse);
                }
                else if (objWebCall.Message.Trim().ToLower().Equals("success"))
                {
                    // Control and collection changes are marshalled onto the main thread because
                    // they change the UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            IsSuccess = true;
                            hybridWebView.IsVisible = false;
                            GrdPaymentDetails.IsVisible = true;
                            BoxTransMsg.BackgroundColor = Color.FromHex("#95B75D");
                            // Success layout: [0] status, [1] order id, [2] payment id, [3]
                            // amount, [5] message, and [4] is not read. A message with fewer than
                            // six fields throws here after the web view is already hidden, and the
                            // catch only traces it.
                            lblTransMsg.Text = ObjGatewayResponse[5];
                            ObjPaymentStatus.Clear();
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Order Id", Values = ObjGatewayResponse[1], });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Payment Id", Values = ObjGatewayResponse[2], });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Amount", Values =  ObjGatewayResponse[3]});
                            // The timestamp is the device's local time when the result is shown,
                            // not a value from the gateway.
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Date And Time", Values = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt") });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Status", Values = ObjGatewayResponse[0] });
                            List_PaymentDetails.ItemsSource = ObjPaymentStatus;
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("PaymentGatewayWebView MakePayment - OnSuccess : " + ex.Message);
                        }
                    });
                }
                else if (objWebCall.Message.Trim().ToLower().Equals("failure"))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // Mirrors the success branch except for the box color and IsSuccess,
                            // which is set back to false.
                            IsSuccess = false;
                            hybridWebView.IsVisible = false;
                            GrdPaymentDetails.IsVisible = true;
                            BoxTransMsg.BackgroundColor = Color.FromHex("#b64645");
                            lblTransMsg.Text = ObjGatewayResponse[5];
                            ObjPaymentStatus.Clear();
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName="Order Id",Values= ObjGatewayResponse[1],});
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Payment Id",Values= ObjGatewayResponse[2], });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Amount",Values= ObjGatewayResponse[3]});
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Date And Time", Values = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt") });
                            ObjPaymentStatus.Add(new PaymentGateWayStatus() { HeaderName = "Status", Values = ObjGatewayResponse[0] });
                            List_PaymentDetails.ItemsSource = ObjPaymentStatus;
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("PaymentGatewayWebView MakePayment - OnFailure : " + ex.Message);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("PaymentGatewayWebView MakePayment : " + ex.Message);
            }
        }

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            try
            {
                // The cast assumes the sender is a ViewCell; anything else throws and the empty
                // catch drops it.
                var ObjParent = (ViewCell)sender;
                if (ObjParent.View != null)
                {
                    if (IsRowEven)
                        ObjParent.View.BackgroundColor = Color.FromHex("#262632");
                    else
                        ObjParent.View.BackgroundColor = Color.FromHex("#292D33");
                }                
                // Toggled even when the cell has no view, so colors follow the order in which
                // cells appear (including on scroll) rather than the item index.
                IsRowEven = !IsRowEven;
            }
            catch (Exception)
            {                
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var objPaymentDetails = e.Item as PaymentGateWayStatus;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayWebView-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        #region [ Button Actions ]

        /// <summary>
        /// The close button always pops the modal page, but it notifies PopupClose listeners only
        /// after a successful payment.
        /// </summary>
        private async void OnBtnClosePage(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if(IsSuccess)
                {
                    PopupClose?.Invoke();
                }
                await this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("PaymentGatewayWebView OnBtnConfirmPopup : " + ex.Message);
            }
        }
        #endregion

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // While the confirmation popup is open, returning true consumes the back press
                // without opening a second popup.
                if (ObjClosePaymentPage != null && ObjClosePaymentPage.IsPageOpen)
                    return true;
                // The popup is pushed later on the main thread, and the method returns true at
                // once so the platform does not close the page itself.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        ObjClosePaymentPage = new ClosePaymentGatewayPopup();
                        ObjClosePaymentPage.PopupClose += PopupCloseCommand;
                        ObjClosePaymentPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjClosePaymentPage, true); //OnBackButton Event    
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error PaymentGatewayWebView-OnBackButtonPressed[INNER] " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayWebView-OnBackButtonPressed " + ex.Message.ToString());
            }
            return true;
        }

        /// <summary>
        /// Runs when the confirmation popup raises its close event. It pops this page without
        /// animation and does not raise PopupClose.
        /// </summary>
        private async System.Threading.Tasks.Task PopupCloseCommand()
        {
            try
            {
                await this.Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayWebView-PopupCloseCommand " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// One row of the result table: a header label and its value, bound by the list's item
        /// template.
        /// </summary>
        public class PaymentGateWayStatus : ChangePropertyClass
        {
            public string HeaderName { get; set; }
            public string Values { get; set; }
        }
    }
}
