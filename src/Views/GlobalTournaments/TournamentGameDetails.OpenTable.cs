/*
 * Opens a tournament game table from this details page while capping how many tables are open at
 * once, and stops subscriptions and timers when the page leaves view. OpenGameTable builds a key
 * joining the tournament id and table id with a hyphen, then asks SetOpenTableLimit whether it may
 * proceed. If it may, the modal closes and the data goes to the multi-table control. Otherwise the
 * tap flag resets, the popup closes and a limit toast shows in Spanish or English. Disposal uses a
 * disposed flag so that repeated calls do nothing.
 */
using BraroDex.Models;
using BraroDex.Services;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Tournament;
using BraroDex.Views.Lobby;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        #region Static Methods

        /// <summary>
        /// Tournamentid 12 and tableid 3 give the key "12-3", which is looked up in
        /// ModCommon.ActiveGameList.
        /// </summary>
        public async Task OpenGameTable(dynamic TableData)
        {
            try
            {
                // Open New Table only if the above condition is true
                if (SetOpenTableLimit(TableData.Tournamentid.ToString() + "-" + TableData.tableid.ToString()))
                {
                    await Navigation.PopModalAsync();

                    /* Send table data to the multi table control
						   to process opening a new table
						   or notifying an existing table if the new
						   table round has already started */

                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableData);

                    tvm.IsEnableButton = true;
                }
                else
                {
                    IsTapped = false;
                    // The button is re-enabled on both branches, so a refused open leaves the page
                    // usable.
                    tvm.IsEnableButton = true;

                    await ModCommon.ClosePopupPage();
                    CustomToast.LongMessage(SettingsImplementationChanges.Lang == "es" ? "¡¡¡Puedes jugar " + ModCommon.MaxTableOpenCount + " mesas a la vez!!!" : "You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyGameLobby-GetProtectedCommand " + ex.Message);
            }
        }


        public bool SetOpenTableLimit(string TableId)
        {
            try
            {
                // If the user has already opened the game table. Do not
                // restrict him from going there...
                if (ModCommon.ActiveGameList.ContainsKey(TableId))
                    return true;

                // With MaxTableOpenCount 4 and four entries already present, any new key is
                // refused. A key that is already in the list was accepted by the check above.
                if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit", ex.Message, ex.StackTrace));
            }

            // Reached only after an exception, so a failed check still allows the table to open.
            return true;
        }

        #endregion

        #region Forms Overrides

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<App>(this, "RefreshMTTList");
            StopTournamentTimer();

            // Setting the timer to null afterwards makes a later OnDisappearing skip this block.
            if (TournamentLobbyRefreshTimer != null)
            {
                TournamentLobbyRefreshTimer.Stop();
                TournamentLobbyRefreshTimer.ReleaseMemory();
                TournamentLobbyRefreshTimer = null;
            }

        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// The finalizer runs the public Dispose, which also suppresses any further finalization.
        /// </summary>
        ~TournamentGameDetails()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Once disposed is set, repeat calls return here before touching handle.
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
