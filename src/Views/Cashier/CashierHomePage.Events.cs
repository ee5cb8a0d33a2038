/*
 * Drives the cashier screen's tabs and buttons by turning taps into view-model calls and popups.
 * SetTabs is the hub: each tab name hides every panel, resets the tab's fields, loads its data
 * through vm, then fades in its panel and sets a translated title. A single quick-action handler
 * sends string command parameters to preset deposit amounts, bank saving, deposits, VIP
 * redemption, KYC upload and withdrawals. Withdrawal confirmation and pending-request popups call
 * back into the page so the withdraw tab reloads after they act. The field vm is shared by every
 * handler, and IsEnablePage is held false while a tab switch is in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Models;
using TouchEffect.EventArgs;
using BraroDex.CustomResource;
using System.IO;
using BraroDex.Views.Menu;
using System.Collections.ObjectModel;
using BraroDex.Interfaces;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;

namespace BraroDex.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        #region" UTILITIES "
        /// <summary>
        /// Every branch follows the same order: it sets vm.IsEnablePage false, awaits HideAllTabs,
        /// prepares and loads data, makes the panel visible, then sets IsEnablePage true again. The
        /// method is async void, so callers cannot await it and resume as soon as the first await
        /// is reached. A name that matches no branch only clears the withdraw message.
        /// </summary>
        public async void SetTabs(string Header)
        {
            try
            {
                // Any message left from the previous tab is cleared before the switch.
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                if (Header == "DEPOSIT")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    vm.DepositAmount = "";
                    vm.DepositPromocode = "";
                    // Animate runs from 0 to 1, but the callback ignores the value and only sets
                    // IsVisible, so the panel becomes visible on the first tick.
                    DepositMoney.Animate("SHOWTAB1", s => DepositMoney.IsVisible = true, 0, 1);
                    vm.TabTitle = App.translateExtension.TranslateTextValue("lblDeposit");
                    DepositBox.Opacity = 1;
                    vm.IsEnablePage = true;
                }
                else if (Header == "WITHDRAW")
                {
                    vm.IsEnabledWithdrawtextbox = true;
                    vm.IsAllowWithdraw = false;
                    vm.IsEnablePage = false;
                    vm.IsAllowWithdraw = true;
                    await HideAllTabs();
                    WithdrawBox.Opacity = 1;
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";
                    vm.TabTitle = App.translateExtension.TranslateTextValue("lblWithdraw");
                    // The available amount is taken from the player's chip count at the moment the
                    // tab opens.
                    vm.AvailableCredit = App.objMainUserViewModel.PlayerChip;
                    // Pending requests are loaded before the panel is shown, so the panel appears
                    // with the pending state already filled in.
                    await vm.GetPendingWithdrawRequests();
                    WithdrawMoney.Animate("SHOWTAB2", s => WithdrawMoney.IsVisible = true, 0, 1);
                    vm.IsEnablePage = true;
                }
                else if (Header == "REDEEM")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    RedeemBox.Opacity = 1;
                    vm.TabTitle = App.translateExtension.TranslateTextValue("lblRedeem");
                    // The redeem structure is awaited before the panel appears, so the panel is
                    // first shown with loaded data.
                    await vm.GetRedeemPointsStructure();
                    Redeem.Animate("SHOWTAB3", s => Redeem.IsVisible = true, 0, 1);
                    vm.IsEnablePage = true;
                }
                else if (Header == "KYCDOCUMENT")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    KYCDocumentBox.Opacity = 1;
                    await vm.GetKYCStatus();
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";
                    vm.TabTitle = App.translateExtension.TranslateTextValue("lblKYCDocument");
                    KYCDocument.Animate("SHOWTAB3", s => KYCDocument.IsVisible = true, 0, 1);
                    vm.IsEnablePage = true;
                }
                else if (Header == "ADDBANK")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    AddBankBox.Opacity = 1;
                    vm.TabTitle = App.translateExtension.TranslateTextValue("lblAddBank");
                    AddBank.Animate("SHOWTAB4", s => AddBank.IsVisible = true, 0, 1);
                    // The panel is shown before the bank list arrives, and the dropdown's source
                    // and binding context are set only after GetAllBanksList completes.
                    await vm.GetAllBanksList();
                    DroupDownBanks.ItemDataSource = vm.AllBanksList;
                    DroupDownBanks.BindingContext = vm.AllBanksList;
                    vm.IsEnablePage = true;
                }
                else if (Header == "DASHBOARD")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    DashboardBox.Opacity = 1;
                    vm.TabTitle = App.translateExtension.TranslateTextValue("lblDashboard");
                    Profile.Animate("SHOWTAB5", s => Profile.IsVisible = true, 0, 1);
                    // These two calls are not awaited here, so the dashboard is visible and the
                    // page is enabled while they fill it.
                    BindDashBoardData();
                    vm.ShowTransactionHistory();
                    vm.IsEnablePage = true;
                }
                else if (Header == "EMAIL")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    // This title is fixed text, not a translation key like the other tabs use.
                    vm.TabTitle = "CHANGE EMAIL";
                    // The current address comes from the signed-in user's model so the form can
                    // show it next to the new one.
                    vm.OldEmailId = App.objMainUserViewModel.UserEmailID;
                    ChangeEmail.Animate("SHOWTAB6", s => ChangeEmail.IsVisible = true, 0, 1);
                    vm.IsEnablePage = true;
                }
            }
            catch (Exception exp)
            { UtilityClasses.ModCommon.TraceLog("Error Cashier-SetTabs " + exp.Message.ToString()); }
        }

        #region" BANK DROPDOWN "
        /// <summary>
        /// Toggles the bank dropdown: a visible list is hidden, and a hidden one is shown.
        /// </summary>
        public void OnAllbanksClick(object sender, EventArgs args)
        {
            if (DroupDownBanks.IsVisible == true)
            {
                DroupDownBanks.IsVisible = false;
            }
            else
            {
                DroupDownBanks.IsVisible = true;
            }
        }
        /// <summary>
        /// Copies the tapped bank's display text and id into vm and closes the list.
        /// </summary>
        void OnDropDownAllbanksItemClick(object sender, EventArgs args)
        {
            try
            {
                // The cast throws if the handler receives a different EventArgs type; the catch
                // then only hides the list.
                ItemTappedEventArgs e = (ItemTappedEventArgs)args;

                if (e.Item == null)
                {
                    return;
                }
                // Because the item is read as dynamic, DisplayString and Value are resolved at run
                // time, and an item without them throws into the catch below.
                dynamic objAllBanks = e.Item;

                vm.AddBankSelBankName = objAllBanks.DisplayString;
                vm.AddBankSelBankID = objAllBanks.Value;
                DroupDownBanks.IsVisible = false;
            }
            catch (Exception exp)
            {
                DroupDownBanks.IsVisible = false;
            }
        }
        #endregion


        /// <summary>
        /// Opens the deposit web view as a popup without awaiting it, then re-enables deposits
        /// after a delay.
        /// </summary>
        private void OnOpenDepositPage(string Webwrl)
        {
            try
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Views.CommanPages.DepositWebView("DepositMoney", Webwrl));
                // Returning false makes the timer fire once, so deposits are allowed again three
                // minutes after the popup opens.
                Device.StartTimer(TimeSpan.FromMinutes(3), () =>
                {
                    vm.IsAllowDeposit = true;
                    return false;
                });
            }
            catch (Exception exp)
            {
                // If the popup cannot be pushed, deposits are re-enabled at once rather than after
                // the delay.
                vm.IsAllowDeposit = true;
            }
        }
        private async Task PopupCloseCommand()
        {
        }

        /// <summary>
        /// SetTabs is not awaited here, so this task completes while the KYC tab is still
        /// reloading.
        /// </summary>
        async Task OnCloseKYCPopup()
        {
            SetTabs("KYCDOCUMENT");
        }

        /// <summary>
        /// Returns to the dashboard and requests a reference id; neither call is awaited, so both
        /// run while the dashboard loads.
        /// </summary>
        async Task OnPaymentSucccessfull()
        {
            SetTabs("DASHBOARD");
            vm.GetRefrenceId();
        }
        #endregion

        #region"EVENTS"

        public void OnPaymentGatewayTap1(object sender, EventArgs args)
        {
            SetPaymentTab("PayUMoney");
        }
        public void OnPaymentGatewayTap2(object sender, EventArgs args)
        {
            SetPaymentTab("PayTM");
        }
        /*********Set Payment Gateway ***********/
        private void SetPaymentTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "PayTM")
                {
                    vm.PaymentGatewayType = "PayTM";
                }
                else if (StrBtnName == "PayUMoney")
                {
                    vm.PaymentGatewayType = "PayUMoney";
                }
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier-SetPaymentTab " + exp.Message.ToString());
            }
        }
        #endregion
        
        /// <summary>
        /// GetRandomFileName returns eight characters, a dot and three more, so removing the dot
        /// leaves an 11-character string of lowercase letters and digits.
        /// </summary>
        public static string GetRandomString()
        {
            return System.IO.Path.GetRandomFileName().Replace(".", "");
        }

        /// <summary>
        /// Opens the cancel-withdrawal popup, but only when vm reports a pending request.
        /// </summary>
        async void OnBtnPendingRequest(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (vm.IsPendingReqTransExists == true)
                {
                    
                        // Repeated taps are ignored while the previous popup instance still
                        // reports IsPageOpen, so only one such popup is pushed at a time.
                        if (ObjCancelWithdrawRequest != null && ObjCancelWithdrawRequest.IsPageOpen == true)
                            return;
                        ObjCancelWithdrawRequest = new CancelWithdrawRequest(vm.ObjPendingWithdrawTrans);
                        ObjCancelWithdrawRequest.IsPageOpen = true;
                        // When the popup raises RefreshWithdrawTab, the withdraw tab is rebuilt so
                        // the pending state is current again.
                        ObjCancelWithdrawRequest.RefreshWithdrawTab += OnRefreshWithdrawTab;
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjCancelWithdrawRequest);
                    
                }
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error CashierHomePage OnBtnPendingRequest " + exp.Message.ToString()+exp.StackTrace);
            }
        }

        public void OnRefreshWithdrawTab()
        {
            // SetTabs is async void, so GetPaymentgatewayNotes starts once SetTabs hits its first
            // await, not after the withdraw tab has finished loading.
            SetTabs("WITHDRAW");
            GetPaymentgatewayNotes();
        }

        /// <summary>
        /// Pushes a confirmation popup built from the conditions that GetCashOutAmount returned,
        /// guarded by IsPageOpen like the pending-request popup.
        /// </summary>
        async void OnShowWithdrawConfirmPopup(WithdrawConditionsData ConfirmData)
        {
            try
            {
                if (ObjWithdrawConfirmPopup != null && ObjWithdrawConfirmPopup.IsPageOpen == true)
                    return;
                ObjWithdrawConfirmPopup = new WithdrawConfirmPopup(ConfirmData);
                ObjWithdrawConfirmPopup.IsPageOpen = true;
                // Confirming sends the withdrawal and reloads the tab; closing is handled by
                // WithdrawConfirmation_PopupClose.
                ObjWithdrawConfirmPopup.PopupConfirm += WithdrawConfirmation_PopupConfirm;
                ObjWithdrawConfirmPopup.PopupClose += WithdrawConfirmation_PopupClose;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjWithdrawConfirmPopup);
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier-OnShowWithdrawConfirmPopup " + exp.Message.ToString());
            }
        }

        /// <summary>
        /// The request is awaited first, so the withdraw tab reloads only after the send has
        /// finished.
        /// </summary>
        private async Task WithdrawConfirmation_PopupConfirm()
        {
            await vm.SendWithdrawRequest();
            OnRefreshWithdrawTab();
        }


        #region"ADD BANK"

        /// <summary>
        /// Saved banks are fetched each time, so the popup always gets the list as it stands now.
        /// </summary>
        public async void ForWithdrawBank(object sender, EventArgs args)
        {
            try
            {
                await vm.GetSavedBanksList();
                BankListForWithdrawPopup ObjBankListForWithdrawPopup = new BankListForWithdrawPopup(vm.WithdrawSavedBankList);
                ObjBankListForWithdrawPopup.WithdrawBankMenuCommand += LoadWithdrawBankMenuSlide;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjBankListForWithdrawPopup);
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier-ForWithdrawBank " + exp.Message.ToString());
            }
        }



        public async void OnTapSelectBank(object sender, EventArgs args)
        {
            try
            {
                await vm.GetSavedBanksList();
                // The detail list is handed to _BankDetailList.objdetails before the popup opens,
                // so it is in place when the popup is shown.
                _BankDetailList.objdetails = vm.SavedBankDetailList;
                BankListPopup ObjBankListPopup = new BankListPopup(vm.WithdrawSavedBankList, "CallFromBankDetails");
                ObjBankListPopup.SaveBankMenuCommand += LoadSaveBankMenuSlide;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjBankListPopup);
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier-OnTapSelectBank " + exp.Message.ToString());
            }
        }

         /// <summary>
         /// Lets the user crop an image and stores it as the bank document in vm as a preview
         /// source, a file name and raw bytes.
         /// </summary>
         public void OnUploadBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                new NativeControls.ImageCropper
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) =>
                    {
                        // The crop callback may not run on the UI thread, so the bound vm
                        // properties are set through BeginInvokeOnMainThread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                if (Device.RuntimePlatform == "Android")
                                {
                                    // On Android the file is accepted only if GetFileSize passes;
                                    // when it fails, vm keeps its earlier image and GetFileSize
                                    // has already shown the error.
                                    double numLength = File.ReadAllBytes(imageFile).Length;
                                    if (GetFileSize(numLength))
                                    {
                                        vm.BankDocImg = ImageSource.FromFile(imageFile);
                                        string[] ArrImageFile = imageFile.Split('/');
                                        // The stored name is the last path segment, for example
                                        // "/data/cache/img.jpg" gives "img.jpg".
                                        vm.BankDocPathName = ArrImageFile[ArrImageFile.Length - 1];
                                        vm.BankDocImageArray = File.ReadAllBytes(imageFile);
                                    }
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
                                    // On iOS no size check is made and the document always gets
                                    // the fixed name "BankDoc1"; on any other platform the cropped
                                    // image is ignored.
                                    vm.BankDocImg = ImageSource.FromFile(imageFile);
                                    vm.BankDocPathName = "BankDoc1";
                                    vm.BankDocImageArray = File.ReadAllBytes(imageFile);
                                }
                            }
                            catch (Exception exp)
                            {
                                UtilityClasses.ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick[INNER] " + exp.Message.ToString());
                            }
                        });
                    }

                }.Show(this);
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick " + exp.Message.ToString());
            }
        }
        public void OnDeleteBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                // The string converts implicitly to a file ImageSource, so the placeholder image
                // is shown again.
                vm.BankDocImg = "AddFiles.png";
                if (vm.BankDocImageArray != null)
                {
                    // Array.Clear zeroes the bytes but keeps the same array and its length, so
                    // BankDocImageArray is not null after a delete.
                    Array.Clear(vm.BankDocImageArray, 0, vm.BankDocImageArray.Length);
                }
                vm.BankDocPathName = "";
            }
            catch (Exception exp)
            {
                
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Cashier - OnDeleteBankDocImageClick " + exp.Message.ToString());
            }
        }
        

        async void OnActionPendingReq()
        {
           
        }
        /// <summary>
        /// Returns false, sets the withdraw message and shows a toast when the file is too large;
        /// otherwise it returns true, and also returns true if the check throws.
        /// </summary>
        public bool GetFileSize(double legnth)
        {
            bool IsFilevalid = true;
            try
            {
                
                // A file fails only when it is at least maxSizeInBytes and the ratio, formatted to
                // two decimals, exceeds 2.00: a ratio of 2.5 gives "2.5" and fails, while exactly
                // 2 gives "2" and passes.
                if ((legnth >= maxSizeInBytes) && (Convert.ToDouble(string.Format("{0:##.##}", (legnth / maxSizeInBytes)))) > 2.00)
                {
                    IsFilevalid = false;
                    vm.WithdrawMsg = App.translateExtension.TranslateTextValue("TMsgDocSizeGreterMsg");
                    vm.IsShowWithdrawMsg = true;
                    UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgDocSizeGreterMsg"));
                }
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier-GetFileSize " + exp.Message.ToString());
            }
            return IsFilevalid;
        }
        /// <summary>
        /// Reads the touch parameter as a command string and runs the matching action; a parameter
        /// that matches no branch does nothing.
        /// </summary>
        async void OnQuickActionClick(object sender, EventArgs args)
        {
            try
            {
                // If args is not a TouchCompletedEventArgs, the as-cast yields null and the next
                // line throws into the outer catch.
                var CmdParameter = (args as TouchCompletedEventArgs).Parameter;
                // The five preset branches each copy the tapped amount into DepositAmount, for
                // example "25000" sets DepositAmount to "25000".
                if (Convert.ToString(CmdParameter) == "5000")
                {
                    vm.DepositAmount = Convert.ToString(CmdParameter);
                }
                else if (Convert.ToString(CmdParameter) == "10000")
                {
                    vm.DepositAmount = Convert.ToString(CmdParameter);
                }
                else if (Convert.ToString(CmdParameter) == "25000")
                {
                    vm.DepositAmount = Convert.ToString(CmdParameter);
                }
                else if (Convert.ToString(CmdParameter) == "50000")
                {
                    vm.DepositAmount = Convert.ToString(CmdParameter);
                }
                else if (Convert.ToString(CmdParameter) == "100000")
                {
                    vm.DepositAmount = Convert.ToString(CmdParameter);
                }
                else if (Convert.ToString(CmdParameter) == "SetTabADDBANK")
                {
                    SetTabs("ADDBANK");
                }
                else if (Convert.ToString(CmdParameter) == "SAVEBANK")
                {
                    vm.WithdrawMsg = "";
                    vm.IsShowWithdrawMsg = false;
                    // The bank is saved first, then the saved list is reloaded so it includes the
                    // new entry.
                    await vm.GetBankDetailsSave();
                    await vm.GetSavedBanksList();
                }
                else if (Convert.ToString(CmdParameter) == "GETDEPOSIT")
                {
                    vm.WithdrawMsg = "";
                    vm.IsShowWithdrawMsg = false;
                    // The deposit amount is sent before the gateway opens, and OpenPaymentGateway
                    // waits for that call to finish.
                    await vm.GetDepositAmount();
                    await OpenPaymentGateway();
                }
                else if (Convert.ToString(CmdParameter) == "REDEEMVIPPOINTS")
                {
                    // The button and the app-wide redeem flag are disabled for the length of the
                    // request, so a second tap cannot start another redemption.
                    btnRedeemVipPoints.IsEnabled = false;
                    App.objMainUserViewModel.IsAllowRedeemvipChips = false;
                    vm.WithdrawMsg = "";
                    vm.IsShowWithdrawMsg = false;
                    await vm.RedeemVIPPoints();
                    // After a redemption returns, the user's VIP chip count is set to zero
                    // locally.
                    App.objMainUserViewModel.VIPChips = 0;
                    btnRedeemVipPoints.IsEnabled = true;
                }
                else if (Convert.ToString(CmdParameter) == "SAVEKYCDOCUMENT")
                {
                    try
                    {
                        vm.WithdrawMsg = "";
                        vm.IsShowWithdrawMsg = false;
                        // KYC upload errors are logged by this inner catch, so they never reach
                        // the outer handler.
                        await vm.SaveKycDocument();
                    }
                    catch (Exception exp)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error Cashier-SAVEKYCDOCUMENT " + exp.Message.ToString());
                    }
                }
                else if (Convert.ToString(CmdParameter) == "OnBtnWITHDRAW")
                {
                    try
                    {
                        vm.WithdrawMsg = "";
                        vm.IsShowWithdrawMsg = false;
                        // GetCashOutAmount fills ObjWithdrawConditions; when it stays null, no
                        // confirmation popup is opened.
                        await vm.GetCashOutAmount();
                        if (vm.ObjWithdrawConditions != null)
                            OnShowWithdrawConfirmPopup(vm.ObjWithdrawConditions);
                    }
                    catch (Exception exp)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error Cashier-ONBTNWITHDRAWClick " + exp.Message.ToString());
                    }
                }
            }
            catch (Exception exp)
            {
                UtilityClasses.ModCommon.TraceLog("Error Cashier-OnQuickActionClick " + exp.Message.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Passes the email change on to vm; the new address is read from vm's bound fields.
        /// </summary>
        async void OnChangeEmailId(object sender, EventArgs e)
        {
            await vm.ChangeEmailAddress();
        }
        /// <summary>
        /// Adds nothing to the base page's disappearing behavior.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
