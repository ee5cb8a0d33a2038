/*
 * Shows a list of banks supplied by the caller and marks the tapped one as selected by swapping
 * two opacity values on the items. Depending on a caller tag given at construction, it raises one
 * of three events with the selection and then pops the top popup. Errors are written to the trace
 * log instead of being thrown.
 */
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Cashier;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.ViewModels.Cashier.CashierViewModel;

namespace BraroDex.Views.Cashier
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BankListPopup : Rg.Plugins.Popup.Pages.PopupPage
	{
        /// <summary>
        /// This is a new view model instance, not the caller's, so bindings in the popup do not
        /// touch the caller's state.
        /// </summary>
        CashierViewModel vm = new CashierViewModel();
        IEnumerable<AllBanks> BankListData;
        String CallFromName;
        /// <summary>
        /// TempObj is dynamic, so the assignment to BankListData only succeeds if the runtime
        /// object converts to IEnumerable&lt;AllBanks&gt;. The same object is used both for display
        /// and for the selection logic.
        /// </summary>
        public BankListPopup (dynamic TempObj, string CallFrom)
		{
            BindingContext = vm;
            InitializeComponent ();
            BankListView.ItemsSource = TempObj;
            BankListData = TempObj;
            CallFromName = CallFrom;
        }

        private void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try{
                if (e.Item == null)
                    return;
                // A null item returns early and never reaches the selection logic.
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        public async void BankListItemTapped(object ObjTemp)
        {
            try
            {
                // First every item is reset to unselected (opacity 1 visible, opacity 2 hidden),
                // then the tapped item is flipped, so normally only it has ImageOpacity2 == 1. If
                // ObjTemp is not an AllBanks, the as-casts give null, and the exception is caught
                // and logged.
                foreach (AllBanks bank in BankListData)
                {
                    bank.ImageOpacity2 = 0;
                    bank.ImageOpacity1 = 1;
                }
                (ObjTemp as AllBanks).ImageOpacity1 = 0;
                (ObjTemp as AllBanks).ImageOpacity2 = 1;
                if (CallFromName == "CallFromAddBank")
                {
                    // ID and Name use the same filter, so their elements line up, usually one
                    // each.
                    var ID = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.BankID).ToList();
                    var Name = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();
                    if (ID.Count > 0)
                    {
                        // pass the data
                        BankMenuCommand?.Invoke(ID, Name);
                        // Popping only when the stack is non-empty avoids an error when nothing is
                        // open.
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
                else if (CallFromName == "CallFromBankDetails")
                {
                    var Name = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();
                    // This branch passes Index instead of BankID.
                    var CashierSettingBankID = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.Index).ToList();
                    if (Name.Count > 0)
                    {
                        // pass the data
                        SaveBankMenuCommand?.Invoke(Name, CashierSettingBankID);
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
                else if (CallFromName == "CallFromSelectDepositBank")
                {
                    // If the tapped item is not in BankListData, this gives null and no event is
                    // raised.
                    var BankDetails = BankListData.SingleOrDefault(x => x.ImageOpacity2 == 1);
                    if (BankDetails != null)
                    {
                        // pass the data
                        SelectDepositBankMenuCommand?.Invoke(BankDetails);
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
              
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        public event BankMenuCommandDelegate BankMenuCommand;
        public event SavedBankMenuCommandDelegate SaveBankMenuCommand;
        public event SelectDeposiBankCommandDelegate SelectDepositBankMenuCommand;

        //CMpopup Close
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // This call is not awaited, so failures in the pop are not caught here.
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returning false does not mark the back press as handled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
