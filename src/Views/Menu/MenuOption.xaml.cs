/*
 * Menu panel code-behind that turns each menu tap into navigation: it pushes modal pages, shows
 * popups or web-report popups, posts a message through MessagingCenter, or sends socket commands.
 * Every handler queues its work on the UI thread with Device.BeginInvokeOnMainThread and then
 * raises OnMenuClicked(false) so the host can react to the finished tap. Modal pushes check the
 * top of Navigation.ModalStack first, so the same page type is not stacked twice.
 * App.objMainUserViewModel is the shared state that supplies user id, email and skin id and holds
 * the back-button flag.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.Views.Cashier;
using BraroDex.Views.CommanPages;
using BraroDex.Views.CommonControls;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.CocossharpGameTable.POPUPS;
using BraroDex.Views.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanmeRen.UtilityClasses;
using LanmeRen.ViewModels.CocossharpGameTable;

namespace BraroDex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOption : ContentView
    {
        /// <summary>
        /// Raised with false after each menu action. OnInviteClickClick is the exception: it raises
        /// it only when sharing is supported, so on other devices the tap does nothing.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;
        /// <summary>
        /// Only OnFinalReportClick uses this instance, to encrypt the session parameter of the
        /// final-report URL.
        /// </summary>
        Encryption ObjEncrypt = new Encryption();
        public MenuOption()
        {
            InitializeComponent();
        }
        private void OnDashboardClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Pushes only when the stack is empty or its top is not a CashierHomePage. For
                    // example, if a CashierHomePage opened for DEPOSIT is on top, tapping
                    // Dashboard opens nothing new and only raises the event.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        // Set only on the path that pushes a page, so tapping while the cashier
                        // page is already on top leaves the flag untouched.
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        // The push is not awaited, so OnMenuClicked fires right after the push
                        // starts, not after the page appears.
                        Navigation.PushModalAsync(new CashierHomePage("DASHBOARD"));
                    }
                    OnMenuClicked(false);
                    return;
                });
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error MenuOption OnDashboardClick" + error.Message.ToString());
            }
        }
        private void OnDepositeClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The outer try only covers queueing the delegate, which runs later on the UI
                    // thread. This inner try is what catches failures from the push or the event.
                    try
                    {
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                        OnMenuClicked(false);
                    }
                    catch (Exception error1)
                    {
                        ModCommon.TraceLog("Error OnDepositeClick_Tapped " + error1.Message.ToString());
                    }
                    return;
                });
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error OnDepositeClick_Tapped " + error.Message.ToString());
            }
        }
        /// <summary>
        /// Marked async but awaits nothing. The whole action sits behind CrossShare.IsSupported,
        /// yet what it opens is ProfilePage, not a share sheet.
        /// </summary>
        public async void OnInviteClickClick(object sender, EventArgs args)
        {
            try
            {
                if (Plugin.Share.CrossShare.IsSupported)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new ProfilePage());
                        }
                        OnMenuClicked(false);
                    });
                }
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error OnInviteClickClick " + error.Message.ToString());
            }
        }

        private void OnWithdrawClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Same top-of-stack guard as Dashboard, but this path leaves isBackBtnVisible
                    // unchanged.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        Navigation.PushModalAsync(new CashierHomePage("WITHDRAW"));
                    }
                    OnMenuClicked(false);
                    return;
                });
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error OnDepositeClick_Tapped " + error.Message.ToString());
            }
        }
        private void OnFeedBackClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // A new SendFeedback popup is built on each tap. The push below is not
                    // awaited, so the event fires while the popup is still animating in.
                    SendFeedback objPopupMenuPage = new SendFeedback();

                    PopupNavigation.Instance.PushAsync(objPopupMenuPage, true);
                    OnMenuClicked(false);
                }
                catch (Exception error)
                {
                    ModCommon.TraceLog("Error OnFeedBackClick_Tapped " + error.Message.ToString());
                }
                return;
            });

        }

        private void OnSettingsClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Awaited, so OnMenuClicked fires only after the popup push completes. A
                    // failed push skips the event and is logged instead.
                    await PopupNavigation.Instance.PushAsync(new Profile.SettingPopup(), true);
                    OnMenuClicked(false);
                }
                catch (Exception error)
                {
                    ModCommon.TraceLog("Error OnSettingsClick_Tapped " + error.Message.ToString());
                }
                return;
            });
        }
        private void OnKYCDocumentClick(object sender, EventArgs args)
        {
            // KYC goes through PerformAction, which opens the cashier page with the upper-cased
            // action name as its mode.
            PerformAction("KYCDocument");
        }
        private void OnMyAccountClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Not awaited inside the async lambda, so errors raised later by the push are
                    // not seen by this catch.
                    PopupNavigation.Instance.PushAsync(new ProfileWebView("MyAccount"), true);
                    OnMenuClicked(false);
                }
                catch (Exception error)
                {
                    ModCommon.TraceLog("Error OnMyAccountClick " + error.Message.ToString());
                }

            });
        }
        private void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {

                    #region LogoutConfirmation
                    // Only shows a confirmation popup in LOGOUT mode. Nothing here logs the user
                    // out; that depends on what the popup does.
                    await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
                    OnMenuClicked(false);
                    #endregion
                }
                catch (Exception error)
                {
                    ModCommon.TraceLog("Error OnLogoutClick " + error.Message.ToString());
                }
                return;
            });
        }
        void OnVisualizerClick(object sender, EventArgs args)
        {
            // Runs on the caller's thread with no UI-thread dispatch. Subscribers to
            // OPENVISUALIZERFILTER with sender type App receive the one-element array holding "0".
            Xamarin.Forms.MessagingCenter.Send<App, string[]>((App)Xamarin.Forms.Application.Current, "OPENVISUALIZERFILTER", new string[] { "0" });
            OnMenuClicked(false);
        }
        private void OnCobraSessionHistoryClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CobraHandHistory objPopupMenuPage = new CobraHandHistory();
                    objPopupMenuPage.PageHeader = "Session History";
                    // The user id goes into the query string as plain text, unlike the final
                    // report, which sends an encrypted value.
                    objPopupMenuPage.Url1 = new UrlWebViewSource() { Url = ModCommon.BaseURL + "myaccount/SessionHistoryReport.asp?sid=" + App.objMainUserViewModel.UserId.ToString() };
                    objPopupMenuPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(objPopupMenuPage, true);
                    OnMenuClicked(false);
                }
                catch (Exception error)
                {
                    ModCommon.TraceLog("Error OnSettingsClick_Tapped " + error.Message.ToString());
                }
                return;
            });
        }
        /// <summary>
        /// Builds a string of the given length (default 11) from the 62 letters and digits. It uses
        /// a cryptographic generator and draws one random byte per character.
        /// </summary>
        public static string GenerateRandomString(int length = 11)
        {
            try
            {
                using (var random = System.Security.Cryptography.RandomNumberGenerator.Create())
                {
                    char[] array = new char[length];
                    byte[] bytes = new byte[array.Length];
                    // One byte per output character. A length of 0 gives empty arrays and returns
                    // an empty string.
                    random.GetBytes(bytes);
                    for (int i = 0; i < array.Length; i++)
                    {
                        // Each byte is reduced modulo 62 to index the alphabet. For example, byte
                        // 200 gives 200 % 62 = 14, which selects 'O'.
                        array[i] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789"[bytes[i] % "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".Length];
                    }
                    return new string(array);
                }
            }
            catch (Exception er)
            {
            }
            // Reached only when the generator throws. A fixed literal is then returned instead of
            // a random value.
            return "kj4hjkfdsl5";
        }
        private void OnFinalReportClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CobraHandHistory objPopupMenuPage = new CobraHandHistory();
                    objPopupMenuPage.PageHeader = "Final Report";
                    // The plain payload is email, then "|0|", then 11 random characters, so the
                    // text passed to Encrypt differs on every tap even for the same user.
                    string EncryptedString = ObjEncrypt.Encrypt(App.objMainUserViewModel.UserEmail + "|" + "0" + "|" + GenerateRandomString());
                    // The encrypted output is appended to the URL as it stands, with no URL
                    // encoding.
                    objPopupMenuPage.Url1 = new UrlWebViewSource() { Url = ModCommon.BaseURL + "myaccount/cobrafinalreport.asp?sid=" + EncryptedString };
                    objPopupMenuPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(objPopupMenuPage, true);
                    OnMenuClicked(false);
                }
                catch (Exception error)
                {
                    ModCommon.TraceLog("Error OnSettingsClick_Tapped " + error.Message.ToString());
                }
                return;
            });
        }
        private void OnCobraHistoryClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CobraHandHistory objPopupMenuPage = new CobraHandHistory();
                    // Unlike the session and final-report handlers, this one sets no PageHeader,
                    // so the popup keeps whatever default header it has.
                    objPopupMenuPage.Url1 = new UrlWebViewSource() { Url = ModCommon.BaseURL + "myaccount/DateWiseGameHistory.asp?sid=" + App.objMainUserViewModel.UserId.ToString() };
                    objPopupMenuPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(objPopupMenuPage, true);
                    OnMenuClicked(false);
                }
                catch (Exception error)
                {
                    ModCommon.TraceLog("Error OnSettingsClick_Tapped " + error.Message.ToString());
                }
                return;
            });
        }
        private void OnReloadChipsClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Sends a tab-separated, newline-terminated REFILLPLAYMONEY command carrying
                    // email and skin id, then a CREDITINFO request. Both go through string.Format
                    // with no arguments.
                    AppServices.DBSocketManager.SendAsync(string.Format("REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));
                    AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                    // Both sends are fire-and-forget, so the event is raised without waiting for
                    // the server to answer either command.
                    OnMenuClicked(false);
                    return;
                });
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + error.Message.ToString());
            }
        }

        public void PerformAction(string ActionName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Only "KYCDocument" navigates, opening CashierHomePage in mode "KYCDOCUMENT".
                    // Any other action name just raises the event.
                    if (ActionName == "KYCDocument")
                    {
                        // Same guard as the cashier handlers: if a CashierHomePage is already on
                        // top, for any mode, nothing is pushed.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                            Navigation.PushModalAsync(new CashierHomePage(ActionName.ToUpper()));
                    }

                    OnMenuClicked(false);
                }
                catch (Exception error)
                {
                    // The action name is put into the log line so that failures from different
                    // callers can be told apart.
                    ModCommon.TraceLog("Error PerformAction Action= " + ActionName + error.Message.ToString());
                }
                return;
            });
        }
    }
}
