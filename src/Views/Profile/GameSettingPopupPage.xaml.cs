/*
 * Sets up the game-settings popup and loads saved settings into it each time it appears. One view
 * model is the binding context. OnAppearing copies stored values into it, pushes numeric range
 * strings into the sliders, selects the credit tab, sets the two-state toggle buttons and then
 * calls HideAllSlides. Tap handlers flip the auto-post and all-in flags and switch the credit tab,
 * and OnSlideClick toggles one bet-option panel. Choices made inside a panel reach the handlers
 * attached in the constructor.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using Xamarin.Forms;

namespace BraroDex.Views.Profile
{
    public partial class GameSettingPopupPage
    {
        /// <summary>
        /// One view model per page, shared by the bindings and every handler, so values the
        /// handlers write are the ones the bindings show.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public bool IsPageOpen;
        private int BigBlindSlider2;
        private int BigBlind3Slider;

        public GameSettingPopupPage()
        {
            // Set before InitializeComponent so bindings created while the XAML loads resolve
            // against vm.
            BindingContext = vm;
            InitializeComponent();
            PreFSlide1.BetButtonCommand += PrePostCommand1;
            PreFSlide2.BetButtonCommand += PrePostCommand2;
            PreFSlide3.BetButtonCommand += PrePostCommand3;
            PreFSlide4.BetButtonCommand += PrePostCommand4;
            PostFSlide1.BetButtonCommand += PostCommand1;
            PostFSlide2.BetButtonCommand += PostCommand2;
            PostFSlide3.BetButtonCommand += PostCommand3;
            PostFSlide4.BetButtonCommand += PostCommand4;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                vm.LoginStatus = SettingsImplementationChanges.APPLOGINSTATUS;
                vm.MuckPostBlindS = SettingsImplementationChanges.IsAutopPostBlind;
                vm.MuckBlindS = SettingsImplementationChanges.AUTOMUCK;
                vm.IsAllIn = SettingsImplementationChanges.IsAllIn;
                vm.PreFlop1 = SettingsImplementationChanges.PreFlopBtn1;
                vm.PreFlop2 = SettingsImplementationChanges.PreFlopBtn2;
                vm.PreFlop3 = SettingsImplementationChanges.PreFlopBtn3;
                vm.PreFlop4 = SettingsImplementationChanges.PreFlopBtn4;
                vm.PostFlopS1 = SettingsImplementationChanges.PostFlopBtn1;
                vm.PostFlopS2 = SettingsImplementationChanges.PostFlopBtn2;
                vm.PostFlopS3 = SettingsImplementationChanges.PostFlopBtn3;
                vm.PostFlopS4 = SettingsImplementationChanges.PostFlopBtn4;
                vm.lblBigBlind1 = SettingsImplementationChanges.PreRange1;
                vm.lblBigBlind2 = SettingsImplementationChanges.PreRange2;
                vm.lblBigBlind3 = SettingsImplementationChanges.PreRange3;
                vm.lblBigBlind4 = SettingsImplementationChanges.PreRange4;
                vm.lblPostFlop1 = SettingsImplementationChanges.PostRange1;
                vm.lblPostFlop2 = SettingsImplementationChanges.PostRange2;
                vm.lblPostFlop3 = SettingsImplementationChanges.PostRange3;
                vm.lblPostFlop4 = SettingsImplementationChanges.PostRange4;
                // The tuples are built after the assignments above, so each slider pairs with its
                // freshly loaded string. A string that fails to parse, such as an empty one,
                // leaves that slider's value unchanged, while "2.5" sets it to 2.5.
                foreach (var (ObjSlider, StrValue) in new[] { (BigBlind1Slider, vm.lblBigBlind1), (BigBlind2Slider, vm.lblBigBlind2), (BigBlindSlider3, vm.lblBigBlind3), (BigBlind4Slider, vm.lblBigBlind4),
                    (PostFlop1Slider, vm.lblPostFlop1), (PostFlop2Slider, vm.lblPostFlop2), (PostFlop3Slider, vm.lblPostFlop3), (PostFlop4Slider, vm.lblPostFlop4) })
                {
                    if (double.TryParse(StrValue, out double DblValue))
                        ObjSlider.Value = DblValue;
                }

                // A null or empty saved tab falls back to CUSTOMCREDIT.
                SetTabs(string.IsNullOrEmpty(SettingsImplementationChanges.DefaultCreditSit) ? "CUSTOMCREDIT" : SettingsImplementationChanges.DefaultCreditSit);
                // Each toggle is a pair of buttons with one at opacity 1 and the other at 0. For
                // example, IsAllIn true shows AllInBtn1 and hides AllInBtn.
                AllInBtn.Opacity = vm.IsAllIn ? 0 : 1;
                AllInBtn1.Opacity = vm.IsAllIn ? 1 : 0;
                AutoPostBtn.Opacity = vm.MuckPostBlindS ? 0 : 1;
                AutoPostBtn1.Opacity = vm.MuckPostBlindS ? 1 : 0;
                // Called after all values are loaded, so the panels are reset on every appearance.
                HideAllSlides(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-OnAppearing " + ex.Message);
            }
        }

        private void OnCreditTabClick(object sender, EventArgs args)
        {
            // The tap parameter names the tab. There is no try block here, so arguments that are
            // not TappedEventArgs, or a parameter that is not a string, throw a cast exception.
            SetTabs((string)((TappedEventArgs)args).Parameter);
        }

        private void OnAutoPostClick(object sender, EventArgs args)
        {
            // The flag and the shown button are updated together so they stay in agreement.
            vm.MuckPostBlindS = !vm.MuckPostBlindS;
            AutoPostBtn.Opacity = vm.MuckPostBlindS ? 0 : 1;
            AutoPostBtn1.Opacity = vm.MuckPostBlindS ? 1 : 0;
        }

        private void OnAllInClick(object sender, EventArgs args)
        {
            vm.IsAllIn = !vm.IsAllIn;
            AllInBtn.Opacity = vm.IsAllIn ? 0 : 1;
            AllInBtn1.Opacity = vm.IsAllIn ? 1 : 0;
        }

        /// <summary>A bet button's choice opens its options (PreFSlide1-4, PostFSlide1-3), as OnPostFlop4Click does for the last one.</summary>
        private void OnSlideClick(object sender, EventArgs args)
        {
            try
            {
                var ObjSlide = this.FindByName<View>((string)((TappedEventArgs)args).Parameter);
                // Read before HideAllSlides runs, so the toggle uses the panel's state at the
                // moment of the tap rather than its state after the reset.
                bool IsShow = !ObjSlide.IsVisible;
                HideAllSlides(sender, args);
                ObjSlide.IsVisible = IsShow;
            }
            catch (Exception ex)
            {
                // Any failure is logged, such as a parameter that names no element, and the
                // remaining steps are skipped.
                ModCommon.TraceLog("Error Gamesetting-OnSlideClick " + ex.Message);
            }
        }
    }
}
