/*
 * A page that fills itself with a web view showing the given address. If building the view throws,
 * the error is logged and the page stays empty.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views
{
    public class WebPage : ContentPage
    {
        public WebPage(string WebUrl)
        {
            try
            {
                Content = new WebView
                {
                    Source = WebUrl,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WebPage " + ex.Message);
            }
        }
    }
}
