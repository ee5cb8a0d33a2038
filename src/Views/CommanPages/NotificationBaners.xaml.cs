/*
 * Shows a popup page whose web view loads the app notification page from the server address held
 * by ModCommon. The constructor binds a fresh view model, builds the XAML, then starts loading
 * without waiting. The close button pops the top popup, and disappearing raises PopupClose for any
 * listener.
 */
namespace BraroDex.Views.CommanPages
{
    using System;
    using System.Threading.Tasks;
    using BraroDex.UtilityClasses;
    using BraroDex.ViewModels.CommanPages;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBaners : PopupPage {
        
        /// <summary>
        /// Raised from OnDisappearing, so listeners hear of any way the popup leaves the screen,
        /// not only the close button.
        /// </summary>
        public event PopupCloseEvent PopupClose;
        
        private CommonPagesViewModel vm = new CommonPagesViewModel();
        
        public NotificationBaners() {
            // Set before InitializeComponent so XAML bindings find this context as soon as they
            // are created.
            this.BindingContext = vm;
            InitializeComponent();
            GetNotificationList();
        }
        
        /// <summary>
        /// Async void, so the constructor returns while the dark blank page is showing, and the
        /// live URL replaces it after about one second.
        /// </summary>
        public async void GetNotificationList() {
            try {
                UrlWebViewSource liveSource = new UrlWebViewSource();
                liveSource.Url = ModCommon.BaseURL + "app/AppNotification.asp";
                HtmlWebViewSource blankSource = new HtmlWebViewSource();
                blankSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
                WV_AppNotifications.Source = blankSource;
                await Task.Delay(1000);
                WV_AppNotifications.Source = liveSource;
            }
            catch (Exception) {
            }
        }
        
        private void OnBtnClosePopup(object sender, EventArgs args) {
            try {
                // Popping is skipped when no popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0) {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) {
            }
        }
        
        protected override bool OnBackButtonPressed() {
            return false;
        }
        
        protected override void OnDisappearing() {
            try {
                base.OnDisappearing();
                // The null-conditional call makes having no subscribers harmless.
                PopupClose?.Invoke();
            }
            catch (Exception ex) {
                ModCommon.TraceLog("Error NotificationBaners OnDisappearing " + ex.Message.ToString());
            }
        }
    }
}
