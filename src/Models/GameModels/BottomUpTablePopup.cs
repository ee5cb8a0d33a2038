using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace BraroDex.Models.GameModels
{
    /// <summary>
    /// The table popup that slides up from the bottom; the lobby closes it before opening another table.
    /// </summary>
    public class BottomUpTablePopup : PopupPage
    {
        public static BottomUpTablePopup Instance { get; set; }

        public async Task ClosePopup(bool animate, bool removeInstance)
        {
            if (PopupNavigation.Instance.PopupStack.Any(page => page == this))
                await PopupNavigation.Instance.RemovePageAsync(this, animate);
            if (removeInstance && Instance == this)
                Instance = null;
        }
    }
}
