/*
 * Applies a chosen option for the second post-flop setting: the option string is stored on the
 * view model, and the percentage slider with its label is shown only for "% of Pot" and hidden for
 * "Disable". Every call then hides PostFSlide2, and any exception is logged instead of thrown.
 */
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
    public partial class GameSettingPopupPage : PopupPage
    {
        /// <summary>
        /// An unmatched option leaves vm.PostFlopS2 unchanged, but PostFSlide2 is still hidden.
        /// </summary>
        private void PostCommand2(dynamic ObjParameter)
        {
            try
            {
                if((ObjParameter == "Disable"))
                {
                    vm.PostFlopS2 = "Disable";
                    // The slider and its label always change visibility together.
                    if(PostFlop2Slider.IsVisible)
                    {
                        PostFlop2Slider.IsVisible = false;
                        lbelPostFlop2.IsVisible = false;
                    }
                }
                else if ((ObjParameter == "Min"))
                {
                    vm.PostFlopS2 = "Min";
                }
                else if ((ObjParameter == "1/2 Pot"))
                {
                    vm.PostFlopS2 = "1/2 Pot";
                }
                else if ((ObjParameter == "2/3 Pot"))
                {
                    vm.PostFlopS2 = "2/3 Pot";
                }
                else if ((ObjParameter == "3/4 Pot"))
                {
                    vm.PostFlopS2 = "3/4 Pot";
                }
                
                else if ((ObjParameter == "% of Pot"))
                {
                    vm.PostFlopS2 = "% of Pot";
                    // The preset sizes ("Min" and the pot fractions) leave the slider as it was.
                    if (!PostFlop2Slider.IsVisible)
                    {
                        PostFlop2Slider.IsVisible = true;
                        lbelPostFlop2.IsVisible = true;
                    }
                }
                // This runs after every branch, including when no option matched.
                HideRakeSlide6();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so any view-model or visibility change made
                // before the failure stays in place.
                ModCommon.TraceLog("Error Gamesetting-PostCommand2 " + ex.Message.ToString());
            }
        }

        void HideRakeSlide6()
        {
          
            PostFSlide2.IsVisible = false;

          
        }

    }
}
