/*
 * Shows a popup listing the player's saved withdrawal banks and reports the tapped bank to whoever
 * opened it. The constructor copies each passed-in bank into the view model's list, and every row
 * starts unselected. A tap marks that row selected through its two opacity values. It then asks
 * the view model for saved account details for that bank. Finally it raises
 * WithdrawBankMenuCommand with the bank name, ID and any account fields found, then closes the
 * popup. Both events are raised with null-conditional calls, so handlers must be attached before a
 * tap or nothing is reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Services;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Cashier;
using System.Collections.ObjectModel;
using BraroDex.ResponseResources.Cashier;
using ResponseResource = BraroDex.ResponseResources.Cashier;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using static BraroDex.ResponseResources.Cashier.PlayerGateWayBanks;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListForWithdrawPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        CashierViewModel vm = new CashierViewModel();

        /// <summary>
        /// This is the same collection as vm.WithdrawSavedBankList, so opacity changes made through
        /// it reach the displayed rows.
        /// </summary>
        IEnumerable<CashierViewModel.AllBanks> BankListData;

        public event Models.Cashier.WithdrawBankMenuCommandDelegate WithdrawBankMenuCommand;

        public event Models.Cashier.DisableAcctNumFieldWithDrawDelegate DisableAcctNumFieldWithDraw;

        /// <summary>
        /// TempObj is enumerated dynamically, so each item must expose MyBankName and BankID or the
        /// binding fails at runtime.
        /// </summary>
        public BankListForWithdrawPopup(dynamic TempObj)
        {
            BindingContext = vm;
            InitializeComponent();

            ObservableCollection<CashierViewModel.AllBanks> TempArr = new ObservableCollection<CashierViewModel.AllBanks>();

            foreach (var item in TempObj)
            {
                CashierViewModel.AllBanks MyTempBank;

                MyTempBank = new CashierViewModel.AllBanks
                {

                    MyBankName = item.MyBankName,
                    BankID = item.BankID,
                    ImageOpacity1 = 1,
                    ImageOpacity2 = 0
                };

                TempArr.Add(MyTempBank);
            }

            vm.WithdrawSavedBankList = TempArr;
            BankListData = vm.WithdrawSavedBankList;

            BankListView.ItemsSource = vm.WithdrawSavedBankList;
        }

        void BankItemTapped(object sender, ItemTappedEventArgs e)
        {

            try
            {


                if (e.Item == null)
                    return;

                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }


        public async void BankListItemTapped(dynamic ObjTemp)
        {
            try
            {

                // Every row is reset first, so at most one row stays selected after the tap.
                foreach (var items in BankListData)
                {
                    items.ImageOpacity2 = 0;
                    items.ImageOpacity1 = 1;
                }


                // When ObjTemp is a row of this list, it is now the single entry with
                // ImageOpacity2 == 1.
                ObjTemp.ImageOpacity1 = 0;
                ObjTemp.ImageOpacity2 = 1;

                List<string> ArrBank = new List<string>();

                // Only the first selected row is used, which makes ArrBank [name, ID].
                foreach (var items in BankListData.Where(x => x.ImageOpacity2 == 1))
                {
                    ArrBank.Add(items.MyBankName);
                    ArrBank.Add(items.BankID);

                    break;
                }

                string JSONPlayerWithdrawDetail;

                // The lookup is by bank name. The reply is decoded to a string of pipe-separated
                // fields, so "A|B" appends A and B and gives ArrBank four entries.
                JSONPlayerWithdrawDetail = JsonConvert.DeserializeObject<string>(await vm.GetPlayerWithdrawAccountDetials(ArrBank[0]));

                if (!string.IsNullOrWhiteSpace(JSONPlayerWithdrawDetail))
                {
                    string[] arrDeposite = JSONPlayerWithdrawDetail.Split('|');
                    if (arrDeposite.Length > 1)
                    {
                        ArrBank.Add(arrDeposite[0]);
                        ArrBank.Add(arrDeposite[1]);

                        // This is raised only when at least two saved fields came back.
                        DisableAcctNumFieldWithDraw?.Invoke();
                    }

                }

                if (ArrBank.Count > 0)
                {
                    WithdrawBankMenuCommand?.Invoke(ArrBank);

                    // The stack is checked for a popup before the top one is popped.
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }

        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Returning false leaves the back press to the default handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
