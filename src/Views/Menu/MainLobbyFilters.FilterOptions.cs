/*
 * Handles the clicks on the lobby filter panel. Each option has a flag on LobbyFilters and a pair
 * of images, "X" and "X1". The flag is true when X is at opacity 0 and X1 at 1, and false when the
 * two are reversed. Every toggle handler reads X's opacity, not the flag, to decide the new state,
 * so a flag and its image pair must always be written together. OnFilterClearClick writes every
 * pair back to its default and then calls LobbyFilters.ApplyFilters and ItemClicked_Reset.
 * OnGameClick opens or closes the game section and collapses the other sections. Each handler
 * catches its own exceptions and logs them through TraceLog.
 */
using System;
using BraroDex.Models;

namespace BraroDex.Views.Menu
{
	public partial class MainLobbyFilters
	{
        /// <summary>
        /// Resets every filter to its default. Speed, limit, player-count, stakes and game-variant
        /// flags become true, so those options are selected. The private, hide-full, hide-empty,
        /// bad-beats and anonymous table flags become false. Each flag is written together with its
        /// image pair, so that a later toggle, which reads only the image, starts from a state that
        /// matches the flag.
        /// </summary>
        void OnFilterClearClick(object sender, EventArgs args)
        {
            // If any step throws, every later step is skipped, including ApplyFilters and
            // ItemClicked_Reset. The exception is only logged, so flags set before the failure
            // keep their new values.
            try
            {
                // This shows the "selected" pattern: the flag is true, the plain image is hidden
                // (0) and the "1" image is shown (1). Once this runs, a turbo or other toggle
                // click sees opacity 0 and takes its else branch, which turns the option off.
                LobbyFilters.b_SpeedNormal = true;
                RB_NormalImage.Opacity = 0;
                RB_NormalImage1.Opacity = 1;

                LobbyFilters.b_SpeedTurbo = true;
                RB_TurboImage.Opacity = 0;
                RB_TurboImage1.Opacity = 1;

                LobbyFilters.b_SpeedSuperTurbo = true;
                RB_SuperTbroImage.Opacity = 0;
                RB_SuperTbroImage1.Opacity = 1;

                LobbyFilters.b_NoLimit = true;
                RB_NoLimitImage.Opacity = 0;
                RB_NoLimitImage1.Opacity = 1;

                LobbyFilters.b_PotLimit = true;
                RB_PotLimitImage.Opacity = 0;
                RB_PotLimitImage1.Opacity = 1;

                LobbyFilters.b_BetLimit = true;
                RB_BetLimitImage.Opacity = 0;
                RB_BetLimitImage1.Opacity = 1;


                LobbyFilters.b_NinePlayers = true;
                RB_NineImage.Opacity = 0;
                RB_NineImage1.Opacity = 1;

                LobbyFilters.b_EightPlayers = true;
                RB_EightPlayersImage.Opacity = 0;
                RB_EightPlayersImage1.Opacity = 1;

                LobbyFilters.b_SixPlayers = true;
                RB_SixPlayersImage.Opacity = 0;
                RB_SixPlayersImage1.Opacity = 1;

                LobbyFilters.b_FourPlayers = true;
                RB_FourPlayersImage.Opacity = 0;
                RB_FourPlayersImage1.Opacity = 1;

                LobbyFilters.b_TwoPlayers = true;
                RB_TwoPlayersImage.Opacity = 0;
                RB_TwoPlayersImage1.Opacity = 1;

                LobbyFilters.b_MicroStakes = true;
                RB_MicroImage.Opacity = 0;
                RB_MicroImage1.Opacity = 1;

                LobbyFilters.b_LowStakes = true;
                RB_LowImage.Opacity = 0;
                RB_LowImage1.Opacity = 1;

                LobbyFilters.b_MediumStakes = true;
                RB_MediumImage.Opacity = 0;
                RB_MediumImage1.Opacity = 1;

                LobbyFilters.b_HighStakes = true;
                RB_HighImage.Opacity = 0;
                RB_HighImage1.Opacity = 1;

                // The table options use the opposite default: the flag is false and the plain
                // image is shown at opacity 1. The first click after a clear therefore turns the
                // option on.
                LobbyFilters.b_PrivateTbl = false;
                RB_PrivatetblImage.Opacity = 1;
                RB_PrivatetblImage1.Opacity = 0;

                LobbyFilters.b_HideFullTbl = false;
                RB_HideTblImage.Opacity = 1;
                RB_HideTblImage1.Opacity = 0;

                LobbyFilters.b_HideEmptyTbl = false;
                RB_HideEmpttblImage.Opacity = 1;
                RB_HideEmpttblImage1.Opacity = 0;

                LobbyFilters.b_BadBeatsTbl = false;
                RB_BadTablImage.Opacity = 1;
                RB_BadTablImage1.Opacity = 0;

                LobbyFilters.b_AnonymousTbl = false;
                RB_AnotblImage.Opacity = 1;
                RB_AnotblImage1.Opacity = 0;

                //For games;
                LobbyFilters.b_TexasTbl = true;
                RB_TGameImage.Opacity = 0;
                RB_TGameImage1.Opacity = 1;

                LobbyFilters.b_TexasRITTbl = true;
                RB_TexasRITImage.Opacity = 0;
                RB_TexasRITImage1.Opacity = 1;

                LobbyFilters.b_OmahaTbl = true;
                RB_OmahaImage.Opacity = 0;
                RB_OmahaImage1.Opacity = 1;

                LobbyFilters.b_OmahaRITTbl = true;
                RB_OmahaRITImage.Opacity = 0;
                RB_OmahaRITImage1.Opacity = 1;

                // This flag is reset with no image pair beside it, and no handler in this file
                // toggles it.
                LobbyFilters.b_OmahaHiloTbl = false;

                LobbyFilters.b_Omaha5CardTbl = true;
                RB_Omaha5Card.Opacity = 0;
                RB_Omaha5Card1.Opacity = 1;

                LobbyFilters.b_Omaha5CardRITTbl = true;
                RB_Omaha5CardRIT.Opacity = 0;
                RB_Omaha5CardRIT1.Opacity = 1;

                LobbyFilters.b_Omaha6CardTbl = true;
                RB_Omaha6Card.Opacity = 0;
                RB_Omaha6Card1.Opacity = 1;

                // The second image is named RB_Omaha6Card1RIT, with the suffix order reversed from
                // RB_Omaha6CardRIT. The same holds for the seven-card pair below.
                LobbyFilters.b_Omaha6CardTblRITTbl = true;
                RB_Omaha6CardRIT.Opacity = 0;
                RB_Omaha6Card1RIT.Opacity = 1;

                LobbyFilters.b_Omaha7CardTbl = true;
                RB_Omaha7Card.Opacity = 0;
                RB_Omaha7Card1.Opacity = 1;

                LobbyFilters.b_Omaha7CardTblRITTbl = true;
                RB_Omaha7CardRIT.Opacity = 0;
                RB_Omaha7Card1RIT.Opacity = 1;

                LobbyFilters.b_CobraTbl = true;
                RB_CobraCard.Opacity = 0;
                RB_CobraCard1.Opacity = 1;

                // This runs only after all flags are written, so the filter is applied once
                // against the complete default set and not against a partly reset one.
                LobbyFilters.ApplyFilters();
               // Passes on the same sender and args the clear button received.
               ItemClicked_Reset(sender, args);
            }
            catch(Exception ex)
            {
                // This handler logs both the message and the stack trace. The limit, player,
                // stakes and table handlers further down log only the message.
                UtilityClasses.ModCommon.TraceLog("Error onFilterClearClick " + ex.Message + ex.StackTrace);
            }
        }


        /// <summary>
        /// Toggles the turbo speed filter. Example: after a clear, RB_TurboImage is at 0, so the
        /// check fails and the else branch sets the flag false and shows RB_TurboImage at 1. The
        /// next click finds 1, sets the flag true and swaps the images back.
        /// </summary>
        void OnSpeedTurboClick(object sender, EventArgs args)
        {
            try
            {


                // This is an exact comparison with 1. The handlers here only ever set the opacity
                // to 0 or 1, but any other value would fall into the else branch and turn the
                // filter off.
                if (RB_TurboImage.Opacity == 1)
                {
                 
                    // Only the flag changes here. ApplyFilters is not called by this handler or by
                    // any other toggle in this file.
                    LobbyFilters.b_SpeedTurbo = true;

                    RB_TurboImage.Opacity = 0;
                    RB_TurboImage1.Opacity = 1;
                }

                else
                {

                    LobbyFilters.b_SpeedTurbo = false;
                    RB_TurboImage.Opacity = 1;
                    RB_TurboImage1.Opacity = 0;
                }

            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnSpeedTurboClick " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Toggles the super turbo speed filter. It uses the same opacity-driven swap as
        /// OnSpeedTurboClick, with RB_SuperTbroImage as the image that is read.
        /// </summary>
        void OnSpeedSpTurboClick(object sender, EventArgs args)
        {
            try
            {


                // Opacity 1 means the option is currently unselected, so this click selects it.
                if (RB_SuperTbroImage.Opacity == 1)
                {

                    LobbyFilters.b_SpeedSuperTurbo = true;

                    RB_SuperTbroImage.Opacity = 0;
                    RB_SuperTbroImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_SpeedSuperTurbo = false;

                    RB_SuperTbroImage.Opacity = 1;
                    RB_SuperTbroImage1.Opacity = 0;
                }

            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnSpeedSpTurboClick " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Toggles the no-limit filter. The current state is read from RB_NoLimitImage, and the
        /// flag and both images are flipped together so the next click sees the new state.
        /// </summary>
        void OnNoLimitClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_NoLimitImage.Opacity == 1)
                {

                    LobbyFilters.b_NoLimit = true;

                    RB_NoLimitImage.Opacity = 0;
                    RB_NoLimitImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_NoLimit = false;

                    RB_NoLimitImage.Opacity = 1;
                    RB_NoLimitImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                // This logs only the exception message, not the stack trace.
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnNoLimitClick" + ex1.Message);
            }
        }

        /// <summary>
        /// Toggles the pot-limit filter with the same opacity-driven pattern. After a clear, the
        /// first click deselects it.
        /// </summary>
        void OnPotLimitClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_PotLimitImage.Opacity == 1)
                {

                    LobbyFilters.b_PotLimit = true;

                    RB_PotLimitImage.Opacity = 0;
                    RB_PotLimitImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_PotLimit = false;

                    RB_PotLimitImage.Opacity = 1;
                    RB_PotLimitImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnPotLimitClick" + ex1.Message);
            }
        }

        /// <summary>
        /// Toggles the bet-limit filter. The three limit options are independent, and the code lets
        /// any combination of them be true, including none.
        /// </summary>
        void OnBetLimitClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_BetLimitImage.Opacity == 1)
                {

                    LobbyFilters.b_BetLimit = true;

                    RB_BetLimitImage.Opacity = 0;
                    RB_BetLimitImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_BetLimit = false;

                    RB_BetLimitImage.Opacity = 1;
                    RB_BetLimitImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnBetLimitClick" + ex1.Message);
            }


        }

        /// <summary>
        /// Toggles the nine-player filter. As with the other player counts, a selected option has
        /// RB_NineImage at 0, and a click on it sets the flag false.
        /// </summary>
        void OnPlayersNineClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_NineImage.Opacity == 1)
                {

                    // Sets the flag before the images. If an image assignment threw, the flag
                    // would already be changed while the pair still showed the old state.
                    LobbyFilters.b_NinePlayers  = true;

                    RB_NineImage.Opacity = 0;
                    RB_NineImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_NinePlayers = false;

                    RB_NineImage.Opacity = 1;
                    RB_NineImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnPlayersNineClick" + ex1.Message);

            }


        }
        /// <summary>
        /// Toggles the eight-player filter, reading RB_EightPlayersImage to find the current state.
        /// </summary>
        void OnPlayersEightClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_EightPlayersImage.Opacity == 1)
                {

                    LobbyFilters.b_EightPlayers = true;

                    RB_EightPlayersImage.Opacity = 0;
                    RB_EightPlayersImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_EightPlayers = false;

                    RB_EightPlayersImage.Opacity = 1;
                    RB_EightPlayersImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnPlayersEightClick" + ex1.Message);
            }


        }
        /// <summary>
        /// Toggles the six-player filter. No handler enforces a minimum number of selected player
        /// counts, so every one can end up false.
        /// </summary>
        void OnSixPlayersClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_SixPlayersImage.Opacity == 1)
                {

                    LobbyFilters.b_SixPlayers = true;

                    RB_SixPlayersImage.Opacity = 0;
                    RB_SixPlayersImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_SixPlayers = false;

                    RB_SixPlayersImage.Opacity = 1;
                    RB_SixPlayersImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnSixPlayersClick" + ex1.Message);
            }

        }
        /// <summary>
        /// Toggles the four-player filter, reading RB_FourPlayersImage.
        /// </summary>
        void OnFoursPlayersClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_FourPlayersImage.Opacity == 1)
                {

                    LobbyFilters.b_FourPlayers = true;

                    RB_FourPlayersImage.Opacity = 0;
                    RB_FourPlayersImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_FourPlayers = false;

                    RB_FourPlayersImage.Opacity = 1;
                    RB_FourPlayersImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnFoursPlayersClick" + ex1.Message);
            }

        }
        /// <summary>
        /// Toggles the two-player filter, reading RB_TwoPlayersImage.
        /// </summary>
        void OnTwoPlayersClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_TwoPlayersImage.Opacity == 1)
                {

                    LobbyFilters.b_TwoPlayers  = true;

                    RB_TwoPlayersImage.Opacity = 0;
                    RB_TwoPlayersImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_TwoPlayers = false;

                    RB_TwoPlayersImage.Opacity = 1;
                    RB_TwoPlayersImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnTwoPlayersClick" + ex1.Message);
            }

        }

        /// <summary>
        /// Toggles the micro-stakes filter. Example: a selected state (RB_MicroImage at 0) goes to
        /// the else branch, which clears b_MicroStakes and shows RB_MicroImage again.
        /// </summary>
        void OnMicroStakesClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_MicroImage.Opacity == 1)
                {

                    LobbyFilters.b_MicroStakes = true;

                    RB_MicroImage.Opacity = 0;
                    RB_MicroImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_MicroStakes = false;

                    RB_MicroImage.Opacity = 1;
                    RB_MicroImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnMicroStakesClick" + ex1.Message);
            }


        }

        /// <summary>
        /// Toggles the low-stakes filter, reading RB_LowImage.
        /// </summary>
        void OnLowStakesClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_LowImage.Opacity == 1)
                {

                    LobbyFilters.b_LowStakes = true;

                    RB_LowImage.Opacity = 0;
                    RB_LowImage1.Opacity = 1;

                }

                else
                {
                    LobbyFilters.b_LowStakes = false;

                    RB_LowImage.Opacity = 1;
                    RB_LowImage1.Opacity = 0;

                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnLowStakesClick" + ex1.Message);
            }
        }

        /// <summary>
        /// Toggles the medium-stakes filter, reading RB_MediumImage.
        /// </summary>
        void OnMediumStakesClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_MediumImage.Opacity == 1)
                {

                    LobbyFilters.b_MediumStakes = true;

                    RB_MediumImage.Opacity = 0;
                    RB_MediumImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_MediumStakes = false;

                    RB_MediumImage.Opacity = 1;
                    RB_MediumImage1.Opacity = 0;

                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnMediumStakesClick" + ex1.Message);
            }
        }


        /// <summary>
        /// Toggles the high-stakes filter, reading RB_HighImage.
        /// </summary>
        void OnHighStakesClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_HighImage.Opacity == 1)
                {

                    LobbyFilters.b_HighStakes = true;

                    RB_HighImage.Opacity = 0;
                    RB_HighImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_HighStakes = false;

                    RB_HighImage.Opacity = 1;
                    RB_HighImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnHighStakesClick" + ex1.Message);
            }
        }


        /// <summary>
        /// Toggles the private-table filter. Its default after a clear is false with
        /// RB_PrivatetblImage at 1, so the first click takes the true branch.
        /// </summary>
        void OnPrivateTblClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_PrivatetblImage.Opacity == 1)
                {

                    LobbyFilters.b_PrivateTbl = true;

                    RB_PrivatetblImage.Opacity = 0;
                    RB_PrivatetblImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_PrivateTbl = false;

                    RB_PrivatetblImage.Opacity = 1;
                    RB_PrivatetblImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnPrivateTblClick" + ex1.Message);
            }
        }

        /// <summary>
        /// Toggles the hide-full-tables filter, reading RB_HideTblImage. Like the other table
        /// options, it starts off after a clear.
        /// </summary>
        void OnHidefullTblClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_HideTblImage.Opacity == 1)
                {

                    LobbyFilters.b_HideFullTbl = true;

                    RB_HideTblImage.Opacity = 0;
                    RB_HideTblImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_HideFullTbl = false;

                    RB_HideTblImage.Opacity = 1;
                    RB_HideTblImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnHidefullTblClick" + ex1.Message);
            }
        }

        /// <summary>
        /// Toggles the hide-empty-tables filter, reading RB_HideEmpttblImage.
        /// </summary>
        void OnHideEmpTblClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_HideEmpttblImage.Opacity == 1)
                {

                    LobbyFilters.b_HideEmptyTbl = true;

                    RB_HideEmpttblImage.Opacity = 0;
                    RB_HideEmpttblImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_HideEmptyTbl = false;

                    RB_HideEmpttblImage.Opacity = 1;
                    RB_HideEmpttblImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnHideEmpTblClick" + ex1.Message);
            }
        }

        /// <summary>
        /// Toggles the bad-beats table filter, reading RB_BadTablImage.
        /// </summary>
        void OnBadBeatsTblClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_BadTablImage.Opacity == 1)
                {

                    LobbyFilters.b_BadBeatsTbl = true;

                    RB_BadTablImage.Opacity = 0;
                    RB_BadTablImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_BadBeatsTbl = false;

                    RB_BadTablImage.Opacity = 1;
                    RB_BadTablImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnBadBeatsTblClick" + ex1.Message);
            }
        }


        /// <summary>
        /// Toggles the anonymous-table filter, reading RB_AnotblImage.
        /// </summary>
        void OnAnonyamsTblClick(object sender, EventArgs args)
        {
            try
            {

                if (RB_AnotblImage.Opacity == 1)
                {

                    LobbyFilters.b_AnonymousTbl = true;

                    RB_AnotblImage.Opacity = 0;
                    RB_AnotblImage1.Opacity = 1;
                }

                else
                {
                    LobbyFilters.b_AnonymousTbl = false;

                    RB_AnotblImage.Opacity = 1;
                    RB_AnotblImage1.Opacity = 0;
                }




            }
            catch (Exception ex1)
            {
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnAnonyamsTblClick" + ex1.Message);
            }
        }


        /// <summary>
        /// Opens or closes the game section. UpGame and DownGame act as an arrow pair: UpGame at 1
        /// means the section is open. If neither image is at opacity 1, neither branch runs and
        /// nothing changes.
        /// </summary>
        void OnGameClick(object sender, EventArgs args)
        {
            try
            {

                // The section is open, so this branch closes it by showing the down arrow and
                // hiding the menu.
                if (UpGame.Opacity == 1)
                {
                    DownGame.Opacity = 1;
                    UpGame.Opacity = 0;
                    GameMenu.IsVisible = false;
                    // tornament13 is hidden both when the section closes and when it opens.
                    tornament13.IsVisible = false;
                }
                else if (DownGame.Opacity == 1)
                {
                    // The section is closed, so this branch opens it.
                    DownGame.Opacity = 0;
                    UpGame.Opacity = 1;
                    GameMenu.IsVisible = true;

                    // Opening the game section collapses the limit, players, stakes, others and
                    // game-type sections. Each has its arrows reset to "down" and its menu hidden,
                    // so only the game menu stays open after this click.
                    DownLimit.Opacity = 1;
                    UpLimit.Opacity = 0;
                    LimitMenu.IsVisible = false;

                    DownPlayers.Opacity = 1;
                    UpPlayers.Opacity = 0;
                    PlayersMenu.IsVisible = false;

                    DownStakes.Opacity = 1;
                    UpStakes.Opacity = 0;
                    StakesMenu.IsVisible = false;

                    DownOthers.Opacity = 1;
                    UpOthers.Opacity = 0;
                    OthersMenu.IsVisible = false;

                   // The game-type section is collapsed in the same way as the four sections
                   // before it.
                   DownGameType.Opacity = 1;
                    UpGameType.Opacity = 0;
                    GameTypeMenu.IsVisible = false;
                    tornament13.IsVisible = false;

                }
            }
            catch (Exception ex1)
            {
                // Logs only the message. The section's visibility may be left partly updated if a
                // step throws.
                UtilityClasses.ModCommon.TraceLog("Error MainLobbyFilter-OnGameClick" + ex1.Message);
            }
        }
    }
}
