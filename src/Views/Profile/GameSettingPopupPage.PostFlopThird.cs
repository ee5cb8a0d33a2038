/*
 * Applies the third post-flop bet-size choice from the game settings popup: the chosen string goes
 * to the view model, "% of Pot" shows the slider and label, "Disable" hides them, and PostFSlide3
 * is then hidden. Exceptions are only logged.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace BraroDex.Views.Profile
{
    public partial class GameSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
		private void PostCommand3(object ObjParameter)
		{
			try
			{			
				// Casting to dynamic makes each == compare string values at runtime; a non-string
				// parameter can throw here and reach the catch.
				if ((dynamic)ObjParameter == "Disable")
				{
					vm.PostFlopS3 = "Disable";
					if (PostFlop3Slider.IsVisible == true) { 
					PostFlop3Slider.IsVisible = false;
					lbelPostFlop3.IsVisible = false;
					}
				}
				else if ((dynamic)ObjParameter == "Min")
				{
					vm.PostFlopS3 = "Min";
				}
				else if ((dynamic)ObjParameter == "1/2 Pot")
				{
					vm.PostFlopS3 = "1/2 Pot";
				}
				else if ((dynamic)ObjParameter == "2/3 Pot")
				{
					vm.PostFlopS3 = "2/3 Pot";
				}
				else if ((dynamic)ObjParameter == "3/4 Pot")
				{
					vm.PostFlopS3 = "3/4 Pot";
				}
				else if ((dynamic)ObjParameter == "% of Pot")
				{
					vm.PostFlopS3 = "% of Pot";
					
					if (PostFlop3Slider.IsVisible == false) {
						PostFlop3Slider.IsVisible = true;
						lbelPostFlop3.IsVisible = true;
					}
					
				}
				// Reached even for unmatched values, which leave PostFlopS3 unchanged.
				HideRakeSlide7();
			}
			catch (Exception ex)
			{
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Gamesetting-PostCommand3 " + ex.Message.ToString());
			}
		}	
		
		private void HideRakeSlide7()
        {
			PostFSlide3.IsVisible = false;
        }
    }
}
