/*
 * Handles choices from the fourth pre-flop and the first post-flop bet-option panels. Each handler
 * receives the chosen option as a dynamic value and writes the matching label into the view model.
 * It shows the amount slider and its label only for the option that needs a custom amount, then
 * hides the panel. The constructor attaches these handlers to the panels' BetButtonCommand, and
 * any exception is written to the trace log instead of propagating.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroDex.Views.Profile
{
    public partial class GameSettingPopupPage : PopupPage
    {
        #region PRIVATE METHOD
        private void PrePostCommand4(dynamic ObjParameter)
        {
            try
            {
                // A value matching no branch changes neither the view model nor the slider, but
                // the panel is still hidden at the end.
                if (ObjParameter == "Disable")
                {
                    vm.PreFlop4 = "Disable";

                    if (BigBlind4Slider.IsVisible == true)
                    {
                        BigBlind4Slider.IsVisible = false;
                        lbelBigBlind4.IsVisible = false;
                    }
                }
                else if (ObjParameter == "Min")
                {
                    // Min leaves the slider's visibility as it was; only Disable hides it and
                    // BigBlind shows it.
                    vm.PreFlop4 = "Min";
                }
                else if (ObjParameter == "BigBlind")
                {
                    // The incoming option is BigBlind, but the stored label has a space, so the
                    // view model holds Big Blind.
                    vm.PreFlop4 = "Big Blind";
                    if (BigBlind4Slider.IsVisible == false)
                    {
                        BigBlind4Slider.IsVisible = true;
                        lbelBigBlind4.IsVisible = true;
                    }
                }
                // Runs after every branch, so picking any option closes the panel.
                HideRakeSlide4();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-PrePostCommand4 " + ex.Message.ToString());
            }
        }

        private void HideRakeSlide4()
        {
            PreFSlide4.IsVisible = false;
        }

        private void PostCommand1(dynamic ObjParameter)
        {
            try
            {
                if (ObjParameter == "Disable")
                {
                    vm.PostFlopS1 = "Disable";

                    if (PostFlop1Slider.IsVisible == true)
                    {
                        PostFlop1Slider.IsVisible = false;
                        lbelPostFlop1.IsVisible = false;
                    }
                }
                else if (ObjParameter == "Min")
                {
                    vm.PostFlopS1 = "Min";
                }
                else if (ObjParameter == "1/2 Pot")
                {
                    vm.PostFlopS1 = "1/2 Pot";
                }
                else if (ObjParameter == "2/3 Pot")
                {
                    vm.PostFlopS1 = "2/3 Pot";
                }
                else if (ObjParameter == "3/4 Pot")
                {
                    vm.PostFlopS1 = "3/4 Pot";
                }
                else if (ObjParameter == "% of Pot")
                {
                    // Only this option shows the slider, for a custom percentage; the fixed
                    // fractions above keep whatever visibility the slider already had.
                    vm.PostFlopS1 = "% of Pot";
                    if (PostFlop1Slider.IsVisible == false)
                    {
                        PostFlop1Slider.IsVisible = true;
                        lbelPostFlop1.IsVisible = true;
                    }
                }
                HideRakeSlide5();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-PostCommand1 " + ex.Message.ToString());
            }
        }

        private void HideRakeSlide5()
        {
            PostFSlide1.IsVisible = false;
        }
        #endregion
    }
}
