/*
 * ClosePopup removes this chat box from the popup stack only if it is on it, then sets IsPageOpen
 * to false; an exception is logged and skips that reset.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;

namespace BraroDex.Views.Chat
{
    public partial class ChatBox
    {
        public async Task ClosePopup()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                IsPageOpen = false;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error ChatBox-ClosePopup " + ex.Message.ToString()); }
        }
    }
}
