/*
 * Part of the cashier page that hides its tabs, copies a chosen bank's details into the shared
 * view model vm, asks the server for a play-money refill, and tidies up after the
 * email-verification and withdraw-confirmation popups close. The bank handlers take their data
 * either from their arguments or from _BankDetailList, which this file reads but never fills.
 * Every method wraps its body in a try/catch that only writes the error to ModCommon.TraceLog, so
 * a failure stops that handler partway but never reaches its caller.
 */
using BraroDex.Api.Classes;
using BraroDex.NativeControls;
using BraroDex.Services;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Cashier;
using BraroDex.Views.News;
using BraroDex.Views.Settings;
using BraroDex.Views.User;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using LanmeRen.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.ViewModels.Cashier.CashierViewModel;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Each panel is hidden through a one-millisecond animation whose callback sets IsVisible
        /// to false, while the box opacities are zeroed directly, so the boxes are cleared at once
        /// and the panels a moment later.
        /// </summary>
        private async Task HideAllTabs()
        {
            try
            {
                DepositMoney.Animate("HIDETAB1", new Animation(v => { DepositMoney.IsVisible = false; }, 0, 1), 1, 1, Easing.Linear);
                WithdrawMoney.Animate("HIDETAB2", new Animation(v => { WithdrawMoney.IsVisible = false; }, 0, 1), 1, 1, Easing.Linear);
                KYCDocument.Animate("HIDETAB3", new Animation(v => { KYCDocument.IsVisible = false; }, 0, 1), 1, 1, Easing.Linear);
                AddBank.Animate("HIDETAB4", new Animation(v => { AddBank.IsVisible = false; }, 0, 1), 1, 1, Easing.Linear);
                Redeem.Animate("HIDETAB4", new Animation(v => { Redeem.IsVisible = false; }, 0, 1), 1, 1, Easing.Linear);
                this.Profile.Animate("HIDETAB5", new Animation(v => { this.Profile.IsVisible = false; }, 0, 1), 1, 1, Easing.Linear);
                ChangeEmail.Animate("HIDETAB6", new Animation(v => { ChangeEmail.IsVisible = false; }, 0, 1), 1, 1, Easing.Linear);
                DepositBox.Opacity = 0;
                WithdrawBox.Opacity = 0;
                RedeemBox.Opacity = 0;
                KYCDocumentBox.Opacity = 0;
                AddBankBox.Opacity = 0;
                DashboardBox.Opacity = 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-HideAllTabs " + ex.Message.ToString());
            }
        }

        private async void LoadBankMenuSlide(dynamic objAllBanks)
        {
            try
            {
                // The dynamic argument is cast to AllBanks at runtime; an argument of another type
                // throws, the catch logs it, and SelectedBank keeps its old value.
                vm.SelectedBank = (AllBanks)objAllBanks;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadBankMenuSlide " + ex.Message.ToString());
            }
        }

        private async void LoadSaveBankMenuSlide(List<string> objCommandParameter, List<int> Index)
        {
            try
            {
                // First() throws on an empty list; since SelectedBankName is set before Index is
                // read, an empty Index leaves the new name in place with the rest unchanged.
                vm.SelectedBankName = objCommandParameter.First();
                vm.BankIndex = Index.First();
                // The first index selects the saved entry, so Index {2} copies every field below
                // from objdetails[2]; an index outside the list throws and stops the copy at this
                // line.
                vm.BankName = _BankDetailList.objdetails[vm.BankIndex].BankName;
                vm.AccountName = _BankDetailList.objdetails[vm.BankIndex].AccountName;
                vm.AccountNumber = _BankDetailList.objdetails[vm.BankIndex].AccountNo;
                vm.IFSCCode = _BankDetailList.objdetails[vm.BankIndex].IFSC_Code;
                vm.BranchName = _BankDetailList.objdetails[vm.BankIndex].Branch;
                vm.UserCity = _BankDetailList.objdetails[vm.BankIndex].City;
                vm.AccountType = _BankDetailList.objdetails[vm.BankIndex].AccountType;
                vm.ShowBankAddress = _BankDetailList.objdetails[vm.BankIndex].Address;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadSaveBankMenuSlide " + ex.Message.ToString());
            }
        }

        private async void LoadWithdrawBankMenuSlide(List<string> objBankDetails)
        {
            try
            {
                // The list is read by position: bank name, IFSC code, then account number and
                // account name when more than two entries are present.
                vm.SavedBankName = objBankDetails[0];
                vm.WithdrawIFSCCode = objBankDetails[1];
                if (objBankDetails.Count > 2)
                {
                    vm.BankAccountNumber = objBankDetails[2];
                    vm.BankAccountName = objBankDetails[3];
                }
                else
                {
                    // With only a name and code, the account fields are blanked rather than left
                    // holding a previously chosen bank's values.
                    vm.BankAccountNumber = string.Empty;
                    vm.BankAccountName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadWithdrawBankMenuSlide " + ex.Message.ToString());
            }
        }

        private async void RefillPlayMoney()
        {
            try
            {
                try
                {
                    // Both requests and the toast run on the UI thread; each request is a
                    // tab-separated, newline-terminated text line, with the refill carrying the
                    // user's email and skin ID, and the credit query following it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // SendAsync is not awaited, so the toast shows without waiting for either
                        // send to finish.
                        AppServices.DBSocketManager.SendAsync(string.Format("REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));
                        AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChipsNotAvalible"));
                    });
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnTapSelectBank " + ex.Message.ToString());
            }
        }

        private async Task EmailVerify_PopupClose()
        {
            try
            {
                // The tab switch happens only when the user's email is verified by the time the
                // popup closes; otherwise closing changes nothing.
                if (App.objMainUserViewModel.IsEmailVerified)
                {
                    SetTabs(BindEmailFromTab);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-PopupCloseCommand " + ex.Message.ToString());
            }
        }

        private async Task WithdrawConfirmation_PopupClose()
        {
            try
            {
                // Returns the withdraw form to its initial state, with the "Select Bank"
                // placeholder and a masked account number, and hides the message and loader.
                vm.WithdrawAmount = "";
                vm.Password = "";
                vm.SavedBankName = "Select Bank";
                vm.SavedAccountNumber = "***************";
                vm.WithdrawAcctNo = "";
                vm.WithdrawIFSCCode = "";
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message.ToString());
            }
        }
	}
}
