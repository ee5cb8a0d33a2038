/*
 * Shows and hides the exit popup, using IsPageOpen to track whether it is on the popup stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class TableExitPopup
    {
        public async Task ShowPopup()
        {
            try
            {
                // Repeated calls do nothing while the popup is marked open.
                if (IsPageOpen)
                    return;
                IsPageOpen = true;
                await PopupNavigation.Instance.PushAsync(this, true);
            }
            catch (Exception ex)
            {
                // Cleared when the push fails, so a later call can try again.
                IsPageOpen = false;
                ModCommon.TraceLog("Error TableExitPopup-ShowPopup " + ex.Message);
            }
        }

        public async Task HidePopup()
        {
            try
            {
                // Removes the page only if it is still on the stack, and the flag is cleared
                // either way.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                IsPageOpen = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup-HidePopup " + ex.Message);
            }
        }
    }
}
