/*
 * Shows a popup of table settings whose checkboxes mirror static flags held in
 * SettingsImplementationChanges and ModCommon. Each time the popup appears, OnAppearing copies the
 * stored flags into the checkboxes. CSTCheckBox_OnCheckedChanged writes each change back, chosen
 * by a string key; the chat-ban key sends a socket command instead of storing a flag. Closing, by
 * button or by touch, raises OnButtonClickEvent, broadcasts "ChangeTableTheme" and pops the top
 * popup.
 */
using System;
using System.Runtime.InteropServices;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using static LanmeRen.UtilityClasses.AppServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.ViewModels.Profile;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.Profile;


namespace BraroDex.Views.GameTables
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CobraGameTableSettingPopup : PopupPage, IDisposable
    {

        #region Variables

        /// <summary>
        /// Reset to false in OnDisappearing; this class never sets it to true itself.
        /// </summary>
        public bool IsPageOpen = false;



        #endregion

        #region Declarations

        GameTablePopupViewModel vm = new GameTablePopupViewModel();


        /// <summary>
        /// One theme popup instance is created with this page and reused, so every click pushes
        /// that same page.
        /// </summary>
        private ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();

        #endregion

        #region Constructor

        public CobraGameTableSettingPopup()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Runs on every appearance, so the boxes show changes made to the stored flags
                // since the last time the popup was shown.
                chkEmoji.IsChecked = SettingsImplementationChanges.DisableEmoticons;
                chkMuteGame.IsChecked = SettingsImplementationChanges.IsMuteGameSound;
                chkMuteEmoji.IsChecked = SettingsImplementationChanges.IsMuteEmojiSound;
                chkMuteEndTurn.IsChecked = SettingsImplementationChanges.IsTurnEnd;
                chkMuteDeclare.IsChecked = SettingsImplementationChanges.DeclareSound;
                chkMuteWatcherchat.IsChecked = SettingsImplementationChanges.IsWatcherSound;
                chkDealCard.IsChecked = SettingsImplementationChanges.IsCardDeal;
                chkShuffle.IsChecked = SettingsImplementationChanges.IsCardShuffle;
                // This box reads ModCommon.IsChatBan, but the BANCHAT branch below sends a socket
                // command and does not write this flag.
                chkBanCHAT.IsChecked = ModCommon.IsChatBan;


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnAppearing " + ex.Message);
            }
        }

        #endregion

        #region Controll Events

        public void OnThemeSettingClick(object sender, EventArgs args)
        {
            try
            {
                // The theme page's flag is set before the push, so a second tap while that page is
                // showing does not push the same instance again.
                if (!ObjThemeSettingPopupPage.IsPageOpen)
                {
                    ObjThemeSettingPopupPage.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage, true);
                }
            }
            catch (Exception)
            {
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Subscribers are told the popup is closing and receive an empty string and 0.
                OnButtonClickEvent?.Invoke("", 0);
                // Sent from the App instance on every close, whether or not any setting changed.
                MessagingCenter.Send(((App)Application.Current), "ChangeTableTheme");

                // Pops only when the stack is not empty; PopAsync removes the topmost popup.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }

        public event ButtonClickDelegate OnButtonClickEvent;

        /// <summary>
        /// Runs the same close steps as OnBtnClosePopup when the touch effect completes, but logs
        /// any exception.
        /// </summary>
        void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                OnButtonClickEvent?.Invoke("", 0);
                MessagingCenter.Send(((App) Application.Current), "ChangeTableTheme");
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// Maps the checkbox key in arg1 to one setting and stores arg2 there. Keys are compared
        /// case-sensitively, and an unknown key changes nothing. For example, ("TURNEND", true)
        /// sets IsTurnEnd to true.
        /// </summary>
        private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
        {
            if (arg1 == "Emoji")
            {
                SettingsImplementationChanges.DisableEmoticons = arg2;
            }
            else if (arg1 == "MuteGame")
            {
                SettingsImplementationChanges.IsMuteGameSound = arg2; ;
            }
            else if (arg1 == "MuteEmoji")
            {
                SettingsImplementationChanges.IsMuteEmojiSound = arg2; 
            }
            else if (arg1 == "TURNEND")
            {
                SettingsImplementationChanges.IsTurnEnd = arg2; 
            }
            else if (arg1 == "MUTEDECLARE")
            {
                SettingsImplementationChanges.DeclareSound = arg2; 
            }
            else if (arg1 == "MUTEWATCHER")
            {
                SettingsImplementationChanges.IsWatcherSound = arg2; 
            }
            else if (arg1 == "MUTEDealcard")
            {
                SettingsImplementationChanges.IsCardDeal = arg2; 
            }
            else if (arg1 == "MUTESHUFFLECARD")
            {
                SettingsImplementationChanges.IsCardShuffle = arg2; 
            }
            else if (arg1 == "BANCHAT")
            {
                // Checked sends "BANCHAT", cleared sends "UNBANCHAT"; the fields are tab-separated
                // and the line ends with a newline. The SendAsync call is not awaited.
                if (arg2)
                {
                    LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync($"BANCHAT\tNICKNAME\t{App.objMainUserViewModel.UserEmail}\n");
                }
                else
                {
                    LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync($"UNBANCHAT\tNICKNAME\t{App.objMainUserViewModel.UserEmail}\n");
                }
            }
        }

        /// <summary>
        /// Returning false does not cancel the back press, so the default back handling runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared so the flag reports the popup as closed once it leaves the screen.
            IsPageOpen = false;
        }

        #region IDisposable
        ~CobraGameTableSettingPopup()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed;
        /// <summary>
        /// Created with ownsHandle false, so disposing this wrapper does not release the handle
        /// value it wraps.
        /// </summary>
        readonly SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// The disposed flag turns repeated calls into no-ops. The handle is disposed only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion

    }
}
