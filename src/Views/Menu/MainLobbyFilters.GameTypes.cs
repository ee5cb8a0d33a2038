/*
 * Handles taps on the lobby filter panel, where five section headers (limit, game type, players,
 * stakes and others) open their dropdown menus one at a time, and the game-variant rows toggle a
 * check mark and write a matching flag on LobbyFilters. No separate state is kept: each header has
 * an Up/Down image pair whose Opacity (1 or 0) records whether its menu is open, and each variant
 * has two images whose opacities record whether it is checked. Opening a header resets every other
 * header's images and hides its menu, and also hides GameMenu, which none of these handlers opens.
 * tornament13 is shown only when the Others section opens and is hidden by every other header
 * action. Exceptions are caught in each tap handler and written to the trace log.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.Signals;
using BraroDex.Base.Models.NoLimitSetting;
using BraroDex.Base.Settings;
using BraroDex.Models;
using BraroDex.Base.UtilityClasses;
using Xamarin.Forms;
using BraroDex.Base.Models;
using BraroDex.UtilityClasses.Config;
using BraroDex.Base.Api.MainCategory;
using Common;
using BraroDex.Base.Localization;
using Grid = Xamarin.Forms.Grid;
using Label = Xamarin.Forms.Label;
using Xamarin.Forms.Xaml;
using BraroDex.Animations;
using Xamarin.Forms.PlatformConfiguration;

namespace BraroDex.Views.Menu
{
    public partial class MainLobbyFilters : ContentView
    {  
        /// <summary>
        /// Toggles the limit menu, using UpLimit and DownLimit as its open/closed marker: UpLimit
        /// at 1 means open, DownLimit at 1 means closed.
        /// </summary>
        private void OnLimitClick(object sender, EventArgs args)
        {
            try
            {
                // The open state is checked first, so a second tap on an open header closes it
                // rather than reopening it.
                if (UpLimit.Opacity == 1)
                {
                    DownLimit.Opacity = 1;
                    UpLimit.Opacity = 0;
                    LimitMenu.IsVisible = false;
                    tornament13.IsVisible = false;

                }
                else
                {
                    // Opening needs DownLimit at exactly 1; if both images were at 0 the tap does
                    // nothing, so any code that sets these opacities must keep exactly one of the
                    // pair at 1.
                    if (DownLimit.Opacity == 1)
                    {
                        DownLimit.Opacity = 0;
                        UpLimit.Opacity = 1;
                        LimitMenu.IsVisible = true;
                        // Every other section is forced to its closed look (Down at 1, Up at 0,
                        // menu hidden), so at most one dropdown is visible after this tap. A new
                        // section added to the panel has to be reset here and in each sibling
                        // handler too.
                        GameMenu.IsVisible = false;
                        DownGame.Opacity = 1;
                        UpGame.Opacity = 0;
                        DownPlayers.Opacity = 1;
                        UpPlayers.Opacity = 0;
                        PlayersMenu.IsVisible = false;
                        DownStakes.Opacity = 1;
                        UpStakes.Opacity = 0;
                        StakesMenu.IsVisible = false;
                        DownOthers.Opacity = 1;
                        UpOthers.Opacity = 0;
                        OthersMenu.IsVisible = false;
                        DownGameType.Opacity = 1;
                        UpGameType.Opacity = 0;
                        GameTypeMenu.IsVisible = false;
                        // Hidden here because only the Others section shows tornament13.
                        tornament13.IsVisible = false;
                    }

                }
            }


            catch (Exception ex)
            {
                // Only the exception message is logged here, not the stack trace that the variant
                // handlers add.
                ModCommon.TraceLog("Error MainLobbyFilter-OnGameClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same open/close toggle as the limit header, driven by the UpGameType/DownGameType pair
        /// and showing GameTypeMenu.
        /// </summary>
        private void OnGameTypeClick(object sender, EventArgs args)
        {
            try
            {
                if (UpGameType.Opacity == 1)
                {
                    DownGameType.Opacity = 1;
                    UpGameType.Opacity = 0;
                    GameTypeMenu.IsVisible = false;
                    tornament13.IsVisible = false;

                }
                else
                {
                    // As with the other headers, a pair with both images at 0 blocks opening,
                    // because neither branch matches.
                    if (DownGameType.Opacity == 1)
                    {
                        DownGameType.Opacity = 0;
                        UpGameType.Opacity = 1;
                        GameTypeMenu.IsVisible = true;
                        // Closes GameMenu and the players, stakes, others and limit sections, so
                        // the game type menu is the only one left open.
                        GameMenu.IsVisible = false;
                        DownGame.Opacity = 1;
                        UpGame.Opacity = 0;
                        DownPlayers.Opacity = 1;
                        UpPlayers.Opacity = 0;
                        PlayersMenu.IsVisible = false;
                        DownStakes.Opacity = 1;
                        UpStakes.Opacity = 0;
                        StakesMenu.IsVisible = false;
                        DownOthers.Opacity = 1;
                        UpOthers.Opacity = 0;
                        OthersMenu.IsVisible = false;
                        DownLimit.Opacity = 1;
                        UpLimit.Opacity = 0;
                        LimitMenu.IsVisible = false;
                        tornament13.IsVisible = false;
                    }

                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnMoneyClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The two images act as a checkbox: RB_TGameImage visible means unchecked and
        /// RB_TGameImage1 visible means checked. The tap flips both images and sets
        /// LobbyFilters.b_TexasTbl to match.
        /// </summary>
        private void OnTexasClick(object sender, EventArgs args)
        {
            try
            {
                // Trace: flag false with images 1/0; a tap sets the flag true and images 0/1; a
                // second tap goes back to false and 1/0. If both images start at 0, the else
                // branch runs and restores the unchecked look with the flag false.
                if (RB_TGameImage.Opacity == 1)
                {
                    // The flag is written before the images, so it is already set by the time the
                    // opacities change.
                    LobbyFilters.b_TexasTbl = true;
                    RB_TGameImage.Opacity = 0;
                    RB_TGameImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_TexasTbl = false;
                    RB_TGameImage.Opacity = 1;
                    RB_TGameImage1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnTexasClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_TexasRITImage pair, writing LobbyFilters.b_TexasRITTbl.
        /// </summary>
        private void OnTexasRITClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_TexasRITImage.Opacity == 1)
                {
                    LobbyFilters.b_TexasRITTbl = true;
                    RB_TexasRITImage.Opacity = 0;
                    RB_TexasRITImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_TexasRITTbl = false;
                    RB_TexasRITImage.Opacity = 1;
                    RB_TexasRITImage1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnTexasRITClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_OmahaImage pair, writing LobbyFilters.b_OmahaTbl.
        /// </summary>
        private void OnOmahaClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_OmahaImage.Opacity == 1)
                {
                    LobbyFilters.b_OmahaTbl = true;
                    RB_OmahaImage.Opacity = 0;
                    RB_OmahaImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_OmahaTbl = false;
                    RB_OmahaImage.Opacity = 1;
                    RB_OmahaImage1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnTexasRITClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_OmahaRITImage pair, writing LobbyFilters.b_OmahaRITTbl.
        /// </summary>
        private void OnOmahaRITClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_OmahaRITImage.Opacity == 1)
                {
                    LobbyFilters.b_OmahaRITTbl = true;
                    RB_OmahaRITImage.Opacity = 0;
                    RB_OmahaRITImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_OmahaRITTbl = false;
                    RB_OmahaRITImage.Opacity = 1;
                    RB_OmahaRITImage1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmahaRITClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_Omaha5Card pair, writing LobbyFilters.b_Omaha5CardTbl.
        /// </summary>
        private void OnOmaha5CardClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_Omaha5Card.Opacity == 1)
                {
                    LobbyFilters.b_Omaha5CardTbl = true;
                    RB_Omaha5Card.Opacity = 0;
                    RB_Omaha5Card1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_Omaha5CardTbl = false;
                    RB_Omaha5Card.Opacity = 1;
                    RB_Omaha5Card1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmaha5CardClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_Omaha5CardRIT pair, writing
        /// LobbyFilters.b_Omaha5CardRITTbl.
        /// </summary>
        private void OnOmaha5CardRITClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_Omaha5CardRIT.Opacity == 1)
                {
                    LobbyFilters.b_Omaha5CardRITTbl = true;
                    RB_Omaha5CardRIT.Opacity = 0;
                    RB_Omaha5CardRIT1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_Omaha5CardRITTbl = false;
                    RB_Omaha5CardRIT.Opacity = 1;
                    RB_Omaha5CardRIT1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmaha5CardRITClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_Omaha6Card pair, writing LobbyFilters.b_Omaha6CardTbl.
        /// </summary>
        private void OnOmaha6CardClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_Omaha6Card.Opacity == 1)
                {
                    LobbyFilters.b_Omaha6CardTbl = true;
                    RB_Omaha6Card.Opacity = 0;
                    RB_Omaha6Card1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_Omaha6CardTbl = false;
                    RB_Omaha6Card.Opacity = 1;
                    RB_Omaha6Card1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmaha6CardClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle, but the checked image is named RB_Omaha6Card1RIT and the flag is
        /// LobbyFilters.b_Omaha6CardTblRITTbl. Both names must match their declarations exactly.
        /// </summary>
        private void OnOmaha6CardRITClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_Omaha6CardRIT.Opacity == 1)
                {
                    LobbyFilters.b_Omaha6CardTblRITTbl = true;
                    RB_Omaha6CardRIT.Opacity = 0;
                    RB_Omaha6Card1RIT.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_Omaha6CardTblRITTbl = false;
                    RB_Omaha6CardRIT.Opacity = 1;
                    RB_Omaha6Card1RIT.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmaha5CardRITClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_Omaha7Card pair, writing LobbyFilters.b_Omaha7CardTbl.
        /// </summary>
        private void OnOmaha7CardClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_Omaha7Card.Opacity == 1)
                {
                    LobbyFilters.b_Omaha7CardTbl = true;
                    RB_Omaha7Card.Opacity = 0;
                    RB_Omaha7Card1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_Omaha7CardTbl = false;
                    RB_Omaha7Card.Opacity = 1;
                    RB_Omaha7Card1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmaha7CardClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle, with the checked image named RB_Omaha7Card1RIT and the flag named
        /// LobbyFilters.b_Omaha7CardTblRITTbl.
        /// </summary>
        private void OnOmaha7CardRITClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_Omaha7CardRIT.Opacity == 1)
                {
                    LobbyFilters.b_Omaha7CardTblRITTbl = true;
                    RB_Omaha7CardRIT.Opacity = 0;
                    RB_Omaha7Card1RIT.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_Omaha7CardTblRITTbl = false;
                    RB_Omaha7CardRIT.Opacity = 1;
                    RB_Omaha7Card1RIT.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmaha5CardRITClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Same checkbox toggle for the RB_CobraCard pair, writing LobbyFilters.b_CobraTbl.
        /// </summary>
        private void OnCobraClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_CobraCard.Opacity == 1)
                {
                    LobbyFilters.b_CobraTbl = true;
                    RB_CobraCard.Opacity = 0;
                    RB_CobraCard1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_CobraTbl = false;
                    RB_CobraCard.Opacity = 1;
                    RB_CobraCard1.Opacity = 0;
                }
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error OnOmaha5CardRITClick " + exc.Message.ToString() + exc.StackTrace);
            }
        }

        /// <summary>
        /// Toggles the players menu with the UpPlayers/DownPlayers pair. Unlike the other headers,
        /// it closes the sibling sections before opening its own.
        /// </summary>
        private void OnPlayersClick(object sender, EventArgs args)
        {
            try
            {
                if (UpPlayers.Opacity == 1)
                {
                    DownPlayers.Opacity = 1;
                    UpPlayers.Opacity = 0;
                    PlayersMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
                else
                {
                    // The order makes no difference here: every property is set on the UI thread
                    // with no read in between, so the final state is the same as in the other
                    // headers.
                    if (DownPlayers.Opacity == 1)
                    {
                        GameMenu.IsVisible = false;
                        DownGame.Opacity = 1;
                        UpGame.Opacity = 0;
                        DownStakes.Opacity = 1;
                        UpStakes.Opacity = 0;
                        StakesMenu.IsVisible = false;
                        DownOthers.Opacity = 1;
                        UpOthers.Opacity = 0;
                        OthersMenu.IsVisible = false;
                        DownLimit.Opacity = 1;
                        UpLimit.Opacity = 0;
                        LimitMenu.IsVisible = false;
                        // The players section is opened only after the others are reset, which
                        // leaves it as the single open menu.
                        DownPlayers.Opacity = 0;
                        UpPlayers.Opacity = 1;
                        PlayersMenu.IsVisible = true;
                        DownGameType.Opacity = 1;
                        UpGameType.Opacity = 0;
                        GameTypeMenu.IsVisible = false;
                        tornament13.IsVisible = false;
                    }

                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnMoneyClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the stakes menu with the UpStakes/DownStakes pair, closing the other sections
        /// when it opens.
        /// </summary>
        private void OnStakesClick(object sender, EventArgs args)
        {
            try
            {
                // A tap on an already open stakes header closes it and hides tornament13.
                if (UpStakes.Opacity == 1)
                {
                    DownStakes.Opacity = 1;
                    UpStakes.Opacity = 0;
                    StakesMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
                else
                {
                    if (DownStakes.Opacity == 1)
                    {
                        DownStakes.Opacity = 0;
                        UpStakes.Opacity = 1;
                        StakesMenu.IsVisible = true;
                        // Resets GameMenu and the players, others, limit and game type sections to
                        // their closed look.
                        GameMenu.IsVisible = false;
                        DownGame.Opacity = 1;
                        UpGame.Opacity = 0;
                        DownPlayers.Opacity = 1;
                        UpPlayers.Opacity = 0;
                        PlayersMenu.IsVisible = false;
                        DownOthers.Opacity = 1;
                        UpOthers.Opacity = 0;
                        OthersMenu.IsVisible = false;
                        DownLimit.Opacity = 1;
                        UpLimit.Opacity = 0;
                        LimitMenu.IsVisible = false;
                        DownGameType.Opacity = 1;
                        UpGameType.Opacity = 0;
                        GameTypeMenu.IsVisible = false;
                        tornament13.IsVisible = false;
                    }

                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnStakesClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the others menu. This is the only header that shows tornament13 as part of its
        /// open state.
        /// </summary>
        private void OnOtherClick(object sender, EventArgs args)
        {
            try
            {
                // Closing the others section also hides tornament13, so that element never
                // outlives its menu.
                if (UpOthers.Opacity == 1)
                {
                    DownOthers.Opacity = 1;
                    UpOthers.Opacity = 0;
                    OthersMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
                else
                {
                    if (DownOthers.Opacity == 1)
                    {
                        DownOthers.Opacity = 0;
                        UpOthers.Opacity = 1;
                        OthersMenu.IsVisible = true;
                        GameMenu.IsVisible = false;
                        DownGame.Opacity = 1;
                        UpGame.Opacity = 0;
                        DownPlayers.Opacity = 1;
                        UpPlayers.Opacity = 0;
                        PlayersMenu.IsVisible = false;
                        DownStakes.Opacity = 1;
                        UpStakes.Opacity = 0;
                        StakesMenu.IsVisible = false;
                        DownLimit.Opacity = 1;
                        UpLimit.Opacity = 0;
                        LimitMenu.IsVisible = false;
                        DownGameType.Opacity = 1;
                        UpGameType.Opacity = 0;
                        GameTypeMenu.IsVisible = false;
                        // tornament13 becomes visible together with OthersMenu. Any later tap on a
                        // different header hides it again.
                        tornament13.IsVisible = true;

                    }

                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnOtherClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs for every property change raised on this view. CallerMemberName fills propertyName
        /// with the caller's member name when no argument is passed.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            if (myfag)
            {
                if (filters.IsFocused)
                {

                }
            }
            // Passing the name to the base keeps the normal change notification going, so bindings
            // and PropertyChanged subscribers are still told about the change.
            base.OnPropertyChanged(propertyName);

        }


        public static void test()
        {
        }

        /// <summary>
        /// Passes removal straight to ContentView, so child removal works the same as in the base
        /// view.
        /// </summary>
        protected override void OnChildRemoved(Element child)
        {
            base.OnChildRemoved(child);
        }
    }
}
