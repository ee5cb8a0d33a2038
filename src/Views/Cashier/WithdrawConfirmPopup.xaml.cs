using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;


namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConfirmPopup : PopupPage
    {
        public bool IsPageOpen = false;
        public event PopupCloseDelegate PopupConfirm;
		public event PopupCloseDelegate PopupClose;
        
        WithdrawConditionsData ObjWithdrawData;
        public WithdrawConfirmPopup(WithdrawConditionsData ObjWithdraw)
        {
            InitializeComponent();
            ObjWithdrawData = ObjWithdraw;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The labels are filled again each time the page appears.
            ShowWithdrawDataList();
        }
		
		public void ShowWithdrawDataList()
        {
            try
            {
                lblWithdrawAmount.Text = "Withdraw Amount : " + ObjWithdrawData.WithdrawAmount;
                lblActualWithdrawAmount.Text = "Eligible Withdraw Amount: " + ObjWithdrawData.ActualWithdraw;
                lblWagerCharge.Text = "Wager Charge : " + ObjWithdrawData.WagerCharge;
                lblAccumWager.Text = "Accumulated Wager : " + ObjWithdrawData.AccumWagere;
                lblExpectedVIP.Text = "Expected VIP Point : " + ObjWithdrawData.ExpectedVIPPoint;
                lblAccumVIP.Text = "Accumulated VIP : " + ObjWithdrawData.AccumVIP;
                lblTDS.Text = "TDS Amount : " + ObjWithdrawData.TDSAmount;
                // Winnings are total withdrawal minus total deposit, e.g. 1500 - 1000 gives "500 =
                // 1500 - 1000". If a value will not convert, the catch logs it and the labels set
                // above keep their new text.
                var WinningsAmount = Convert.ToDouble(ObjWithdrawData.TotalWithdrawal) - Convert.ToDouble(ObjWithdrawData.TotalDeposit);
                lblFormulaValues.Text = $"{WinningsAmount} = {ObjWithdrawData.TotalWithdrawal} - {ObjWithdrawData.TotalDeposit} ";
            }
            catch (Exception ex)
			{ ModCommon.TraceLog("Error ShowWithdrawDataList : " + ex.Message); }
        }
		
        private async void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                //Close popup
                if (Convert.ToDouble(ObjWithdrawData.ActualWithdraw) > 0)
                {
                    // The popup is removed before PopupConfirm fires, so its handler runs once
                    // this page is off the stack.
                    await ClosePopup();
                    PopupConfirm?.Invoke();
                }
                else
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgWithdrawAmtGreter0"));
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnYes " + ex.Message); }
        }
        private async void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                //Close popup
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnNo " + ex.Message); }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                //Close popup
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnClosePopup " + ex.Message); }
        }
        public async Task ClosePopup()
        {
            try
            {
                // Removing only when the page is still on the stack makes repeated close calls
                // harmless.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error WithdrawConfirmPopup-ClosePopup " + ex.Message); }
        }
        /// <summary>
        /// Back raises PopupClose without calling ClosePopup; returning false leaves back handling
        /// to the default behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            PopupClose?.Invoke();
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPageOpen is cleared here, whichever way the popup was closed.
            IsPageOpen = false;
            Content = null;
        }
    }
}
