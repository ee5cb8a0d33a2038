using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
#if __ANDROID__
using Android.Content;
#endif

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Net.Http;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using BraroDex.ViewModels.GameTables;
using Microsoft.Win32.SafeHandles;
using BraroDex.ViewModels.Lobby;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;

#if __ANDROID__
namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOwnProfileDataForCobra : PopupPage, IDisposable
    {
        public ShowOwnProfileDataForCobra()
        {
            BindingContext = vm;
            InitializeComponent();
            ObjSetPlayerAvatarPopup = new SetPlayerAvatarPopup();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GetUserProfile();
                OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
                OwnEmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public async void GetUserProfile()
        {
            try
            {
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
            }
            catch (Exception ex)
            {
            }
        }
        public event PopupCommandDelegate PopupCommand;
        public event PopupCloseDelegate PopupClose;
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        private bool disposed = false;
        public dynamic objEmoji;
        public dynamic PlayerName;
        public dynamic PlayerID;
        public object EmojiLeft;
        public object TimeBankLeft;
        public bool IsPageOpen;
        private SetPlayerAvatarPopup ObjSetPlayerAvatarPopup;
        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic o = e.Item;
                PopupCommandDelegate del = this.PopupCommand;
                if (null != del)
                    del(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(o.Key), "ISOWNEMOJI" });

                PopupClose?.Invoke();

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }

        }
        void OnProfileClick(object sender, EventArgs args)
        {
            try
            {
                if (!ObjSetPlayerAvatarPopup.IsPageOpen)
                {
                    ObjSetPlayerAvatarPopup.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjSetPlayerAvatarPopup, true);
                }
            }
            catch (Exception MyEx)
            {
            }
        }

        void OnBtnClosePopup(Object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();


                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        ~ShowOwnProfileDataForCobra()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }

}
#endif
