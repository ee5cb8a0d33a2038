/*
 * Shows a settings popup whose menu list comes from the profile view model, and opens a matching
 * child popup when an entry is tapped. The constructor sets the binding context, builds the XAML,
 * then starts an unawaited async load of the menu. Taps go from Handle_ItemTapped to
 * OnSetttingTap, which compares the entry's SMenuName to fixed strings and pushes the chosen popup
 * onto the shared PopupNavigation stack. Each child's IsPageOpen flag is set before the push, so
 * another tap on that entry is ignored while the flag stays true. Errors are written to the trace
 * log and not rethrown.
 */
using BraroDex.CustomView;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPopup : PopupPage
    {
        /// <summary>
        /// Changepassword and BindMailBox start null and are built anew each time they open, unlike
        /// the popups below, which are created once with this page and reused.
        /// </summary>
        Changepassword ObjChangepassword;
        BindMailBox ObjBindMailBox;
        ProfilePageViewModel vm = new ProfilePageViewModel();
        GeneralSettingPopupPage ObjGeneralSettingPopupPage = new GeneralSettingPopupPage();
        SoundSettingPopupPage ObjSoundSettingPopupPage = new SoundSettingPopupPage();
        ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();
        GameSettingPopupPage ObjGameSettingPopupPage = new GameSettingPopupPage();
        LanguagePopup ObjLanguagePopup = new LanguagePopup("Settings");
        /// <summary>
        /// Replaced by a fresh instance each time SwitchAccount opens, so this first instance only
        /// serves the first IsPageOpen check.
        /// </summary>
        SwitchAccountPopup ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
        ChatSettingPopup ObjChatSettingPopup = new ChatSettingPopup();
        public SettingPopup()
        {
            // Set before InitializeComponent so the bindings it creates see vm at once.
            BindingContext = vm;
            InitializeComponent();
            // The method is async void, so the constructor returns before the list loads and the
            // menu stays empty until ShowSettingList completes.
            BindDataToSettingsListView();
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count check avoids popping an empty stack; whichever popup is topmost is
                // removed.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            { }
        }

        public async void BindDataToSettingsListView()
        {
            try
            {
                await vm.ShowSettingList();
                // Assigned only after the await, so the list shows whatever ShowSettingList left
                // in SettingsMenuList.
                SettingsMenu.ItemsSource = vm.SettingsMenuList;
            }
            catch (Exception exce)
            {
                ModCommon.TraceLog("Error Settings-BindDataToSettingsListView " + exce.Message.ToString());
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item does nothing.
                if (e.Item == null)
                {
                    return;
                }
                else
                {
                    OnSetttingTap(e.Item);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-Handle_ItemTapped " + ex.Message.ToString());

            }
        }
        /// <summary>
        /// ObjSettings is dynamic, so it must expose SMenuName at runtime; otherwise the binder
        /// throws and the outer catch logs it.
        /// </summary>
        public async void OnSetttingTap(dynamic ObjSettings)
        {
            try
            {
                string SelectedSettingType = ObjSettings.SMenuName;

                // Matching is exact and case-sensitive. A name that matches no branch, or a page
                // already flagged open, does nothing: "Sound" while the sound page's IsPageOpen is
                // true falls through every branch.
                if (SelectedSettingType == "General" && !ObjGeneralSettingPopupPage.IsPageOpen)
                {
                    // The flag is set before the await, so a second tap during the push animation
                    // is already blocked.
                    ObjGeneralSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjGeneralSettingPopupPage, true);
                }

                else if (SelectedSettingType == "Sound" && !ObjSoundSettingPopupPage.IsPageOpen)
                {
                    ObjSoundSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjSoundSettingPopupPage, true);
                }

                else if (SelectedSettingType == "Theme" && !ObjThemeSettingPopupPage.IsPageOpen)
                {
                    ObjThemeSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage, true);
                }
               
                else if (SelectedSettingType == "Password")
                {
                    try
                    {
                        // A new instance is made when none exists yet or the last one is no longer
                        // flagged open.
                        if (ObjChangepassword == null || !ObjChangepassword.IsPageOpen)
                        {
                            ObjChangepassword = new Changepassword();
                            ObjChangepassword.IsPageOpen = true;
                            await PopupNavigation.Instance.PushAsync(ObjChangepassword, true);
                        }
                    }
                    catch (Exception e)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN CHANNGE PASSWORD] " + e.Message.ToString());
                    }
                }
                else if (SelectedSettingType == "Game" && !ObjGameSettingPopupPage.IsPageOpen)
                {
                    ObjGameSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjGameSettingPopupPage, true);
                }
                else if (SelectedSettingType == "Language" && !ObjLanguagePopup.IsPageOpen)
                {
                    ObjLanguagePopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjLanguagePopup, true);
                }
                else if (SelectedSettingType == "SwitchAccount" && !ObjSwitchAccountPopup.IsPageOpen)
                {
                    // Rebuilt before each push; the check above used the previous instance's flag.
                    ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
                    ObjSwitchAccountPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjSwitchAccountPopup, true);
                }

                else if (SelectedSettingType == "Chat" && !ObjChatSettingPopup.IsPageOpen)
                {
                    ObjChatSettingPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjChatSettingPopup, true);
                }
                else if (SelectedSettingType == "BINDEMAIL")
                {
                    // This inner try logs with its own tag, so errors here never reach the outer
                    // catch.
                    try
                    {
                        if (ObjBindMailBox == null || !ObjBindMailBox.IsPageOpen)
                        {
                            ObjBindMailBox = new BindMailBox();
                            ObjBindMailBox.IsPageOpen = true;
                            await PopupNavigation.Instance.PushAsync(ObjBindMailBox, true);
                        }
                    }
                    catch (Exception e)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN BINDEMAIL POPUP] " + e.Message.ToString());
                    }
                }

            }
            catch (Exception exce)
            {
                ModCommon.TraceLog("Error Settings-OnSetttingTap " + exce.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returns false, so this page does not mark the press as handled.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared after the base handling each time the page disappears, so a reused instance
            // would show no content unless it is set again.
            this.Content = null;
        }


    }
}
