/*
 * Shows a contact popup that displays the app version, logs the screen metrics when it is built,
 * and turns taps on the mail, chat and social links into external launches. The mail and social
 * tap handlers build a target address and pass it to openURL, which hands it to Device.OpenUri.
 * Every tap handler swallows any exception. Closing pops the top popup, and OnDisappearing then
 * clears Content, so an instance is not meant to be shown twice.
 */
using System;
using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Controls;

namespace BraroDex.Views.Profile
{
    /// <inheritdoc />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPopup : PopupPage
    {
        public ContactPopup()
        {
            InitializeComponent();
            // The label gets "V " in front of the version, so a CurrentVersion of 2.1 shows as "V
            // 2.1".
            lblVersionNumber.Text = "V " + ModCommon.CurrentVersion;
            ModCommon.TraceLog("Height= " + App.DisplayScreenHeight.ToString() + " Width= " + App.DisplayScreenWidth.ToString() + " Density= "+ App.DSF.ToString()+ " ScaleX= " + App.DisplayScaleX.ToString() + " ScaleY= " + App.DisplayScaleY.ToString() + " BarHeight= " + App.BarHeight);
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // PopAsync is only requested while at least one popup sits on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }

            catch (Exception)
            {
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content releases the view tree once the popup is gone, so the same instance
            // would show up empty if pushed again.
            Content = null;
        }
        void onTapMail(object sender, EventArgs args)
        {
            try
            {
                Uri uri;
                // The mailbox depends on the user type: play-money users get one address and
                // everyone else gets the other.
                if (ModCommon.IsPlayMoneyUser)
                {
                    uri = new Uri("mailto:info@support-desk.example");
                }
                else
                {
                    uri = new Uri("mailto:care@support-desk.example");
                }

                // The Uri is turned back into a string here, and openURL parses it again.
                this.openURL(uri.ToString());
            }
            catch (Exception) { }
        }
        void OpenWhatsappGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                ModCommon.OpenWhatsApp("+44 7700 900123", "");
            }
            catch (Exception) { }
        }
        void onTapFB(object sender, EventArgs args)
        {
            try
            {
                Uri uri = new Uri("https://www.facebook.com/examplegamepage/");
                openURL(uri.ToString());
            }
            catch (Exception) { }
        }
        void onTapTwitter(object sender, EventArgs args)
        {
            try
            {
                Uri uri = new Uri("https://twitter.com/examplegamepage");
                openURL(uri.ToString());
            }
            catch (Exception) { }
        }
        void openURL(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch (Exception) { }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so this page does not block the
            // default back handling.
            return false;
        }
    }
}
