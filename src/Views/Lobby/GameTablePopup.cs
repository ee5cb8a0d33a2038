/*
 * Passes table data to the multi-table controller from a popup. It first raises the forex enquiry
 * event, asks the app to show the game table when none is open, and removes the loading page. It
 * then takes itself off the popup stack.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby
{
    public delegate void GameTableForexEnquiryDelegate();

    public class GameTablePopup : PopupPage
    {
        public event GameTableForexEnquiryDelegate FireGameTableForexEnquiry;

        public async void InitializePage(dynamic TableData)
        {
            try
            {
                FireGameTableForexEnquiry?.Invoke();
                ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableData);
                if (!ModCommon.IsGameTableOpen)
                    MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
                MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                // The popup removes itself only if it is still on the stack, since it may already
                // have been dismissed.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                // The loading page is removed on failure too, so it does not stay on screen.
                MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                ModCommon.TraceLog("Error GameTablePopup-InitializePage " + ex.Message);
            }
        }
    }
}
