/*
 * Popup page for editing chat display preferences: dealer, player and winning-text colors, chat
 * font size, and whether emoticons are disabled. Each time it appears it copies stored values from
 * SettingsImplementationChanges into a ProfilePageViewModel that serves as the binding context,
 * and hides all four slide panels. The picker handlers act as toggles that keep at most one panel
 * open at a time. View-model values reach the stored settings through SaveChatSetting, called from
 * the save touch handler and from ResetSetting. The cancel and close handlers only pop the popup
 * stack.
 */
using System;
using BraroDex.ViewModels.Profile;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Abstractions;
using BraroDex.UtilityClasses;
using BraroDex.Localization;
using BraroDex.Views.Menu;
using static BraroDex.UtilityClasses.SettingsImplementationChanges;
using static BraroDex.UtilityClasses.ModCommon;
using static BraroDex.Services.BrarodexConstantsManager;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : PopupPage
    {
        /// <summary>
        /// One view model per popup instance, assigned as BindingContext before InitializeComponent
        /// runs; every handler below reads and writes this same object.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Only cleared in this class, in OnDisappearing; nothing here ever sets it to true.
        /// </summary>
        public bool IsPageOpen;
        public ChatSettingPopup()
        {            
            BindingContext = vm;            
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Empty or null stored colors fall back to defaults: dealer "#00ffff", player and
            // winning text "#FFFFFF". These are the same values ResetSetting writes. Font color,
            // font size and the emoticon flag are copied with no fallback.
            vm.SelectedDealerColor = string.IsNullOrEmpty(SettingsImplementationChanges.DColor) ? "#00ffff" : SettingsImplementationChanges.DColor;
            vm.SelectedPlayerColor = string.IsNullOrEmpty(SettingsImplementationChanges.PColor) ? "#FFFFFF" : SettingsImplementationChanges.PColor;
            vm.SelectedWinningTextColor = string.IsNullOrEmpty(SettingsImplementationChanges.WColor) ? "#FFFFFF" : SettingsImplementationChanges.WColor;
            vm.SelectedFontColor = SettingsImplementationChanges.FColor;
            vm.ChatFontSizeText = SettingsImplementationChanges.ChatFontSizeText;
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.DisableEmo = SettingsImplementationChanges.DisableEmoticons;

            // Panels are hidden on every appearance, so a panel left open during an earlier
            // showing does not come back open.
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;

            try
            {
                // Check and Uncheck are stacked, and opacity decides which is shown: exactly one
                // is at 1. OnDisableEmo and ResetSetting read Check.Opacity as the current state,
                // so it must match vm.DisableEmo, which is set here.
                if (vm.DisableEmo)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                }
                else
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;

                }
                // The font-size slide receives the label ("Small", "Medium" or "Large"), not the
                // numeric size.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnAppearing " + ex.Message);
            }
        }
        private void OnDealerChatPicker(object sender, EventArgs args)
        {
            try
            {
                // A second tap on the same picker closes its panel. Otherwise the panel opens and
                // the other three are hidden, so only one is visible.
                if (ColorPickerSlide1.IsVisible == true)
                    ColorPickerSlide1.IsVisible = false;
                else
                {
                    ColorPickerSlide1.IsVisible = true;
                    ColorPickerSlide1.DealerColorCommand += LoadColorSlide1;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
                    
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnDealerChatPicker " + ex.Message);
            }
        }
        private void OnPlayerChatPicker(object sender, EventArgs args)
        {
            try
            {
                // Same toggle pattern as the dealer picker, applied to the player color panel.
                if (ColorPickerSlide2.IsVisible == true)
                    ColorPickerSlide2.IsVisible = false;
                else
                {
                    ColorPickerSlide2.IsVisible = true;
                    ColorPickerSlide2.PlayerColorCommand += LoadColorSlide2;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
                   
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnPlayerChatPicker " + ex.Message);
            }
        }
        private void OnWinningTextPicker(object sender, EventArgs args)
        {
            try
            {
                // Same toggle pattern, applied to the winning-text color panel.
                if (ColorPickerSlide3.IsVisible == true)
                    ColorPickerSlide3.IsVisible = false;
                else
                {
                    ColorPickerSlide3.IsVisible = true;
                    ColorPickerSlide3.WinningColorCommand += LoadColorSlide3;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
                    
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnWinningTextPicker " + ex.Message);
            }
        }

        private void OnFontSizePicker(object sender, EventArgs args)
        {
            try
            {
                // Same toggle, but no command is subscribed, because the font slide reports its
                // choice through FontSizeCommand.
                if (FontSizeSLide.IsVisible == true)
                    FontSizeSLide.IsVisible = false;
                else
                {
                    FontSizeSLide.IsVisible = true;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                }
                   
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnFontSizePicker " + ex.Message);
            }
        }




        /// <summary>
        /// Maps a size label to a numeric size held as a string, for example "Medium" sets
        /// ChatFontSize to App.DefaultFontSize15.ToString() and ChatFontSizeText to "Medium". Any
        /// other value leaves the view model unchanged but still closes the slide.
        /// </summary>
        private void FontSizeCommand(dynamic ObjParameter)
        {
            try
            {
                if (ObjParameter == "Small")
                {
                    vm.ChatFontSize = App.DefaultFontSize12.ToString();
                    vm.ChatFontSizeText = "Small";
                }
                else if (ObjParameter == "Medium")
                {
                    vm.ChatFontSize = App.DefaultFontSize15.ToString();
                    vm.ChatFontSizeText = "Medium";
                }
                else if (ObjParameter == "Large")
                {
                    vm.ChatFontSize = App.DefaultFontSize18.ToString();
                    vm.ChatFontSizeText = "Large";
                }
                HideRakeSlide();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup FontSizeCommand " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Closes only the font-size panel; the color panels are unaffected.
        /// </summary>
        private void HideRakeSlide()
        {
            FontSizeSLide.IsVisible = false;
        }

        void OnDisableEmo(object sender, EventArgs args)
        {
            try
            {
                // Opacity 0 on Check means emoticons are currently enabled, so the tap switches to
                // disabled, and the reverse. Only the view model changes here; the stored setting
                // changes on save or reset.
                if (Check.Opacity == 0.0)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                    vm.DisableEmo = true;
                }
                else
                {
                    Uncheck.Opacity = 1;
                    Check.Opacity = 0;
                    vm.DisableEmo = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup OnDisableEmo " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies six view-model values into SettingsImplementationChanges. Each assignment is a
        /// separate write, so an exception partway through leaves the earlier ones stored; it is
        /// logged, not rethrown.
        /// </summary>
        public void SaveChatSetting()
        {
            try
            {
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
                SettingsImplementationChanges.ChatFontSizeText = vm.ChatFontSizeText;
                SettingsImplementationChanges.DisableEmoticons = vm.DisableEmo;
                SettingsImplementationChanges.ChatFontSize = vm.ChatFontSize;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup SaveChatSetting " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Closes every panel at once.
        /// </summary>
        void HideAllSlides(object sender, EventArgs args)
        {
            try
            {
                ColorPickerSlide1.IsVisible = false;
                ColorPickerSlide2.IsVisible = false;
                ColorPickerSlide3.IsVisible = false;                
                FontSizeSLide.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup HideAllSlides " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Pops without saving, so unsaved view-model edits are dropped; the next OnAppearing
        /// reloads from the stored settings. The count check avoids popping an empty stack, and
        /// PopAsync is not awaited.
        /// </summary>
        void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
           
        }

        /// <summary>
        /// Saves, shows a translated confirmation toast, then closes. SaveChatSetting catches its
        /// own exceptions, so the toast and close still run even if a write fails.
        /// </summary>
        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                SaveChatSetting();

              CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChatSettingSave"));

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
           catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup Handle_TouchCompleted " + ex.Message + ex.StackTrace);
            }
        }          

        /// <summary>
        /// Same as cancel: closes without saving.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {

            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                // Each chained assignment writes the default to both the stored setting and the
                // view model. Each slide's list is refreshed only after its setting has been
                // reset.
                vm.SelectedDealerColor = SettingsImplementationChanges.DColor = "#00ffff";
                ColorPickerSlide1.GetDColorList();

                vm.SelectedPlayerColor = SettingsImplementationChanges.PColor = "#FFFFFF";
                ColorPickerSlide2.GetPColorList();

                vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor = "#FFFFFF";
                ColorPickerSlide3.GetWTColorList();

                vm.ChatFontSizeText = "Small";
                vm.ChatFontSize = App.DefaultFontSize12.ToString();

                // Flips the emoticon state only when it is currently disabled; if it is already
                // enabled, there is nothing to change.
                if (Check.Opacity == 1.0)
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                    vm.DisableEmo = false;
                }

                // The font slide is reloaded with "Small" so its display matches the reset size.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);

                // Persists the reset immediately, including the font size and emoticon flag that
                // were set only on the view model, so the user does not need to press save.
                SaveChatSetting();

                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChatSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup ResetSetting " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Clears the open flag whichever way the popup closes: save, cancel, close or back.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();            
            IsPageOpen = false;
        }
        /// <summary>
        /// Returning false leaves the back press unhandled, so the default back behavior proceeds;
        /// no settings are saved on this path.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
