/*
 * A Xamarin.Forms page for choosing between English and Hindi. Tapping a language button swaps the
 * opacities of a button pair and records the pending choice in the view model. Appearing reloads
 * the stored language. Saving copies the choice into the persisted settings and the app culture,
 * then replaces the main page with a login page that wraps the tab page. Exceptions in each
 * handler are caught and written to the trace log.
 */
using System;
using System.Globalization;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using BraroDex.Views.LOGIN;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePageIOS : ContentPage
    {
        string callFrom;
        public bool IsPageOpen = false;
        /// <summary>
        /// Per-page view model used as the binding context; its SelectedLang holds the unsaved
        /// choice until SaveLanguageSetting copies it out.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        
        public LanguagePageIOS(string CallFrom)
        {
            callFrom = CallFrom;
            // The binding context is assigned before InitializeComponent, so the bindings that the
            // XAML creates already see vm.
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Every time the page appears, the pending choice is reset to the stored language,
                // so a selection left unsaved on an earlier visit is dropped.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message);
            }
        }

        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }

        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }

        /// <summary>
        /// Each language has a pair of buttons, and exactly one of each pair is shown at opacity 1.
        /// For "hi", EnglishBtn and HindiBtn1 are shown while EnglishBtn1 and HindiBtn are hidden.
        /// Any code other than "en" or "hi" leaves the opacities and SelectedLang unchanged.
        /// </summary>
        private void SetLangTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "en")
                {
                    EnglishBtn.Opacity = 0;
                    EnglishBtn1.Opacity = 1;

                    HindiBtn.Opacity = 1;
                    HindiBtn1.Opacity = 0;

                    vm.SelectedLang = "en";
                }
                else if (StrBtnName == "hi")
                {
                    EnglishBtn.Opacity = 1;
                    EnglishBtn1.Opacity = 0;

                    HindiBtn.Opacity = 0;
                    HindiBtn1.Opacity = 1;

                    vm.SelectedLang = "hi";
                }
            }
            catch (Exception ex) 
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message);
            }
        }

        public async void OnConfirm(object sender,EventArgs args)
        {
            try
            {
                // The confirm button and the touch effect both go through OnSaveClick.
                OnSaveClick();
            }
            catch(Exception ex) { }
        }

        private void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message);
            }
        }

        public async void OnSaveClick()
        {
            try
            {
                // The language is saved before MainPage is replaced, so the new pages are built
                // under the new culture. SaveLanguageSetting catches its own errors, so navigation
                // still happens even if saving fails.
                SaveLanguageSetting();
                Application.Current.MainPage = new LoginPage(new BraroDex.Views.Lobby.MainTabPage());
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Language Settings-OnSaveClick " + ex.Message);
            }
        }

        public void SaveLanguageSetting()
        {
            try
            {
                SettingsImplementationChanges.Lang = vm.SelectedLang;

                // ShowLangPopup is written only while it holds the empty string, so any value it
                // already has is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }

                // The culture is built from the same code that was just stored, which is "en" or
                // "hi" when the value came from SetLangTab.
                App.MultiLangCultureInfo = new CultureInfo(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message);
            }
        }

        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Reset only moves the pending choice back to English. Nothing is persisted until
                // the user saves.
                SetLangTab("en");

                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgLangSettingReset"));
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag is cleared whenever the page leaves the screen.
            IsPageOpen = false;
        }
    }
}
