/*
 * Shows the game's sound effects in a popup, lets the user mark which ones stay on, preview each
 * one, and toggle a mute-all option, then saves those choices to SettingsImplementationChanges.
 * The selection lives in image opacities. An item with ImageOpacity2 == 1 counts as marked, and
 * RB_MuteImage.Opacity == 1 means mute-all is on. OnAppearing loads the list from the view model
 * and restores the stored mute and volume. Taps and the mute toggle only change opacities.
 * Handle_TouchCompleted turns the opacities into view-model flags, calls SaveSoundSetting, shows a
 * toast and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using BraroDex.ViewModels.Profile;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Game;
using TouchEffect.EventArgs;
using static BraroDex.ViewModels.Profile.ProfilePageViewModel;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettingPopupPage : PopupPage
    {
        /// <summary>
        /// Holds the same list as vm.SoundList once GetSoundList finishes. Until then it is null,
        /// so the Where calls on it throw, and the surrounding catch logs the error.
        /// </summary>
        IEnumerable<AllSoundType> allSoundType;
        /// <summary>
        /// One view model per page instance, also used as the binding context.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        object SelectedSound;
        /// <summary>
        /// Lock object used only by OnSoundClick.
        /// </summary>
        object mulipleClick = new object();
        public bool IsPageOpen = false;
        private static int SliderCount = 0;

        public SoundSettingPopupPage()
        {
            // The binding context is set before InitializeComponent, so bindings created from the
            // XAML resolve against vm.
            this.BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetSoundList is async void and is not awaited, so the mute state below may be
            // applied while the list is still loading.
            GetSoundList();

            try
            {
                vm.lblVolume = SettingsImplementationChanges.MaxVolume;
                vm.IsMuteAll = SettingsImplementationChanges.IsMuteAll;

                // RB_MuteImage and RB_MuteImage1 are kept as an opposite pair, one at 1 and the
                // other at 0, and every later mute check reads RB_MuteImage alone.
                if (vm.IsMuteAll)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-OnAppearing " + ex.Message.ToString());

            }
        }
        public async void GetSoundList()
        {
            try
            {
                // ItemsSource and allSoundType are assigned only after the list has loaded, so
                // both point at the same collection.
                await vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetSoundList " + ex.Message.ToString());
            }
        }


        private void SoundItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                // Taps that carry no item are ignored.
                if (e.Item == null)
                    return;
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// ObjTemp is dynamic, so its opacity properties are resolved at run time, and an item
        /// without them throws an exception that is logged below. The two opacities are swapped:
        /// 0/1 becomes 1/0 and back again. If neither opacity is 1, the item is left unchanged.
        /// </summary>
        public async void BankListItemTapped(dynamic ObjTemp)
        {
            try
            {
                if (ObjTemp.ImageOpacity2 == 1)
                {
                    ObjTemp.ImageOpacity2 = 0;
                    ObjTemp.ImageOpacity1 = 1;
                }
                else if (ObjTemp.ImageOpacity1 == 1)
                {
                    ObjTemp.ImageOpacity1 = 0;
                    ObjTemp.ImageOpacity2 = 1;
                }

                // Counts the marked items after the swap. If any remain while mute is shown as on,
                // the mute indicator is switched off. For example, after mute-all marks every
                // item, tapping one item unmarks it, but the others are still marked, so mute
                // turns off.
                List<string> selectedsounds = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();

                if (selectedsounds.Count() > 0 && RB_MuteImage.Opacity == 1)
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }


        public void OnSoundClick(object sender, EventArgs args)
        {
            try
            {
                // Serializes preview requests on this page. The sound to play comes from the
                // SoundID in the binding context of the tapped Image.
                lock (mulipleClick)
                {
                    var Image = (Image)sender;
                    dynamic ImgContext = Image.BindingContext;
                    var SoundId = ImgContext.SoundID;
                    PlaySound(SoundId);
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnSoundClick " + ex.Message.ToString());
            }
        }

        public async void OnMuteClick(object sender, EventArgs args)
        {
            try
            {
                // Turning mute on forces every item to the marked state (ImageOpacity2 = 1).
                // Turning it off leaves the items as they are.
                if (RB_MuteImage.Opacity == 0)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                    foreach (var item in vm.SoundList)
                    {
                        item.ImageOpacity1 = 0;
                        item.ImageOpacity2 = 1;
                    }
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMuteClick " + ex.Message.ToString());
            }
        }

        public void PlaySound(string soundId)
        {
            try
            {
                // Playback errors are logged and not passed to the caller.
                AnimationCLS.PlayGameSoundEffect(soundId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-PlaySound " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies every view-model flag and the volume into SettingsImplementationChanges. Any
        /// exception here is ignored without logging.
        /// </summary>
        public void SaveSoundSetting()
        {
            try
            {
                SettingsImplementationChanges.IsTurnEnd = vm.IsTurnEnd;
                SettingsImplementationChanges.IsCardShuffle = vm.IsCardShuffle;
                SettingsImplementationChanges.IsYourTurn = vm.IsYourTurn;
                SettingsImplementationChanges.IsPlayerFold = vm.IsPlayerFold;
                SettingsImplementationChanges.IsPlayerBet = vm.IsPlayerBet;
                SettingsImplementationChanges.IsPlayerCheck = vm.IsPlayerCheck;
                SettingsImplementationChanges.IsPlayerAllIn = vm.IsPlayerAllIn;
                SettingsImplementationChanges.IsMuteAll = vm.IsMuteAll;
                SettingsImplementationChanges.IsPlayerRaise = vm.IsPlayerRaise;
                SettingsImplementationChanges.IsCardDeal = vm.IsCardDeal;
                SettingsImplementationChanges.IsChipMove = vm.IsChipMove;
                SettingsImplementationChanges.MaxVolume = vm.lblVolume;


            }
            catch (Exception)
            {
            }
        }

        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Checks that the popup stack is not empty before popping. PopAsync is not awaited.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Save action: it reads the marked SoundIDs before deciding which flags to set.
                List<string> selectedsounds = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();


                // With mute on, every flag is set to true regardless of the item opacities.
                if (RB_MuteImage.Opacity == 1)
                {
                    vm.IsMuteAll = true;
                    vm.IsTurnEnd = true;
                    vm.IsYourTurn = true;
                    vm.IsPlayerFold = true;
                    vm.IsPlayerBet = true;
                    vm.IsPlayerCheck = true;
                    vm.IsPlayerAllIn = true;
                    vm.IsPlayerRaise = true;
                    vm.IsCardDeal = true;
                    vm.IsChipMove = true;
                    vm.IsCardShuffle = true;
                }
                else if (selectedsounds.Count >= 0 && RB_MuteImage.Opacity != 1)
                {
                    // Clears every flag first, then re-enables only the flags whose SoundID is
                    // marked. For example, if ["BET","FOLD"] are marked, only IsPlayerBet and
                    // IsPlayerFold end up true. IDs not listed in the switch are skipped.
                    vm.IsMuteAll = false;
                    vm.IsTurnEnd = false;
                    vm.IsCardShuffle = false;
                    vm.IsYourTurn = false;
                    vm.IsPlayerFold = false;
                    vm.IsPlayerBet = false;
                    vm.IsPlayerCheck = false;
                    vm.IsPlayerAllIn = false;
                    vm.IsMuteAll = false;
                    vm.IsPlayerRaise = false;
                    vm.IsCardDeal = false;
                    vm.IsChipMove = false;

                    foreach (var item in selectedsounds)
                    {
                        switch (item)
                        {
                            case "ENDTURN":
                                vm.IsTurnEnd = true;
                                break;
                            case "CARDSHUFF":
                                vm.IsCardShuffle = true;
                                break;
                            case "YOURTURN":
                                vm.IsYourTurn = true;
                                break;
                            case "POT":
                                vm.IsChipMove = true;
                                break;
                            case "DEALCARD":
                                vm.IsCardDeal = true;
                                break;
                            case "CHECK":
                                vm.IsPlayerCheck = true;
                                break;
                            case "BET":
                                vm.IsPlayerBet = true;
                                break;
                            case "RAISE":
                                vm.IsPlayerRaise = true;
                                break;
                            case "FOLD":
                                vm.IsPlayerFold = true;
                                break;
                            case "ALLIN":
                                vm.IsPlayerAllIn = true;
                                break;
                        }
                    }
                }

                // Saving comes after the flags are set, then a translated toast is shown and the
                // popup is closed if one is open.
                SaveSoundSetting();
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSoundSettingSaved"));

                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        public void OnReset(object sender, EventArgs args)
        {
            try
            {
                // The volume is stored as the string "1". SaveSoundSetting also writes every other
                // flag with whatever vm currently holds.
                vm.lblVolume = "1";
                vm.IsMuteAll = true;
                SaveSoundSetting();
                // ShowSoundList is not awaited here, so ItemsSource gets whatever vm.SoundList
                // holds when the call returns control. allSoundType is not reassigned here.
                vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSoundSettingSet"));

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-OnReset " + ex.Message.ToString());
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPageOpen is cleared whenever the popup leaves the screen.
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by the page, so the default back
            // handling applies.
            return false;
        }
    }
}
