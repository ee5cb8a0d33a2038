/*
 * Asks the user to confirm closing the app and acts on the answer. Tapping Yes logs the user out,
 * unsubscribes messages and closes the socket through the app's shared view model. It then asks a
 * platform service resolved from DependencyService to close the application. Tapping No or the
 * close control pops the top popup off the Rg popup stack, and the popup drops its content when it
 * disappears.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using BraroDex.Views.ActionButton;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseApplicationPopup : PopupPage
    {
        public bool IsPageOpen = false;

        public CloseApplicationPopup()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this page.
            BindingContext = this;
            InitializeComponent();
        }
        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Blocks repeat taps on Yes while the awaited logout runs.
                DisableButton(true);
                // This inner try keeps a failed logout or socket close from stopping the app from
                // closing; the error is only logged.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("ERROR CloseApplicationPopup OnBtnYes MESSAGE : " + ex.Message + " ,STACK TRACE : " + ex.StackTrace);
                }

                var closeApplication = Xamarin.Forms.DependencyService.Get<BraroDex.Models.ICloseApplication>();
                // With no platform implementation registered, Get returns null, so the app stays
                // open and Yes is enabled again.
                if (closeApplication != null)
                {
                    closeApplication.closeApplication();
                }
                DisableButton(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + (ex.Message.ToString()));
            }
        }

        private void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        public void ClosePopup()
        {
            try
            {
                // Skips PopAsync when no popup is on the stack.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + (ex.Message.ToString()));
            }
        }
        public void DisableButton(bool IsDisable)
        {
            try
            {
                if (IsDisable)
                {
                    ImgYes.IsEnabled = false;
                }
                else
                {
                    ImgYes.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + (ex.Message.ToString()));
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Dropping Content releases the page's view tree once it is hidden.
            this.Content = null;
        }
    }
}
