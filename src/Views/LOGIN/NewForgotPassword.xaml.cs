/*
 * Runs the forgot-password page through a LoginViewModel. Before the page binds to the view model,
 * it hands it two callbacks. One switches the visible boxes to the reset-password form, and the
 * other toggles the loader together with the button that started the request. The on-screen back
 * button and the hardware back button both close the modal.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.LOGIN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewForgotPassword : ContentPage
    {
        private LoginViewModel vm = new LoginViewModel();

        public NewForgotPassword()
        {
            // The callbacks are set before binding and before the page is built, so the view model
            // can call them from its first command on.
            vm.OpenResetPasswordPage = OnOpenResetPassword;
            vm.ShowHideRegistrationLoader = OnShowHideLoader;
            BindingContext = vm;
            InitializeComponent();
        }

        private void OnSendVerificationCodeClick(object sender, EventArgs e)
        {
            try
            {
                vm.SendVerificationCodeToUser(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewForgotPassword-OnSendVerificationCodeClick " + ex.Message);
            }
        }

        private void OnOpenResetPassword()
        {
            try
            {
                // The view model may call this off the UI thread, so the box changes are posted to
                // the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MobileOTPBox.IsVisible = false;
                    VerificationCodeBox.IsVisible = false;
                    ResetPasswordBox.IsVisible = true;
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewForgotPassword-OnOpenResetPassword " + ex.Message);
            }
        }

        private void OnShowHideLoader(string StrFrom, bool IsShow)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ForgotPasswordLoader.IsVisible = IsShow;
                    ForgotPasswordLoader.IsRunning = IsShow;
                    // StrFrom chooses which button to lock. For example, ("SUBMITCLICK", true)
                    // shows the spinner and disables btnUpdatePassword, while any other tag only
                    // toggles the spinner.
                    if (StrFrom == "SUBMITCLICK")
                        btnUpdatePassword.IsEnabled = !IsShow;
                    else if (StrFrom == "SENDEMAILMOBILEOTP")
                        btnSendMobileOTP.IsEnabled = !IsShow;
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewForgotPassword-OnShowHideLoader " + ex.Message);
            }
        }

        private async void OnBackClick(object sender, EventArgs e)
        {
            try
            {
                // The page pops only when a modal page is on the stack.
                if (Navigation.ModalStack.Count > 0)
                    await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewForgotPassword-OnBackClick " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            OnBackClick(this, EventArgs.Empty);
            // Returning true consumes the hardware back press, so only the modal pop above takes
            // place.
            return true;
        }
    }
}
