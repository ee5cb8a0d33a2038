/*
 * Shows a popup for binding an email address to the user's account, with a LoginViewModel doing
 * the verify-and-bind work. The view model reports loader state through
 * ShowHideRegistrationLoader, and the page turns that into spinner and button animations. If the
 * main user's email is already verified, the page clears IsEmailNotbind and widens the back label.
 * Closing pops the top popup, and disappearing clears the open flag, raises PopupClose and drops
 * the content.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Converters.TypeConverters;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.Foundation;
using BraroDex.Models;
using BraroDex.Views.ActionButton;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.CocossharpGameTable;
namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BindMailBox : PopupPage
    {
        /// <summary>
        /// Set back to false when the page disappears.
        /// </summary>
        public bool IsPageOpen = false;
        public event PopupCloseDelegate PopupClose;
        LoginViewModel vm;
        public BindMailBox()
        {
                vm = new LoginViewModel();
                BindingContext = vm;
                // Must run before ShowPageLoders below, which touches LblBack; the named controls
                // do not exist until InitializeComponent creates them.
                InitializeComponent();
                if (!App.objMainUserViewModel.IsEmailVerified) {
                vm.IsEmailNotbind = true;
                }
                else {  
                vm.IsEmailNotbind = false;
                ShowPageLoders("EMAILVERIFIED", true);
                }
                
                // Subscribed after the verified check, so only later loader requests from the view
                // model reach ShowPageLoders.
                vm.ShowHideRegistrationLoader += (LoaderName, IsShow) =>
                {
                    ShowPageLoders(LoaderName, IsShow);
                };
          }

        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // let's cancel the page
            ClosePopup();
        }

        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // call the view model
                vm.OnVerifyAndBindMail();
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error BindMailBox Handle_TouchCompleted " + ex.Message + ex.StackTrace);
            }
        }
      
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // The guard skips popping when no popup is open; PopAsync removes whichever popup
                // is topmost.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindMailBox ClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Handles only "SENDEMAILOTP" and "EMAILVERIFIED"; any other name does nothing. Showing
        /// the OTP loader also pulses the send button to 0.95 scale and back, 100 ms each way.
        /// </summary>
        public async void ShowPageLoders(string LoderName, bool IsShow)
        {
            try
            {
                if (LoderName == "SENDEMAILOTP")
                {
                    if (IsShow)
                    {
                        LoderEmailParentOTP.IsVisible = true;
                        PageEmailLoderOTP.IsRunning = true;
                        await Btn_SendEmailOTP.ScaleTo(0.95, 100);
                        await Btn_SendEmailOTP.ScaleTo(1, 100);
                    }
                    else
                    {
                        LoderEmailParentOTP.IsVisible = false;
                        PageEmailLoderOTP.IsRunning = false;
                    }
                }
                else if(LoderName=="EMAILVERIFIED")
                {
                    // When verified, the back label spans two grid columns.
                    Grid.SetColumnSpan(LblBack,2);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + ex.Message);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so default back handling still
            // runs.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            PopupClose?.Invoke();
            // Runs after PopupClose, so handlers still see the content before it is released.
            this.Content = null;
        }
    }
}
