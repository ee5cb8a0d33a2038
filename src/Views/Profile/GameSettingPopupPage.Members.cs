using System;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;

namespace BraroDex.Views.Profile
{
    public partial class GameSettingPopupPage
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public bool IsPageOpen;
        private int BigBlindSlider2;
        private int BigBlind3Slider;

        public GameSettingPopupPage()
        {
            BindingContext = vm;
            InitializeComponent();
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

                SetTabs(string.IsNullOrEmpty(SettingsImplementationChanges.DefaultCreditSit) ? "CUSTOMCREDIT" : SettingsImplementationChanges.DefaultCreditSit);
                AllInBtn.Opacity = vm.IsAllIn ? 0 : 1;
                AllInBtn1.Opacity = vm.IsAllIn ? 1 : 0;
                AutoPostBtn.Opacity = vm.MuckPostBlindS ? 0 : 1;
                AutoPostBtn1.Opacity = vm.MuckPostBlindS ? 1 : 0;
                HideAllSlides(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-OnAppearing " + ex.Message);
            }
        }
    }
}
