/*
 * Pushes the table watchers popup if it is not marked open. The flag is set before the push, so
 * repeated taps don't stack copies.
 */
using System;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class TableWattchers
    {
        public async void ExecuteItemTapCommand()
        {
            try
            {
                if (!IsPageOpen)
                {
                    IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableWattchers-ExecuteItemTapCommand " + ex.Message);
            }
        }
    }
}
