/*
 * Shows a popup with another table player's profile, where the user can pick one of six note
 * colours, edit a tag, mute the player, report abuse, send an emoji or, as an admin, kick. The
 * caller fills PlayerName, PlayerID, ProfileURL and objEmoji before pushing the page, and
 * subscribes to PopupCommand and PopupClose to act on the choice. OnAppearing copies the caller's
 * values into the bound view model and asks the club note API for a saved note. It then mirrors
 * the result into the shared SettingsImplementationChanges.ObjPlayerNote dictionary, the tick
 * marks and the avatar background. Closing through the close button writes the edited note back to
 * that same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroDex.Controllers;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileDataForCobra : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Holds the server's note as last deserialized by GetPlayerCodeData; it stays null when no
        /// note came back.
        /// </summary>
        private ProfileDataOnTable ObjProfileData;
        /// <summary>
        /// Created fresh on each appearance and shared by GetPlayerCodeData and OnSaveColorCode,
        /// which both store this same instance in the dictionary under the player's id.
        /// </summary>
        private PlayerNoteDetails ObjPlayerDetails;
        hrsApiController hrsApiObj = new hrsApiController();
        /// <summary>
        /// Set by the caller before the page appears; OnAppearing reads the name and id, and the
        /// emoji tap handler forwards objEmoji unchanged.
        /// </summary>
        public dynamic objEmoji, PlayerName, PlayerID, SeatNo;
        public string ProfileURL;
        public bool IsPageOpen;
        /// <summary>
        /// True once the server returned a note, so OnSaveColorCode still rewrites the entry when
        /// the user clears every field instead of removing it.
        /// </summary>
        bool IsExists;        
        private bool disposed;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        private GameTablePopupViewModel vm = new GameTablePopupViewModel();
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public ShowOtherProfileDataForCobra()
        {
            try
            {
                // The six palette colours are set before BindingContext and InitializeComponent so
                // the XAML bindings see them on first layout; GetPlayerAvatar and SetSavedValues
                // compare NoteColorCode against these exact strings.
                vm.FNoteColor = "#ff84ff";
                vm.SNoteColor = "#83d7c0";
                vm.TNoteColor = "#00abe1";
                vm.FourNoteColor = "#f3595b";
                vm.FifthNoteColor = "#ffc875";
                vm.SixNoteColor = "#37c766";
                vm.TagText = "";
                BindingContext = vm;
                InitializeComponent();
                EmojiItemList.FlowItemsSource = AnimationCLS.objEmojiSpriteBtn.ToList();
                // Scrolls the emoji grid back to its first item without animation.
                EmojiItemList.FlowScrollTo(0, ScrollToPosition.MakeVisible, false);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowEmojiPopup ShowEmojiPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // A new details object each time keeps edits from a previous opening from leaking
                // into this player's entry.
                ObjPlayerDetails = new PlayerNoteDetails();
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
                vm.PlayerImageURL = ProfileURL;
                vm.NoteColorCode = "";
                vm.TagText = "";
                // The kick button is shown only for admins and is never hidden again here.
                if (App.objMainUserViewModel.IsAdmin)
                {
                    BtnKICK.IsVisible = true;
                }
                // Not awaited, so SetSavedValues and GetPlayerAvatar below first run with the
                // empty colour and show no tick and the black avatar; GetPlayerCodeData calls both
                // again once the response arrives.
                GetPlayerCodeData();
                SetSavedValues();
                GetPlayerAvatar();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Loads the player's saved note for the current club and, if one exists, stores it in the
        /// shared note dictionary and the view model, then refreshes the ticks and the avatar.
        /// </summary>
        public async Task GetPlayerCodeData()
        {
            try
            {
                var JsonResult = (await hrsApiObj.GetClubPlayerNoteApi(new
                {
                    club_internalid = App.ClubID,
                    player_internalid = vm.lblUserId,
                })).ToString();
                // A reply of two characters or fewer, such as "{}" or "[]", counts as no saved
                // note and leaves IsExists false and the view model empty.
                if (JsonResult.Length > 2)
                {
                    IsExists = true;
                    ModCommon.TraceLog("JsonResult:::::: " + JsonResult.ToString());

                    var Jsondata = JsonConvert.DeserializeObject<ProfileDataOnTable>(JsonResult);
                    ObjProfileData = Jsondata;
                    ObjPlayerDetails.PlayerColorCode = ObjProfileData.PlayerColorCode;
                    ObjPlayerDetails.PlayerTagText = ObjProfileData.PlayerTagText;
                    ObjPlayerDetails.IsMutePlayer = ObjProfileData.IsMutePlayer;

                    // The server's PlayerID is converted to a long so it matches the dictionary
                    // key; the entry is overwritten when present and added otherwise.
                    if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(Convert.ToInt64(ObjProfileData.PlayerID)))
                    {
                        SettingsImplementationChanges.ObjPlayerNote[Convert.ToInt64(ObjProfileData.PlayerID)] = ObjPlayerDetails;
                    }
                    else
                    {
                        SettingsImplementationChanges.ObjPlayerNote.Add(Convert.ToInt64(ObjProfileData.PlayerID), ObjPlayerDetails);
                    }
                    ListConvertToJson();

                    vm.NoteColorCode = ObjProfileData.PlayerColorCode;
                    vm.TagText = ObjProfileData.PlayerTagText;
                    vm.IsPlayerMute = ObjProfileData.IsMutePlayer;
                    // Gender and age are joined with one space, so "M" and "25" show as "M 25".
                    vm.lblGenderAge = ObjProfileData.Gender + " " + ObjProfileData.Age;
                    SetSavedValues();
                    GetPlayerAvatar();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData GetPlayerCodeData " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Called from the close button: writes the current colour, tag and mute state into the
        /// shared dictionary, or drops the player's entry when nothing is set and the server had no
        /// note.
        /// </summary>
        public void OnSaveColorCode()
        {
            try
            {
                // Any one of a chosen colour, a tag, a saved server note or mute is enough to keep
                // an entry; with all four absent the else branch deletes any stale entry instead.
                if (vm.NoteColorCode != "" || vm.TagText != "" || IsExists || vm.IsPlayerMute)
                {
                    ObjPlayerDetails.PlayerColorCode = vm.NoteColorCode;
                    ObjPlayerDetails.PlayerTagText = vm.TagText;
                    ObjPlayerDetails.IsMutePlayer = vm.IsPlayerMute;

                    if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                    {
                        SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId] = ObjPlayerDetails;
                    }
                    else
                    {
                        SettingsImplementationChanges.ObjPlayerNote.Add(vm.lblUserId, ObjPlayerDetails);
                    }
                    ListConvertToJson();

                    // Converts the stored hex colour into the Color the view model exposes.
                    vm.PlayerCodeColor = (Color)Color.FromHex(vm.NoteColorCode);
                    vm.TagText = vm.TagText;
                }
                else if(SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                {
                    SettingsImplementationChanges.ObjPlayerNote.Remove(vm.lblUserId);
                    ListConvertToJson();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnSaveColorCode " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps the note colour to the avatar background image; an empty colour or one outside the
        /// six palette values gives "AvatarBlack".
        /// </summary>
        public void GetPlayerAvatar()
        {
            try
            {
                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarPurple";
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarSeaGreen";
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarBlue";
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarRed";
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarYellow";
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarGreen";
                    }
                    else
                    {
                        BG_PlayerAvatar.Source = "AvatarBlack";
                    }
                }
                else
                {
                    BG_PlayerAvatar.Source = "AvatarBlack";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-GetPlayerAvatar " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Caps the note text at 30 characters.
        /// </summary>
        private void ClubNotice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null && e.NewTextValue.Length > 30)
                {
                    // Remove(30) keeps the first 30 characters, so a 31-character paste becomes
                    // 30. Setting Text raises TextChanged again, but the new length of 30 fails
                    // the check and the handler stops.
                    ColorNote.Text = ColorNote.Text.Remove(30);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-ClubNotice_TextChanged " + ex.Message.ToString());
            }
        }

        #region Checkbox Mute Player
        /// <summary>
        /// Only the check box whose name is "MutePlayer" changes state here; other names are
        /// ignored.
        /// </summary>
        private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
        {
            try
            {
                if (arg1 == "MutePlayer")
                {
                    vm.IsPlayerMute = arg2;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData CSTCheckBox_OnCheckedChanged " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        private async void OnReportAbuse(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Pushes the complaint popup over this one, passing the shown name and id.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new OtherUserComplaintData(vm.lblUserName,vm.lblUserId));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnReportAbuse " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends the command array {"EMOJI", objEmoji, tapped item's Key, ""} to the subscriber,
        /// then raises PopupClose and pops the top popup. Unlike the close button, it does not call
        /// OnSaveColorCode.
        /// </summary>
        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic objItem = e.Item;
                PopupCommand?.Invoke(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(objItem.Key), ""});
                PopupClose?.Invoke();
                // The stack count check keeps PopAsync from running when no popup is open; the pop
                // is not awaited.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Saving runs before PopupClose so a subscriber reacting to the close already sees the
        /// updated note dictionary.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                OnSaveColorCode();
                PopupClose?.Invoke();
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        private void OnBtnKickClicked(object sender, EventArgs args)
        {
            try
            {
                // The kick command carries the player's display name, not the id.
                PopupCommand?.Invoke(new[] { "KICK", vm.lblUserName});
                PopupClose?.Invoke();
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void FirstTap(object sender, EventArgs args)
        {
            SetColors("FirstColor");
        }
        private void SecondTap(object sender, EventArgs args)
        {
            SetColors("SecondColor");
        }
        private void ThirdTap(object sender, EventArgs args)
        {
            SetColors("ThirdColor");
        }
        private void FourthTap(object sender, EventArgs args)
        {
            SetColors("FourthColor");
        }
        private void FifthTap(object sender, EventArgs args)
        {
            SetColors("FifthColor");
        }
        private void SixthTap(object sender, EventArgs args)
        {
            SetColors("SixthColor");
        }

        /// <summary>
        /// Toggles the tapped colour's tick and clears the other five, so at most one colour is
        /// selected. For example, tapping the first colour while Tick1 is 0 sets it to 1, shows
        /// "AvatarPurple" and stores FNoteColor. Tapping it again sets it to 0, shows "AvatarBlack"
        /// and stores "". Any name other than the six shown changes nothing.
        /// </summary>
        private void SetColors(string StrName)
        {
            try
            {
                if (StrName == "FirstColor")
                {
                    Tick1.Opacity = (Tick1.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick1.Opacity == 0 ? "AvatarBlack" : "AvatarPurple";
                    vm.NoteColorCode = Tick1.Opacity == 1 ? vm.FNoteColor : "";
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SecondColor")
                {
                    Tick2.Opacity = (Tick2.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick2.Opacity == 0 ? "AvatarBlack" : "AvatarSeaGreen";
                    vm.NoteColorCode = Tick2.Opacity == 1 ? vm.SNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "ThirdColor")
                {
                    Tick3.Opacity = (Tick3.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick3.Opacity == 0 ? "AvatarBlack" : "AvatarBlue";
                    vm.NoteColorCode = Tick3.Opacity == 1 ? vm.TNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FourthColor")
                {
                    Tick4.Opacity = (Tick4.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick4.Opacity == 0 ? "AvatarBlack" : "AvatarRed";
                    vm.NoteColorCode = Tick4.Opacity == 1 ? vm.FourNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FifthColor")
                {
                    Tick5.Opacity = (Tick5.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick5.Opacity == 0 ? "AvatarBlack" : "AvatarYellow";
                    vm.NoteColorCode = Tick5.Opacity == 1 ? vm.FifthNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SixthColor")
                {
                    Tick6.Opacity = (Tick6.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick6.Opacity == 0 ? "AvatarBlack" : "AvatarGreen";
                    vm.NoteColorCode = Tick6.Opacity == 1 ? vm.SixNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-SetColors " + ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds the ticks from vm.NoteColorCode: all are hidden first, then the one whose
        /// palette colour matches exactly is shown; an empty or unknown colour leaves none ticked.
        /// </summary>
        private void SetSavedValues()
        {
            try
            {
                Tick1.Opacity = 0;
                Tick2.Opacity = 0;
                Tick3.Opacity = 0;
                Tick4.Opacity = 0;
                Tick5.Opacity = 0;
                Tick6.Opacity = 0;
                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        Tick1.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        Tick2.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        Tick3.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        Tick4.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        Tick5.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        Tick6.Opacity = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorNotePopup-SetSavedValues " + ex.Message.ToString());
            }
        }
    }
}
