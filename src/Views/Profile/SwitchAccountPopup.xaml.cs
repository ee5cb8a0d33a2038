/*
 * Confirmation popup for switching user or logging out, with its prompt chosen in OnAppearing from
 * the string given to the constructor. Yes awaits a logout through the shared
 * App.objMainUserViewModel, unsubscribes messages, closes the socket, then asks a platform service
 * to close the app. No and the close button pop the top popup. Leaving the popup drops its
 * content.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using BraroDex.LanguageHelpers;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchAccountPopup : PopupPage
    {
        string message = "";
        public bool IsPageOpen = false;
        public SwitchAccountPopup(dynamic TempObj)
        {
            // TempObj is converted to string at runtime through dynamic binding; only "SETTINGS"
            // and "LOGOUT" change the prompt.
            message = TempObj;
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Any other message keeps the text set in XAML.
            if (message == "SETTINGS")
            {
                AlertMessage.Text = "Do you really want to switch user?";
            }
            else if (message == "LOGOUT")
            {
                // Only the logout prompt has a Spanish form; "es" selects it.
                if (SettingsImplementationChanges.Lang == "es")
                {
                    AlertMessage.Text = "¿Realmente desea cerrar sesión?";
                }
                else
                {
                    AlertMessage.Text = "Do you really want to Logout?";
                }
            }  
        }

        async void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Disabling Yes first stops repeat taps while the logout is awaited.
                DisableButton(true);
                // The inner catch only logs, so the app still closes even if logout or socket
                // teardown throws.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR SwitchAccountPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message,ex.StackTrace));
                }
                // Closing is queued on the UI thread; a null service means the app stays open.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Models.ICloseApplication closer = Xamarin.Forms.DependencyService.Get<Models.ICloseApplication>();
                    if (closer != null)
                    {
                        closer.closeApplication();
                    }

                });
                DisableButton(false);
            }
            catch (Exception)
            {
            }
        }

        void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Checking the stack avoids popping when no popup is shown; the pop is not
                // awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					PopupNavigation.Instance.PopAsync(true);
				}
            }
            catch (Exception)
            {
            }
        }

        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					PopupNavigation.Instance.PopAsync(true);
				}
            }
            catch (Exception)
            {
            }
        }

		public void DisableButton(bool IsDisable)
		{
			if (IsDisable == true)
			{
                ImgYes.IsEnabled = false;
			}
			else if (IsDisable == false)
			{
				ImgYes.IsEnabled = true;
			}
		}

        protected override void OnDisappearing()
		{
			base.OnDisappearing();
			this.Content = null;
            IsPageOpen = false;
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning false marks the back press as not handled.
			return false;
		}
    }
}
