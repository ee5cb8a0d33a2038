/*
 * Updates the player name and id on the other-player profile popup, then pushes it unless it is
 * already marked open.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileDataForCobra
    {
        public async Task ShowProfilePopup(string UserName, string UserID)
        {
            try
            {
                PlayerName = UserName;
                // A non-numeric id throws here, so the name is updated but the id is not, and the
                // popup is not shown.
                PlayerID = Convert.ToInt64(UserID);                                     // the popup's view model keeps the id as a number
                if (!IsPageOpen)
                {
                    // The flag is set before the push, so a call arriving during the push only
                    // updates name and id.
                    IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileDataForCobra-ShowProfilePopup " + ex.Message);
            }
        }
    }
}
