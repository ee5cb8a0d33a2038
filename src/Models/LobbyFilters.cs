/*
 * Keeps the lobby's filter choices as static flags and turns them into lists of string codes.
 * ApplyFilters rebuilds the five l_ lists from scratch, adding one fixed code for each flag that
 * is set. The static constructor runs it once, so the lists match the default flags before any
 * caller reads them. The tab methods set the game flags in groups through SetGames, which calls
 * ApplyFilters itself. Changing any other flag reaches the lists only when ApplyFilters is called
 * again. All of this state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using BraroDex.UtilityClasses;

namespace BraroDex.Models
{
    public static class LobbyFilters
    {
        #region Game Speed
        /// <summary>
        /// Each speed flag that is set adds one code to l_GameSpeed on the next ApplyFilters: "N",
        /// "T" or "ST".
        /// </summary>
        public static bool b_SpeedNormal = true;
        public static bool b_SpeedTurbo = true;
        public static bool b_SpeedSuperTurbo = true;
        #endregion

        #region Limit
        /// <summary>
        /// These map to "NL", "PL" and "FL" in l_LimitType, so b_BetLimit produces "FL", not a code
        /// built from its own name.
        /// </summary>
        public static bool b_NoLimit = true;
        public static bool b_PotLimit = true;
        public static bool b_BetLimit = true;
        #endregion

        #region Players
        /// <summary>
        /// Each seat-count flag adds its digit as a string ("9", "8", "6", "4", "2") to
        /// l_PlayersType.
        /// </summary>
        public static bool b_NinePlayers = true;
        public static bool b_EightPlayers = true;
        public static bool b_SixPlayers = true;
        public static bool b_FourPlayers = true;
        public static bool b_TwoPlayers = true;
        #endregion

        #region Stakes
        /// <summary>
        /// These map to "MICRO", "LOW", "MEDIUM" and "HIGH" in l_StakesType.
        /// </summary>
        public static bool b_MicroStakes = true;
        public static bool b_LowStakes = true;
        public static bool b_MediumStakes = true;
        public static bool b_HighStakes = true;
        #endregion

        #region Table Options
        /// <summary>
        /// All of these start false, and ApplyFilters never reads them, so they never change any
        /// list. Other code must read them directly.
        /// </summary>
        public static bool b_PrivateTbl = false;
        public static bool b_HideFullTbl = false;
        public static bool b_HideEmptyTbl = false;
        public static bool b_BadBeatsTbl = false;
        public static bool b_AnonymousTbl = false;
        #endregion

        #region Games
        /// <summary>
        /// Each game flag maps to a numeric game ID string in l_GameType. b_OmahaHiloTbl is the
        /// only one off by default, so the defaults give eleven IDs.
        /// </summary>
        public static bool b_TexasTbl = true;
        public static bool b_TexasRITTbl = true;
        public static bool b_OmahaTbl = true;
        public static bool b_OmahaRITTbl = true;
        public static bool b_OmahaHiloTbl = false;
        public static bool b_Omaha5CardTbl = true;
        public static bool b_Omaha5CardRITTbl = true;
        public static bool b_Omaha6CardTbl = true;
        public static bool b_Omaha6CardTblRITTbl = true;
        public static bool b_Omaha7CardTbl = true;
        public static bool b_Omaha7CardTblRITTbl = true;
        public static bool b_CobraTbl = true;
        #endregion

        /// <summary>Lobby tab: AT (all), CR, TX, OH, HILO, 5CARD, 6CARD, 7CARD.</summary>
        public static string GameType = "AT";
        /// <summary>R real money, P play money.</summary>
        public static string Moneytype = "R";

        /// <summary>
        /// ApplyFilters replaces these lists rather than clearing them, so a reference taken
        /// earlier keeps the old contents.
        /// </summary>
        public static List<string> l_GameSpeed = new List<string>();
        public static List<string> l_LimitType = new List<string>();
        public static List<string> l_PlayersType = new List<string>();
        public static List<string> l_StakesType = new List<string>();
        public static List<string> l_GameType = new List<string>();

        /// <summary>
        /// Runs ApplyFilters once before first use, so the lists already hold every code the
        /// default flags turn on.
        /// </summary>
        static LobbyFilters()
        {
            ApplyFilters();
        }

        /// <summary>
        /// Builds each list in the order its checks appear. For example, with only b_SpeedNormal
        /// and b_SpeedSuperTurbo set, l_GameSpeed becomes ["N","ST"]. Any exception is written
        /// through ModCommon.TraceLog and is not rethrown.
        /// </summary>
        public static void ApplyFilters()
        {
            try
            {
                l_GameSpeed = new List<string>();
                if (b_SpeedNormal) l_GameSpeed.Add("N");
                if (b_SpeedTurbo) l_GameSpeed.Add("T");
                if (b_SpeedSuperTurbo) l_GameSpeed.Add("ST");

                l_LimitType = new List<string>();
                if (b_NoLimit) l_LimitType.Add("NL");
                if (b_PotLimit) l_LimitType.Add("PL");
                if (b_BetLimit) l_LimitType.Add("FL");

                l_PlayersType = new List<string>();
                if (b_NinePlayers) l_PlayersType.Add("9");
                if (b_EightPlayers) l_PlayersType.Add("8");
                if (b_SixPlayers) l_PlayersType.Add("6");
                if (b_FourPlayers) l_PlayersType.Add("4");
                if (b_TwoPlayers) l_PlayersType.Add("2");

                l_StakesType = new List<string>();
                if (b_MicroStakes) l_StakesType.Add("MICRO");
                if (b_LowStakes) l_StakesType.Add("LOW");
                if (b_MediumStakes) l_StakesType.Add("MEDIUM");
                if (b_HighStakes) l_StakesType.Add("HIGH");

                l_GameType = new List<string>();
                if (b_TexasTbl) l_GameType.Add("1");
                if (b_TexasRITTbl) l_GameType.Add("13");
                if (b_OmahaTbl) l_GameType.Add("2");
                if (b_OmahaRITTbl) l_GameType.Add("14");
                if (b_OmahaHiloTbl) l_GameType.Add("3");
                if (b_Omaha5CardTbl) l_GameType.Add("18");
                if (b_Omaha5CardRITTbl) l_GameType.Add("19");
                if (b_Omaha6CardTbl) l_GameType.Add("23");
                if (b_Omaha6CardTblRITTbl) l_GameType.Add("24");
                if (b_Omaha7CardTbl) l_GameType.Add("25");
                if (b_Omaha7CardTblRITTbl) l_GameType.Add("26");
                if (b_CobraTbl) l_GameType.Add("27");
                // This fallback applies when no game flag is set. The tab code GameType becomes
                // the only entry, so the list stays non-empty unless GameType is null or empty.
                // For example, with all twelve flags false and GameType "CR", l_GameType is
                // ["CR"].
                if (l_GameType.Count == 0 && !string.IsNullOrEmpty(GameType))
                    l_GameType.Add(GameType);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyFilters-ApplyFilters " + ex.Message);
            }
        }

        #region Game Type Tabs
        /// <summary>
        /// Each game with an RIT twin is set together with that twin, so the two always move as one
        /// here. Hilo and Cobra have no twin. It ends with ApplyFilters, so the lists reflect the
        /// tab at once.
        /// </summary>
        static void SetGames(bool Texas, bool Omaha, bool Hilo, bool Omaha5Card, bool Omaha6Card, bool Omaha7Card, bool Cobra)
        {
            b_TexasTbl = b_TexasRITTbl = Texas;
            b_OmahaTbl = b_OmahaRITTbl = Omaha;
            b_OmahaHiloTbl = Hilo;
            b_Omaha5CardTbl = b_Omaha5CardRITTbl = Omaha5Card;
            b_Omaha6CardTbl = b_Omaha6CardTblRITTbl = Omaha6Card;
            b_Omaha7CardTbl = b_Omaha7CardTblRITTbl = Omaha7Card;
            b_CobraTbl = Cobra;
            ApplyFilters();
        }

        /// <summary>
        /// Turns on all twelve game flags, including Hilo, which is off by default.
        /// </summary>
        public static void SetGameType()
        {
            SetGames(true, true, true, true, true, true, true);
        }

        /// <summary>
        /// Each tab method below turns on exactly one group and turns off the rest.
        /// </summary>
        public static void SetCobraTab()
        {
            SetGames(false, false, false, false, false, false, true);
        }

        public static void SetTexasTab()
        {
            // After this call, l_GameType is ["1","13"].
            SetGames(true, false, false, false, false, false, false);
        }

        public static void SetOmahaTab()
        {
            SetGames(false, true, false, false, false, false, false);
        }

        public static void SetOmahaHILOTab()
        {
            // After this call, l_GameType is ["3"].
            SetGames(false, false, true, false, false, false, false);
        }

        public static void SetOmaha5CardTab()
        {
            SetGames(false, false, false, true, false, false, false);
        }

        public static void SetOmaha6CardTab()
        {
            SetGames(false, false, false, false, true, false, false);
        }

        public static void SetOmaha7CardTab()
        {
            SetGames(false, false, false, false, false, true, false);
        }
        #endregion
    }
}
