/*
 * Closes a popup page with an animation, but only when that page is on the popup stack right now.
 * A null, closed or never-shown page is skipped, and failures are logged, so the task still
 * completes normally.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace BraroDex.UtilityClasses
{
    public class NavAccessLib
    {
        public async Task PlayPopPageAsync(PopupPage page)
        {
            try
            {
                if (page != null && PopupNavigation.Instance.PopupStack.Contains(page))
                    await PopupNavigation.Instance.RemovePageAsync(page, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NavAccessLib-PlayPopPageAsync " + ex.Message);
            }
        }
    }
}
