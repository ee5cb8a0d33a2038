using System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositWebView : PopupPage
    {
        /// <summary>
        /// One source object is reused. Only its Url changes between loads.
        /// </summary>
        UrlWebViewSource liveSource;  // navigation URL

        HtmlWebViewSource htmlSource; // blank placeholder html

        public bool IsPageOpen = false;

        #region CONTROL INITIALIZATION

        public DepositWebView(string CallFrom, string WebUrl = "")
        {
            InitializeComponent();
            liveSource = new UrlWebViewSource();

            htmlSource = new HtmlWebViewSource();
            // A blank page with a dark background is shown while the real URL is pending.
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            // LoadContent is async void, so the constructor returns before the live URL is loaded.
            LoadContent(CallFrom, WebUrl);
        }

        #endregion CONTROL INITIALIZATION


        #region CONTROL EVENTS

        public async void LoadContent(string CallFrom, string WebUrl = "")
        {
            try
            {
                // For "DepositMoney" the URL comes from WebUrl. Any other CallFrom value is used
                // as the URL itself, and WebUrl is ignored.
                if (CallFrom == "DepositMoney")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblDeposit");
                    liveSource.Url = WebUrl;
                    Browser.Source = htmlSource;
                    // The placeholder stays up for one second before the live URL replaces it.
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;

                }
                else
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblDeposit");
                    liveSource.Url = CallFrom;

                    Browser.Source = htmlSource;
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message + ex.StackTrace);
            }

        }

        // when user taps on exit Popup icon Close popup
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // PopAsync removes whichever popup is on top of the stack.
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }


        // when user uses the phone's back button
        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return false;
        }



        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Content is cleared when the page disappears, so an instance cannot be reopened with
            // its browser.
            Content = null;
            IsPageOpen = false;
        }


        #endregion CONTROL EVENTS

    }
}
