/*
 * Page that shows the terms of service in a web view filling the page, with a translated title and
 * a black background.
 */
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.Cashier
{
    public class TermsAndCondition_EkoKyc_Page : ContentPage
    {
        public TermsAndCondition_EkoKyc_Page()
        {
            Title = App.translateExtension.TranslateTextValue("lblTermsServ");
            BackgroundColor = Color.Black;
            // The address is ModCommon.BaseURL with APP/terms.asp appended, so BaseURL must end
            // with a slash.
            Content = new WebView
            {
                Source = new UrlWebViewSource { Url = ModCommon.BaseURL + "APP/terms.asp" },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }
    }
}
