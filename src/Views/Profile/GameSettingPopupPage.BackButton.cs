/*
 * Overrides back-button handling for this popup page, whose layout is compiled from its XAML file.
 */
namespace BraroDex.Views.Profile {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\BRARODEX\\COBRA\\BraroDex\\BraroDex\\Views\\Profile\\GameSettingPopupPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class GameSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {

        protected override bool OnBackButtonPressed() {
            // Returning false reports the back press as unhandled, so the default back navigation
            // still runs rather than being blocked.
            return false;
        }
    }
}
