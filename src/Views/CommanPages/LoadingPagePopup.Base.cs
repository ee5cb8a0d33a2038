using Rg.Plugins.Popup.Pages;

namespace BraroDex.Views.CommanPages
{
    public partial class LoadingPagePopup : PopupPage
    {
    }
}
