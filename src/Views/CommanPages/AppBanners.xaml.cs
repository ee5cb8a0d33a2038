using System;
using System.Net.Mime;
using System.Threading.Tasks;
using BraroDex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using static BraroDex.UtilityClasses.ModCommon;

namespace BraroDex.Views.CommanPages
{


    public delegate void FromCallChangeEvent(object sender, EventArgs e);
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppBanners : ContentView
    {
        
        /// <summary>
        /// Registered under the name "CallFrom", with "TopBanner" as the default and two-way
        /// binding.
        /// </summary>
        public static readonly BindableProperty PlayerChipValueProperty =
            BindableProperty.Create(propertyName: "CallFrom",
                typeof(string), typeof(AppBanners),
                "TopBanner",
                BindingMode.TwoWay,
                propertyChanged: OnPlayerChipValueChanged
            );

        
        private UrlWebViewSource liveSource;
        private HtmlWebViewSource htmlSource;
        public event FromCallChangeEvent CallChange;
        public bool IsPageOpen = false;
        public AppBanners()
        {
            InitializeComponent();

            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            if(this.ClassId == "TopBanner")
            {
                this.CallFrom = "TopBanner";
            }
            // Runs with whatever CallFrom holds during construction. The bindable default is
            // "TopBanner", so the top banner loads unless the value was already changed.
            LoadContent(this.CallFrom);
        }
        public string CallFrom
        {

            get { return (string)GetValue(PlayerChipValueProperty); }
            set { SetValue(PlayerChipValueProperty, value); }
        }
        private static void OnPlayerChipValueChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }
       
        /// <summary>
        /// async void, so callers cannot await it. The catch logs every failure so none escapes.
        /// Values other than "TopBanner" and "BottomBanner" load nothing.
        /// </summary>
        public async void LoadContent(string CallFrom)
        {
            try
            {
                if (CallFrom == "TopBanner")
                {
                    liveSource.Url = BaseURL + "APP/mobile/topbanner-android.asp";
                    Browser.Source = htmlSource;
                    // The dark placeholder page is shown first, and the live banner URL replaces
                    // it after one second.
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "BottomBanner")
                {
                    liveSource.Url = BaseURL + "APP/mobile/bottombanner-android.asp" ;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error  AppBannersWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }
        }

    }
}
