using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Cashier;
using BraroDex.WebCall;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BraroDex.Views.Cashier
{
    public partial class CashierHomePage
    {
        private CashierViewModel vm = new CashierViewModel();
        private BankDetailList _BankDetailList = new BankDetailList();
        private WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        private CancelWithdrawRequest ObjCancelWithdrawRequest;
        private readonly double maxSizeInBytes = 1024 * 1024;
        public string BindEmailFromTab = "DASHBOARD";

        public CashierHomePage(string StrTab) : this()
        {
            try
            {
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
                vm.AvailableCredit = App.objMainUserViewModel.PlayerChip;
                lvwHistory.BindingContext = vm;
                lvwHistory.SetBinding(ListView.ItemsSourceProperty, nameof(CashierViewModel.TransactionHistoryList));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BindDashBoardData " + ex.Message);
            }
        }

        private async void GetPaymentgatewayNotes()
        {
            try
            {
                string StrResult = await WebServiceCall.GetDataFromAPI("GetPaymentGatewayNotes", new { SkinId = App.objMainUserViewModel.SkinID });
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
