/*
 * Keeps tournament filter flags as static fields shared by every caller. ApplyFilters only calls
 * LobbyFilters.ApplyFilters, so none of these flags feed any list here; any code that honors them
 * must read them directly. Errors raised during that call are logged through ModCommon.TraceLog
 * and are not rethrown.
 */
using System;
using BraroDex.UtilityClasses;

namespace BraroDex.Models
{
    public static class TournamentFilters
    {
        /// <summary>
        /// These two start off, while every game, buy-in and status flag below starts on.
        /// </summary>
        public static bool b_HideFullTourn = false;
        public static bool b_LateRegistration = false;

        #region Games
        public static bool b_TexasSng = true;
        public static bool b_OmahaSng = true;
        public static bool b_TexasMtt = true;
        public static bool b_OmahaMtt = true;
        #endregion

        #region Buy-In
        public static bool b_FreeRoll = true;
        public static bool b_GuranantedTour = true;
        public static bool b_NonGauranted = true;
        #endregion

        #region Status
        public static bool b_AnnouncedStatus = true;
        public static bool b_RegisteringStatus = true;
        public static bool b_RunningStatus = true;
        public static bool b_CancelledStatus = true;
        public static bool b_FinishStatus = true;
        #endregion

        /// <summary>
        /// Rebuilds the ring-table code lists from LobbyFilters' own flags. The tournament flags
        /// above play no part in it. This may also be the first access to LobbyFilters, which runs
        /// its static constructor.
        /// </summary>
        public static void ApplyFilters()
        {
            try
            {
                LobbyFilters.ApplyFilters();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentFilters-ApplyFilters " + ex.Message);
            }
        }
    }
}
