/*
 * A modal popup tells the user their session has ended, with a message chosen by the case string
 * and the app language. Confirming sends a logout, unsubscribes messages, then closes the
 * application on the main thread. The back button cannot dismiss it.
 */
using System;
using BraroDex.LanguageHelpers;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopup : PopupPage
    {
        public LogoutPopup(string FromCase)
        {
            // The binding context is set to the page itself before InitializeComponent, so XAML
            // bindings resolve against this page.
            BindingContext = this;
            InitializeComponent();

            try
            {
                // Any case other than "LOGOUT" or "KICKED" keeps the label's XAML text. Only Lang
                // "es" selects Spanish; any other value gives English.
                switch (FromCase)
                {
                    case "LOGOUT":
                        lblLogoutBodyMsg.Text = SettingsImplementationChanges.Lang == "es" ? "Conectado desde otro lugar" : "Logged in elsewhere";
                        break;
                    case "KICKED":
                        // This prefixes the user's email, giving, for example, the email followed
                        // by ", You are kicked by our administrator."
                        lblLogoutBodyMsg.Text = App.objMainUserViewModel.UserEmail +
                            (SettingsImplementationChanges.Lang == "es" ? ", Ha sido expulsado por nuestro administrador." : ", You are kicked by our administrator.");
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR LogoutPopup switch CMD={FromCase}  MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }

        private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Disabling the button before the await stops a second tap from sending another logout
            // while the first is in progress.
            DisableButton(true);

            try
            {
                await App.objMainUserViewModel.SendLogout();
                ModCommon.UnsubscribeMessage();
                Device.BeginInvokeOnMainThread(() =>
                {
                    // If no ICloseApplication service is registered, nothing closes and
                    // IsDirectLogin is left unchanged.
                    ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                    if (closer != null)
                    {
                        App.objMainUserViewModel.IsDirectLogin = false;
                        closer.closeApplication();
                    }
                });
                // This runs once the close is queued, not after it completes. If an exception is
                // thrown, the catch only logs, so the button stays disabled.
                DisableButton(false);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR LogoutPopup OnBtnYes MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }
        public void DisableButton(bool IsDisable)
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

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Setting Content to null drops the page's reference to its visual tree when the popup
            // disappears.
            Content = null;
        }

        /// <summary>
        /// Returning true consumes the hardware back press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // We can override it to lock it
            return true;
        }
    }
}
