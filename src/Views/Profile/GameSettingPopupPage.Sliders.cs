/*
 * Handles the game-setting popup's bet-size controls and its save, reset and close actions,
 * keeping the view model vm and the on-screen controls in step. Slider handlers round each new
 * slider value to a whole number and store it as text in vm's label properties. PostCommand4 and
 * SetTabs record a chosen option as a string in vm and toggle the related controls.
 * SaveGameSettings copies the vm values into SettingsImplementationChanges; the save button and
 * the reset handler both call it, and the reset first puts every option and slider back to its
 * default. The close handlers pop the popup without saving.
 */
using BraroDex.UtilityClasses;
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.ViewModels;
using Rg.Plugins.Popup.Pages;

namespace BraroDex.Views.Profile
{
    public partial class GameSettingPopupPage : PopupPage  
    {
        /// <summary>
        /// Maps the fourth post-flop choice onto vm.PostFlopS4. Only "Disable" and "% of Pot"
        /// change visibility: "Disable" hides the slider and its label, "% of Pot" shows them, and
        /// the fixed pot fractions leave them as they were. An unmatched value leaves PostFlopS4
        /// unchanged, but the slide panel is still hidden below.
        /// </summary>
        private void PostCommand4(dynamic ObjParameter)
        {
            try
            {
                // ObjParameter is dynamic, so when it holds a string these comparisons are
                // resolved at run time as string equality.
                if (ObjParameter == "Disable")
                {
                    vm.PostFlopS4 = "Disable";
                    if (PostFlop4Slider.IsVisible)
                    {
                        PostFlop4Slider.IsVisible = false;
                        lbelPostFlop4.IsVisible = false;
                    }
                }
                else if (ObjParameter == "Min")
                {
                    vm.PostFlopS4 = "Min";
                }
                else if (ObjParameter == "1/2 Pot")
                {
                    vm.PostFlopS4 = "1/2 Pot";
                }
                else if (ObjParameter == "2/3 Pot")
                {
                    vm.PostFlopS4 = "2/3 Pot";
                }
                else if (ObjParameter == "3/4 Pot")
                {
                    vm.PostFlopS4 = "3/4 Pot";
                }
                else if (ObjParameter == "% of Pot")
                {
                    vm.PostFlopS4 = "% of Pot";
                    if (PostFlop4Slider.IsVisible == false)
                    {
                        PostFlop4Slider.IsVisible = true;
                        lbelPostFlop4.IsVisible = true;
                    }
                }
                // Runs after every branch, including an unmatched value, so the fourth post-flop
                // panel closes after any choice.
                HideRakeSlide8();
            }
            catch (Exception e)
            {
                // Errors are logged rather than raised, so a failure keeps whatever steps already
                // ran.
                ModCommon.TraceLog("Error Gamesetting-PostCommand4 " + e.Message.ToString());
            }

        }
        /// <summary>
        /// Hides only the fourth post-flop panel, PostFSlide4, leaving the other seven as they are.
        /// </summary>
        private void HideRakeSlide8()
        {
            PostFSlide4.IsVisible = false;
        }

        /// <summary>
        /// Marks one of three credit tabs as selected by swapping the opacities of each tab's
        /// button pair. The selected tab shows its second button and hides its first, the other two
        /// tabs do the reverse, and the tab name is stored in vm.DefaultCreditForSit. Any other
        /// name changes nothing.
        /// </summary>
        private void SetTabs(string StrName)
        {
            try
            {
                if (StrName == "CUSTOMCREDIT")
                {
                    CustomCreditBtn.Opacity = 0;
                    CustomCreditBtn1.Opacity = 1;

                    SWMLBtn.Opacity = 1;
                    SWMLBtn1.Opacity = 0;

                    SWMaxLBtn.Opacity = 1;
                    SWMaxLBtn1.Opacity = 0;
                    vm.DefaultCreditForSit = "CUSTOMCREDIT";
                }
                else if (StrName == "SITMINILIMIT")
                {
                    CustomCreditBtn.Opacity = 1;
                    CustomCreditBtn1.Opacity = 0;

                    SWMLBtn.Opacity = 0;
                    SWMLBtn1.Opacity = 1;

                    SWMaxLBtn.Opacity = 1;
                    SWMaxLBtn1.Opacity = 0;
                    vm.DefaultCreditForSit = "SITMINILIMIT";
                }
                else if (StrName == "SITMAXLIMIT")
                {
                    CustomCreditBtn.Opacity = 1;
                    CustomCreditBtn1.Opacity = 0;

                    SWMLBtn.Opacity = 1;
                    SWMLBtn1.Opacity = 0;

                    SWMaxLBtn.Opacity = 0;
                    SWMaxLBtn1.Opacity = 1;
                    vm.DefaultCreditForSit = "SITMAXLIMIT";
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error BigBlind-SetTabs " + e.Message.ToString());
            }
        }


        private void PostFlop4SliderOnUpperValueChanged(object sender, ValueChangedEventArgs args)
        {
            try
            {
                // Convert.ToInt32 rounds a double to the nearest integer, sending halves to the
                // even neighbour, so 12.5 becomes 12 and 13.5 becomes 14, and the label then shows
                // "12" or "14".
                int newRake4 = Convert.ToInt32(args.NewValue);
                vm.lblPostFlop4 = newRake4.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error PostFlop4SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }

        private void PostFlop3SliderOnUpperValueChanged(object sender, ValueChangedEventArgs args)
        {
            try
            {
                int newRake3 = Convert.ToInt32(args.NewValue);
                // Same rounding as the fourth slider, written to vm.lblPostFlop3.
                vm.lblPostFlop3 = newRake3.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error PostFlop3SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }

        private void PostFlop2SliderOnUpperValueChanged(object sender, ValueChangedEventArgs args)
        {
            try
            {
                int newRake2 = Convert.ToInt32(args.NewValue);
                // Same rounding, written to vm.lblPostFlop2.
                vm.lblPostFlop2 = newRake2.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error PostFlop2SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }

        private void PostFlop1SliderOnUpperValueChanged(object sender, ValueChangedEventArgs args)
        {
            try
            {
                int newRake1 = Convert.ToInt32(args.NewValue);
                // Same rounding, written to vm.lblPostFlop1.
                vm.lblPostFlop1 = newRake1.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error PostFlop1SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }

        private void BigBlind4SliderOnUpperValueChanged(object sender, ValueChangedEventArgs args4)
        {
            try
            {
                int newPrice = Convert.ToInt32(args4.NewValue);
                // Same rounding as the post-flop sliders, written to vm.lblBigBlind4.
                vm.lblBigBlind4 = newPrice.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error BigBlind4SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }
      

        private void BigBlind3SliderValueChanged(object sender, ValueChangedEventArgs args3)
        {
            try
            {
                // Stores the rounded value in BigBlind3Slider, then converts that to text for
                // vm.lblBigBlind3.
                BigBlind3Slider = Convert.ToInt32(args3.NewValue);
                vm.lblBigBlind3 = BigBlind3Slider.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error BigBlind3SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }


        private void BigBlind2SliderValueChanged(object sender, ValueChangedEventArgs args2)
        {
            try
            {
                // Stores the rounded value in BigBlindSlider2, then converts that to text for
                // vm.lblBigBlind2.
                BigBlindSlider2 = Convert.ToInt32(args2.NewValue);
                vm.lblBigBlind2 = BigBlindSlider2.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error BigBlind2SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }

        private void BigBlind1SliderOnUpperValueChanged(object sender, ValueChangedEventArgs args1)
        {
            try
            {
                int newPrice = Convert.ToInt32(args1.NewValue);
                vm.lblBigBlind1 = newPrice.ToString();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error BigBlind1SliderOnUpperValueChanged " + e.Message.ToString());
            }
        }


        #region Set Min Max Values

        /// <summary>
        /// Expects text of the form "min/max"; for example "1/2" gives MinVolume 1 and MaxV 2.
        /// Without a '/', reading the second part throws and the error is logged after MinVolume
        /// has already been set. Any parts after the second are ignored.
        /// </summary>
        public void SetMinMaxBlinds(string MaxVolume)
        {
            try
            {
                string[] a = MaxVolume.Split('/');
                vm.MinVolume = Convert.ToDouble(a[0].ToString());
                vm.MaxV = Convert.ToDouble(a[1].ToString());
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error NewTable-SetMinMaxBlinds " + e.Message.ToString());
            }
        }

        #endregion

     

        private void OnBtnClosePopup(object sender, EventArgs args)
        {

            // The count check avoids popping when no popup is on the stack. The pop is not
            // awaited, so the handler returns before the close finishes, and the vm values are
            // left unsaved.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }
      
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Same guarded pop as OnBtnClosePopup, but any exception is swallowed without
                // logging.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception)
            {  }
        }

        /// <summary>
        /// Hides all eight option panels, four pre-flop and four post-flop, so that none stays
        /// open.
        /// </summary>
        private void HideAllSlides(object sender, EventArgs args)
        {
            try
            {
                PreFSlide1.IsVisible = false;
                PreFSlide2.IsVisible = false;
                PreFSlide3.IsVisible = false;
                PreFSlide4.IsVisible = false;

                PostFSlide1.IsVisible = false;
                PostFSlide2.IsVisible = false;
                PostFSlide3.IsVisible = false;
                PostFSlide4.IsVisible = false;

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Gamesetting-HideAllSlides " + e.Message.ToString());
            }
        }

        private void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Values are copied before the toast and before the popup closes. SaveGameSettings
                // catches and logs its own errors, so the toast and the close still run if saving
                // fails.
                SaveGameSettings();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGameSettingSave"));
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception e)
            { ModCommon.TraceLog("Error Gamesetting-Handle_TouchCompleted " + e.Message.ToString()); }
        }

        /// <summary>
        /// Copies each vm setting into the matching SettingsImplementationChanges property, with
        /// slider positions carried as their label strings. The assignments run in order, so an
        /// exception partway leaves the earlier ones copied and the later ones unchanged.
        /// </summary>
        public void SaveGameSettings()
        {
            try
            {
                SettingsImplementationChanges.APPLOGINSTATUS = vm.LoginStatus;
                SettingsImplementationChanges.DefaultCreditSit = vm.DefaultCreditForSit;
                SettingsImplementationChanges.IsAutopPostBlind = vm.MuckPostBlindS;
                SettingsImplementationChanges.AUTOMUCK = vm.MuckBlindS;
                SettingsImplementationChanges.PreFlopBtn1 = vm.PreFlop1;
                SettingsImplementationChanges.PreFlopBtn2 = vm.PreFlop2;
                SettingsImplementationChanges.PreFlopBtn3 = vm.PreFlop3;
                SettingsImplementationChanges.PreFlopBtn4 = vm.PreFlop4;
                SettingsImplementationChanges.PostFlopBtn1 = vm.PostFlopS1;
                SettingsImplementationChanges.PostFlopBtn2 = vm.PostFlopS2;
                SettingsImplementationChanges.PostFlopBtn3 = vm.PostFlopS3;
                SettingsImplementationChanges.PostFlopBtn4 = vm.PostFlopS4;
                SettingsImplementationChanges.PreRange1 = vm.lblBigBlind1;
                SettingsImplementationChanges.PreRange2 = vm.lblBigBlind2;
                SettingsImplementationChanges.PreRange3 = vm.lblBigBlind3;
                SettingsImplementationChanges.PreRange4 = vm.lblBigBlind4;
                SettingsImplementationChanges.PostRange1 = vm.lblPostFlop1;
                SettingsImplementationChanges.PostRange2 = vm.lblPostFlop2;
                SettingsImplementationChanges.PostRange3 = vm.lblPostFlop3;
                SettingsImplementationChanges.PostRange4 = vm.lblPostFlop4;
                SettingsImplementationChanges.IsAllIn = vm.IsAllIn;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Gamesetting-SaveGameSettings " + e.Message.ToString());
            }
        }
      
        public void OnResetClick(object sender, EventArgs args)
        {
            try
            {
                // Resets the credit tab first, which also sets vm.DefaultCreditForSit to
                // "CUSTOMCREDIT" for the save below.
                SetTabs("CUSTOMCREDIT");
                // All four pre-flop options return to "Big Blind" and all four post-flop options
                // to "% of Pot".
                vm.PreFlop1 = "Big Blind";
                vm.PreFlop2 = "Big Blind";
                vm.PreFlop3 = "Big Blind";
                vm.PreFlop4 = "Big Blind";

                vm.PostFlopS1 = "% of Pot";
                vm.PostFlopS2 = "% of Pot";
                vm.PostFlopS3 = "% of Pot";
                vm.PostFlopS4 = "% of Pot";


                // Each default is written to the vm label first and then parsed back into its
                // slider, so label and slider start from the same whole number: 2, 4, 6 and 10 for
                // the blind sliders.
                vm.lblBigBlind1 = "2";
                BigBlind1Slider.Value = Convert.ToInt32(vm.lblBigBlind1);
                vm.lblBigBlind2 = "4";
                BigBlind2Slider.Value = Convert.ToInt32(vm.lblBigBlind2);
                vm.lblBigBlind3 = "6";
                BigBlindSlider3.Value = Convert.ToInt32(vm.lblBigBlind3);
                vm.lblBigBlind4 = "10";
                BigBlind4Slider.Value = Convert.ToInt32(vm.lblBigBlind4);              

                // Post-flop slider defaults are 10, 30, 60 and 100, used with the "% of Pot" mode
                // set above.
                vm.lblPostFlop1 = "10";
                PostFlop1Slider.Value = Convert.ToInt32(vm.lblPostFlop1);
                vm.lblPostFlop2 = "30";
                PostFlop2Slider.Value = Convert.ToInt32(vm.lblPostFlop2);
                vm.lblPostFlop3 = "60";
                PostFlop3Slider.Value = Convert.ToInt32(vm.lblPostFlop3);
                vm.lblPostFlop4 = "100";
                PostFlop4Slider.Value = Convert.ToInt32(vm.lblPostFlop4);

                // All-in and auto-post are switched off only when currently on, judged by the
                // second button's opacity. When already off they are left alone and their vm
                // values are not written here.
                if (AllInBtn1.Opacity == 1)
                {
                    AllInBtn1.Opacity = 0;
                    AllInBtn.Opacity = 1;
                    vm.IsAllIn = false;
                }
                if (AutoPostBtn1.Opacity == 1)
                {
                    AutoPostBtn.Opacity = 1;
                    AutoPostBtn1.Opacity = 0;
                    vm.MuckPostBlindS = false;

                }
                // Saves at once, so a reset takes effect without pressing the save button, and the
                // toast confirms it.
                SaveGameSettings();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGameSettingReset"));
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameSetting-OnResetClick " + e.Message.ToString());
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears IsPageOpen after the base handling, whichever handler closed the popup.
            IsPageOpen = false;
        }

    }
}
