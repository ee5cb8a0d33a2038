/*
 * Holds the tournament page's state: the view model read from the binding context, tap and
 * disposal flags, two shared timers, and a helper that stops and releases the tournament timer.
 */
using System;
using System.Runtime.InteropServices;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.TournamentGames;

namespace BraroDex.Views.GlobalTournaments
{
    public partial class TournamentGameDetails
    {
        /// <summary>
        /// This is worked out again on each access, and is null when the binding context is of some
        /// other type.
        /// </summary>
        TournamentGameViewModel tvm => BindingContext as TournamentGameViewModel;
        bool IsTapped = false;
        bool disposed = false;
        /// <summary>
        /// Wraps a zero pointer it does not own, so releasing it closes nothing.
        /// </summary>
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        SharedTimer TournamentLobbyRefreshTimer;
        SharedTimer TournamentTimer;

        void StopTournamentTimer()
        {
            try
            {
                // Once the timer has been set to null, later calls do nothing.
                if (TournamentTimer != null)
                {
                    TournamentTimer.Stop();
                    TournamentTimer.ReleaseMemory();
                    TournamentTimer = null;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-StopTournamentTimer " + ex.Message);
            }
        }
    }
}
