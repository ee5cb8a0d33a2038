/*
 * Shows a popup page with a header and a WebView that loads a page chosen by a caller key. The
 * constructor builds a dark blank HTML source and a URL source, then starts LoadContent without
 * awaiting it. LoadContent maps each known key to a server path under BaseURL. Any other key is
 * used as a full URL. The close button pops the top popup, and disappearing drops the page
 * content.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using static BraroDex.UtilityClasses.ModCommon;
using Plugin.SimpleAudioPlayer;
using Android.Media;
using Rg.Plugins.Popup.Pages;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// One URL source is reused; each branch only sets its Url before giving it to Browser.
        /// </summary>
        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen = false;

        public ProfileWebView(string CallFrom)
        {
            InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            // Blank page with a near-black background, shown before the live URL is loaded.
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            LoadContent(CallFrom);
        }

        /// <summary>
        /// Callers cannot await this async void method, so every failure is caught and written to
        /// the trace log here.
        /// </summary>
        public async void LoadContent(string CallFrom)
        {
            try
            {
                if (CallFrom == "PrivacyPolicy")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblPrvcyPolicy");
                    liveSource.Url = BaseURL + "APP/privacy.asp";
                    // Each branch sets the blank page first, waits 1000 ms and then sets the live
                    // source, so the WebView shows a dark blank page for about a second.
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "FairGaming")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblFairGame");
                    liveSource.Url = BaseURL + "app/fair-gaming.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "MyAccount")
                {
                    lblHeader.Text = "My Account";
                    Encryption enc = new Encryption();
                    string strdata = App.objMainUserViewModel.UserEmail + "|" + App.objMainUserViewModel.Password + "|" + App.objMainUserViewModel.SkinID.ToString() + "|" + 0.ToString() + "|" + ModCommon.GetRandomString();
                    string encdata = enc.Encrypt(strdata);
                    liveSource.Url = BaseURL + "myaccount/setSession2.asp?sid=" + encdata;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "TermsOfServices")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblTermsServ");
                    liveSource.Url = BaseURL + "APP/terms.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "IOSPrivacyPolicy")
                {
                    lblHeader.Text = App.translateExtension.TranslateTextValue("lblPrvcyPolicy");
                    liveSource.Url = BaseURL + "privacy.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else
                {
                    // Any key not matched above is loaded as a URL as it stands, under the header
                    // 'Sponser'.
                    lblHeader.Text = "Sponser";
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when a popup is on the stack; the pop is started without being
                // awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returns false without calling the base, so the back press is not reported as
            // handled.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clearing Content releases the WebView and other views, so this instance shows
            // nothing if it is shown again.
            Content = null;
            IsPageOpen = false;
        }
    }
}
