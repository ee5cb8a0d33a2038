/*
 * Shows a popup where the user picks English or Hindi, with the pending choice held in a
 * ProfilePageViewModel that is also the binding context. On appearing, the stored language is
 * loaded into the view model and SetLangTab highlights the matching button pair. The English,
 * Hindi and reset handlers all route through SetLangTab, which changes only the view model's
 * SelectedLang. Nothing is persisted until OnSaveClick calls SaveLanguageSetting, which writes the
 * setting and replaces App.MultiLangCultureInfo. When opened with "Settings", extra controls are
 * shown and saving pushes a ConfirmLanguageSetting popup on top.
 */
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
    /// <summary>
    /// language popup.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// To know the Calling Screen
        /// </summary>
        private string callFrom;
        /// <summary>
        /// To know the Popup open
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// The vm
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// language popup constructor
        /// </summary>
        /// <param name="CallFrom"></param>
        public LanguagePopup(string CallFrom)
        {
            // vm is assigned as binding context before the XAML elements are created, so their
            // bindings attach to this view model instance.
            callFrom = CallFrom;
            BindingContext = vm;
            InitializeComponent();
        }
        /// <summary>
        /// To While popup is open
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The stored language overwrites SelectedLang each time the popup appears, so a
                // choice that was made but not saved is discarded when the popup is reopened.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
                // Only the exact string "Settings" shows the reset, back, save and note controls
                // and hides the background image; any other caller keeps the XAML defaults.
                if (callFrom == "Settings")
                {
                    IconReset.IsVisible = true;
                    ImgBackgroundImagePopup.IsVisible = false;
                    LblBack.IsVisible = true;
                    lblSaveButton.IsVisible = true;
                    LblLanguageNote.IsVisible = true;
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message);
            }
        }
        /// <summary>
        /// Handles the EnglishBtnClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }
        /// <summary>
        /// Handles the HindiBtnClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }
        /// <summary>
        /// Each language has two overlapping buttons, and one of each pair is made fully
        /// transparent, so the visible pair shows the selection. Any value other than "en" or "hi"
        /// (for example an empty stored language) changes neither the buttons nor SelectedLang.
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
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message);
            }
        }
        /// <summary>
        /// Handles the close Popup Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count check avoids popping an empty stack; PopAsync removes the topmost
                // popup, which is this one only when nothing has been pushed above it.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnBtnClosePopup " + ex.Message);
            }
        }
        /// <summary>
        /// Popup close button completed
        /// </summary> 
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Same close logic as OnBtnClosePopup, but raised by the touch effect and without the
            // try/catch.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Handles the ConfirmBtnClick
        /// </summary>
        public async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // Two 100 ms scale steps, to 0.6 and then to 0.7, run one after the other, and
                // saving starts only after both finish; any exception is swallowed silently.
                await btnConfirm.ScaleTo(0.6, 100);
                await btnConfirm.ScaleTo(0.7, 100);
                OnSaveClick();              
            }
            catch (Exception)
            {
            }
        }
        #region Save Click
        /// <summary>
        /// Handle to Completed
        /// </summary>
        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Unlike OnConfirm, the touch effect saves immediately without an animation.
                OnSaveClick();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message);
            }
        }
        /// <summary>
        /// To save the application language
        /// </summary>
        public async void OnSaveClick()
        {
            try
            {
                SaveLanguageSetting();
                // The setting is saved first, then for the Settings caller a confirmation popup is
                // pushed on top; this popup itself is not closed here.
                if (callFrom == "Settings")
                {
                    await PopupNavigation.Instance.PushAsync(new ConfirmLanguageSetting());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + ex.Message);
            }
        }
        /// <summary>
        /// Save Language Setting
        /// </summary>
        public void SaveLanguageSetting()
        {
            try
            {
                // Lang is written before the culture is built, so if new CultureInfo rejects the
                // name, the stored language has already changed even though the exception is only
                // logged.
                SettingsImplementationChanges.Lang = vm.SelectedLang;
                // ShowLangPopup is set to "NO" only when it is empty; any existing value is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }
                App.MultiLangCultureInfo = new CultureInfo(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// To Disable the Device Back Button
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        /// <summary>
        /// Handles the Rest button Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Reset only selects English in the view model and shows a toast whose text is
                // looked up by key; nothing is stored until save.
                SetLangTab("en");
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgLangSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message);
            }
        }
        /// <summary>
        /// To Know the Popup Close
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag is cleared whenever the popup leaves the screen, and other code can read it
            // because it is public.
            IsPageOpen = false;
        }
    }
}
