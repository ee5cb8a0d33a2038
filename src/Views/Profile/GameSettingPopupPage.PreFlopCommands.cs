namespace BraroDex.Views.Profile
{
	public partial class GameSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage
	{
		/// <summary>
		/// Toggles PostFSlide4. Opening it closes the other seven slides so at most one panel
		/// shows; closing it leaves the rest as they are.
		/// </summary>
		void OnPostFlop4Click (object sender, global::System.EventArgs args)
		{
			try
			{
				if (PostFSlide4.IsVisible)
				{
					PostFSlide4.IsVisible = false;
				}
				else
				{
					PostFSlide4.IsVisible = true;
					PreFSlide1.IsVisible = false;
					PreFSlide2.IsVisible = false;
					PreFSlide3.IsVisible = false;
					PreFSlide4.IsVisible = false;
					PostFSlide1.IsVisible = false;
					PostFSlide2.IsVisible = false;
					PostFSlide3.IsVisible = false;
				}
			}
			catch (global::System.Exception exception)
			{
				// Errors are logged and swallowed, so they never propagate out of the click
				// handler.
				UtilityClasses.ModCommon.TraceLog("Error BigBlind-OnPostFlop4Click " + exception.Message.ToString());
			}
		}
		/// <summary>
		/// ObjParameter is compared as a string at runtime. Any value other than "Disable", "Min"
		/// or "BigBlind" changes nothing and leaves PreFSlide1 open.
		/// </summary>
		void PrePostCommand1 (dynamic ObjParameter)
		{
			try
			{
				if(ObjParameter == "Disable")
				{
					vm.PreFlop1 = "Disable";
					if (BigBlind1Slider.IsVisible)
					{
						BigBlind1Slider.IsVisible = false;
						lbelBigBlind1.IsVisible = false;
					}
					HideRakeSlide();
				}
				else if(ObjParameter == "Min")
				{
					// "Min" keeps the slider and label at their current visibility.
					vm.PreFlop1 = "Min";
					HideRakeSlide();
				}
				else if (ObjParameter == "BigBlind")
				{
					// The stored value has a space ("Big Blind"), although the parameter is
					// "BigBlind".
					vm.PreFlop1 = "Big Blind";
					if (!BigBlind1Slider.IsVisible)
					{
						BigBlind1Slider.IsVisible = true;
						lbelBigBlind1.IsVisible = true;
					}
					HideRakeSlide();
				}
			}
			catch (global::System.Exception exception)
			{
				UtilityClasses.ModCommon.TraceLog("Error Gamesetting-PrePostCommand1 " + exception.Message.ToString());
			}
		}
        private void HideRakeSlide()
        {
            PreFSlide1.IsVisible = false;
        }
        void PrePostCommand2 (dynamic ObjParameter)
		{
			try
			{
				if (ObjParameter == "Disable")
				{
					vm.PreFlop2 = "Disable";
					if (BigBlind2Slider.IsVisible)
					{
						BigBlind2Slider.IsVisible = false;
						lbelBigBlind2.IsVisible = false;
					}
				}
				else if (ObjParameter == "Min")
				{
					vm.PreFlop2 = "Min";
				}
				else if (ObjParameter == "BigBlind")
				{
					vm.PreFlop2 = "Big Blind";
					if (!BigBlind2Slider.IsVisible)
					{
						BigBlind2Slider.IsVisible = true;
						lbelBigBlind2.IsVisible = true;
					}
				}
                // Runs for every parameter, unlike in PrePostCommand1, so even an unrecognized
                // value closes PreFSlide2.
                HideRakeSlide2();
            }
            catch (global::System.Exception exception)
			{
				UtilityClasses.ModCommon.TraceLog("Error Gamesetting-PrePostCommand2 " + exception.Message.ToString());
			}
		}
        private void HideRakeSlide2()
        {
            PreFSlide2.IsVisible = false;
        }
        void PrePostCommand3 (dynamic ObjParameter)
		{
			try
			{
				if (ObjParameter == "Disable")
				{
					vm.PreFlop3 = "Disable";
					if (BigBlindSlider3.IsVisible)
					{
						BigBlindSlider3.IsVisible = false;
						lbelBigBlind3.IsVisible = false;
					}
				}
				else if (ObjParameter == "Min")
				{
					vm.PreFlop3 = "Min";
				}
				else if (ObjParameter == "BigBlind")
				{
					vm.PreFlop3 = "Big Blind";
					if (!BigBlindSlider3.IsVisible)
					{
						BigBlindSlider3.IsVisible = true;
						lbelBigBlind3.IsVisible = true;
					}
				}
                HideRakeSlide3();
            }
            catch (global::System.Exception exception)
			{
				UtilityClasses.ModCommon.TraceLog("Error Gamesetting-PrePostCommand3 " + exception.Message.ToString());
			}
		}
        private void HideRakeSlide3()
        {
            PreFSlide3.IsVisible = false;
        }
    }
}
