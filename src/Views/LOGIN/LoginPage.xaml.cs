/*
 * Runs the login screen. It checks that both fields are filled in, then calls Login on the shared
 * user view model. On success, it saves the remember-me choice and the encrypted credentials,
 * replaces the main page with the page given at construction, and broadcasts
 * "LoadValuesAfterLogin". The register and forgot-password links push their modal page only when
 * that page is not already on top.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using BraroDex.Views.IPhone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.LOGIN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private readonly Page ObjNextPage;
        /// <summary>
        /// This flag is set while a login is awaited, so repeated taps cannot start overlapping
        /// logins.
        /// </summary>
        private bool IsLoginCalling;

        public LoginPage(Page nextPage)
        {
            ObjNextPage = nextPage;
            InitializeComponent();
            BindingContext = App.objMainUserViewModel;
            chkRememberMe.IsChecked = SettingsImplementationChanges.IsRememberMe;
        }

        private async void OnLoginClick(object sender, EventArgs e)
        {
            if (IsLoginCalling)
                return;
            try
            {
                IsLoginCalling = true;
                // The username is trimmed but the password is not, so spaces in a password are
                // kept.
                string userName = (txtUserName.Text ?? "").Trim();
                string password = txtPassword.Text ?? "";
                if (userName == "")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterUsername"));
                    return;
                }
                if (password == "")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("lblEnterPassword"));
                    return;
                }
                // A false result shows the invalid-login toast and leaves the page as it is.
                if (!await App.objMainUserViewModel.Login(userName, password))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidLogin"));
                    return;
                }

                SettingsImplementationChanges.IsRememberMe = chkRememberMe.IsChecked;
                // Username and password are joined with "|" before encryption. Unchecking
                // remember-me clears the stored value.
                SettingsImplementationChanges.App_Id = chkRememberMe.IsChecked ? new Encryption().Encrypt(userName + "|" + password) : string.Empty;

                // The main page is switched before the message is sent.
                Application.Current.MainPage = ObjNextPage;
                MessagingCenter.Send<App>((App)Application.Current, "LoadValuesAfterLogin");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Login-OnLoginClick " + ex.Message);
            }
            finally
            {
                // The flag is reset on every path, including the early returns for empty fields
                // and a failed login.
                IsLoginCalling = false;
            }
        }

        private void Register_Tapped(object sender, EventArgs e)
        {
            try
            {
                bool iOS = Device.RuntimePlatform == Device.iOS;
                // On iOS, if IPhoneRegister is already the top modal, nothing is pushed. On other
                // platforms, RegisterPage is checked instead. The push is not awaited.
                if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != (iOS ? typeof(IPhoneRegister) : typeof(RegisterPage)))
                {
                    Navigation.PushModalAsync(iOS ? new IPhoneRegister() : (Page)new RegisterPage());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Login-Register_Tapped " + ex.Message);
            }
        }

        private void ForgetPassword_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(NewForgotPassword))
                {
                    Navigation.PushModalAsync(new NewForgotPassword());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Login-ForgetPassword_Tapped " + ex.Message);
            }
        }
    }
}
