/*
 * Shows a popup that edits four general settings kept in SettingsImplementationChanges: disable
 * popup, enable sponsor, block invitation and the language popup flag. When the page appears, it
 * copies each stored value into the view model. Each setting has two overlapping buttons, and the
 * code shows one by setting its opacity to 1 and hides the other with 0. Each click handler reads
 * which button is visible, then swaps the two opacities and updates the matching view model value,
 * so opacity is the state the toggles depend on. Nothing is stored until the save touch or reset
 * calls SaveGeneralSetting; cancel and close only pop the popup.
 */
using BraroDex.LanguageHelpers;
using BraroDex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Created once for each page instance; it is both the binding context and the holder of
        /// edits that are not yet saved.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        /// <summary>
        /// Cleared in OnDisappearing; this class never sets it to true.
        /// </summary>
        public bool IsPageOpen;

        public GeneralSettingPopupPage()
		{
            // Assigned before InitializeComponent so the XAML bindings resolve against vm as soon
            // as the page loads.
            this.BindingContext = vm;
			InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                //General Settings
                //Disable Popup
                this.vm.IsDisablePopup = SettingsImplementationChanges.IsDisablePopup;
                // The button whose name ends in 1 stands for the on state: if IsDisablePopup is
                // true, DisableBtn1 gets 1 and DisableBtn gets 0.
                if (this.vm.IsDisablePopup == true)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                }
                else
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                }
                //Enable Sponsor Link
                this.vm.IsEnableSponsor = SettingsImplementationChanges.IsEnableSponsor;
                if (this.vm.IsEnableSponsor == true)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                }
                else
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                }
                //Block Invitation
                this.vm.IsBlockInvite = SettingsImplementationChanges.IsBlockInvite;
                if (this.vm.IsBlockInvite == true)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                }
                else
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                }
                this.vm.LangStatus = SettingsImplementationChanges.ShowLangPopup;
                // LangStatus is a string, and only the exact value "YES" counts as on; any other
                // value, including null, shows ExitBtn.
                if (this.vm.LangStatus == "YES")
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                }
                else
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so any setting after the one that failed
                // keeps the opacities from its last state.
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message);
            }
        }

        #region General Settings
        public void OnDisableBtnClick(object sender, EventArgs args)
        {
            try
            {
                // The toggle reads the opacity, not the view model, so opacities must stay exactly
                // 0 or 1. If DisableBtn1 is at 0, it becomes 1 and IsDisablePopup becomes true; a
                // second click reverses both.
                if (DisableBtn1.Opacity == 0)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                    this.vm.IsDisablePopup = true;
                }
                else
                {
                    DisableBtn.Opacity = 1;
                    DisableBtn1.Opacity = 0;
                    this.vm.IsDisablePopup = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }

        public void OnEnableSponsorBtnClick(object sender, EventArgs args)
        {
            try
            {
                if (EnableSponsorBtn1.Opacity == 0)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                    // This only changes the view model; SettingsImplementationChanges is unchanged
                    // until SaveGeneralSetting runs.
                    this.vm.IsEnableSponsor = true;
                }
                else
                {
                    EnableSponsorBtn.Opacity = 1;
                    EnableSponsorBtn1.Opacity = 0;
                    this.vm.IsEnableSponsor = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnEnableSponsorBtnClick " + ex.Message);
            }
        }

        public void OnBinvitationBtnClick(object sender, EventArgs args)
        {
            try
            {
                if (BinvitationBtn1.Opacity == 0)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                    this.vm.IsBlockInvite = true;
                }
                else
                {
                    BinvitationBtn.Opacity = 1;
                    BinvitationBtn1.Opacity = 0;
                    this.vm.IsBlockInvite = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnBinvitationBtnClick " + ex.Message);
            }
        }

        void OnExitBtnClick(object sender, EventArgs args)
        {
            try
            {
                if (ExitBtn1.Opacity == 0)
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                    // "YES" and "NO" match the string check in OnAppearing, so a saved value shows
                    // the same button when the page opens again.
                    this.vm.LangStatus = "YES";
                }
                else
                {
                    ExitBtn.Opacity = 1;
                    ExitBtn1.Opacity = 0;
                    this.vm.LangStatus = "NO";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnExitBtnClick " + ex.Message);
            }
        }

        /// <summary>
        /// Writes every edited view model value back to SettingsImplementationChanges, and the save
        /// and reset handlers both call it.
        /// </summary>
        public void SaveGeneralSetting()
        {
            try
            {
                SettingsImplementationChanges.IsEnableSponsor = this.vm.IsEnableSponsor;
                SettingsImplementationChanges.IsDisablePopup = this.vm.IsDisablePopup;
                SettingsImplementationChanges.IsBlockInvite = this.vm.IsBlockInvite;
                // This page never edits IsPopTable, so whatever value the view model already holds
                // is written back.
                SettingsImplementationChanges.IsPopTable = this.vm.IsPopTable;
                SettingsImplementationChanges.ShowLangPopup = this.vm.LangStatus;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-SaveGeneralSetting " + ex.Message);
            }
        }
        #endregion


        #region OnButton Clicked
        /// <summary>
        /// Saves the settings, shows a translated confirmation toast, then closes the top popup.
        /// </summary>
        void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                SaveGeneralSetting();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGenralSettingSave"));
                // Pops only when the popup stack is not empty, so the call is skipped if nothing
                // is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-Handle_TouchCompleted " + ex.Message);
            }
        }

        /// <summary>
        /// Closes the popup without saving, so toggle changes stay only in vm. The next OnAppearing
        /// reloads the stored values and overwrites them.
        /// </summary>
        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Switches off each setting that is on, with LangStatus set to "NO", and leaves settings
        /// that are already off as they are.
        /// </summary>
        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                if (DisableBtn1.Opacity == 1)
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                    this.vm.IsDisablePopup = false;
                }
                if (BinvitationBtn1.Opacity == 1)
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                    this.vm.IsBlockInvite = false;
                }
                if (EnableSponsorBtn1.Opacity == 1)
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                    this.vm.IsEnableSponsor = false;
                }
                if (ExitBtn1.Opacity == 1)
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                    this.vm.LangStatus = "NO";
                }
                // Saves right away, unlike the toggles, so the reset stays in effect even if the
                // user then cancels.
                SaveGeneralSetting();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGenralSettingReset"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnResetButton " + ex.Message);
            }
        }
        #endregion


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resets the flag each time the popup leaves the screen, whichever handler closed it.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled, so the default back-button
            // handling runs.
            return false;
        }
    }
}
