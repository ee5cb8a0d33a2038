/*
 * A popup page, built from its XAML, that the back button cannot close and that clears its open
 * flag when it leaves the screen.
 */
namespace BraroDex.Views.CommanPages
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NoInternetPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen;
        public NoInternetPopup()
        {
            this.InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This keeps the flag false once the popup is gone.
            IsPageOpen = false;
        }
    }
}
