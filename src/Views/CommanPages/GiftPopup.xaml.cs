/*
 * Shows a popup whose web view first paints a dark blank page, then loads the given link after one
 * second and sets the header to the given title. A close button removes the popup from the popup
 * stack, and leaving the page clears its content.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftPopup : PopupPage
    {
        public GiftPopup(string Title, string Link)
        {
            InitializeComponent();
            // SetGiftLink is async void, so the constructor returns before the delay ends; errors
            // from either step are logged inside that method.
            SetGiftLink(Title, Link);
            ModCommon.TraceLog("GiftPopup Shows");
        }

        public async void SetGiftLink(string Title, string Link)
        {
            try
            {
                UrlWebViewSource liveSource = new UrlWebViewSource();
                liveSource.Url = Link;
                WV_AppGift.Source = new HtmlWebViewSource { Html = "<html><body bgcolor=\"#232122\"></body></html>" };
                // The blank dark page stays visible for this second before the live link replaces
                // it.
                await Task.Delay(1000);
                WV_AppGift.Source = liveSource;
                lblNotifiHeader.Text = Title;
            }
            catch (Exception exception)
            {
                ModCommon.TraceLog("Error GiftPopup SetGiftLink " + exception.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Removal is only attempted when some popup is on the stack, and it is not
                // awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception exception)
            {
                ModCommon.TraceLog("Error GiftPopup OnBtnClosePopup " + exception.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false means this override does not consume the back press.
            return false;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Dropping the content releases the view tree, including the web view, once the
                // popup disappears.
                Content = null;
            }
            catch (Exception exception)
            {
                ModCommon.TraceLog("Error GiftPopup OnDisappearing " + exception.Message.ToString());
            }
        }
    }
}
