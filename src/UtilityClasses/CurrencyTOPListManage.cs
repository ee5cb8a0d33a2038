using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// Checks that the player may be given table credit before the credit (buy-in) step goes on.
    /// </summary>
    public class CurrencyTOPListManage
    {
        /// <summary>
        /// Calls OnValid (on the UI thread) only when a player is logged in, so the credit can go to his account.
        /// </summary>
        public Task CheckForSupportedTopListForGiftingIfValidOnlyThen(Action OnValid)
        {
            try
            {
                if (App.objMainUserViewModel != null && App.objMainUserViewModel.UserId > 0)
                {
                    Device.BeginInvokeOnMainThread(() => OnValid?.Invoke());
                }
                else
                {
                    ModCommon.TraceLog("CurrencyTOPListManage-CheckForSupportedTopListForGiftingIfValidOnlyThen: no player logged in");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CurrencyTOPListManage-CheckForSupportedTopListForGiftingIfValidOnlyThen " + ex.Message);
            }
            return Task.CompletedTask;
        }
    }
}
