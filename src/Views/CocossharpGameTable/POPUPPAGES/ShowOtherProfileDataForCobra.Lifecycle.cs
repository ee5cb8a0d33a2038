/*
 * Saves the player-note list as JSON and broadcasts a note colour for a seat, resets the popup's
 * career figures and player details when it disappears, and releases `handle` through the standard
 * dispose pattern. The finalizer and the public `Dispose` share one guarded method, so `handle` is
 * released at most once and only on the explicit path.
 */
using System;
using Lottie.Forms;
using Plugin.SimpleAudioPlayer;
using BraroDex.Enums.GameTables;
using BraroDex.Models;
using BraroDex.Services;
using BraroDex.UtilityClasses;
using BraroDex.Views.Popup.GameTables;
using BraroDex.Views.Popup.GameTables.Confirmation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BraroDex.UtilityClasses.ModCommon;
using Device = Xamarin.Forms.Device;
using Xamarin.Forms.Xaml;
using BraroDex.ViewModels.GameTables;
using Newtonsoft.Json;
using BraroDex.Views.CocossharpGameTable;
using Rg.Plugins.Popup.Pages;
using Newtonsoft.Json.Linq;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileDataForCobra : PopupPage, IDisposable
    {
        #region Methods ===================================================================================

        public void ListConvertToJson()
        {
            try
            {
               
                // The whole `ObjPlayerNote` collection is re-serialized, overwriting the stored
                // string rather than appending to it.
                SettingsImplementationChanges.PlayerNoteData = JsonConvert.SerializeObject(SettingsImplementationChanges.ObjPlayerNote);
                // Receivers of the message get the values in this order: seat number, colour code,
                // user id.
                string[] a = new string[3] { SeatNo.ToString(), vm.NoteColorCode, vm.lblUserId.ToString() };
                MessagingCenter.Send<App, string[]>((App)Application.Current, "SetPlayerNoteColor", a);
            }
            catch (Exception ex)
            {
                // Failures are only logged and not rethrown, so a failed save leaves earlier
                // `PlayerNoteData` in place.
                TraceLog("Error PlayerColorNotePopup-ListConvertToJson " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // `Career_VIPI` is numeric while the hand and game totals are strings, hence `0`
            // versus "0".
            vm.Career_VIPI = 0;
            vm.Career_TotalHands = "0";
            vm.Career_TotalGames = "0";
            ObjPlayerDetails = null;

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so default handling applies.
            return false;
        }

        #endregion

        #region Dispose ===================================================================================

        ~ShowOtherProfileDataForCobra()
        {
            // The finalizer passes false, so `handle` is not touched from that path.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose, the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls harmless.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }

        #endregion
    }
}
