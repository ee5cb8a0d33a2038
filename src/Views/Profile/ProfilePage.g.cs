#pragma warning disable 1591

namespace BraroDex.Views.Profile {
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Microsoft.Win32.SafeHandles;
    using Xamarin.Forms.Internals;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : global::Xamarin.Forms.ContentPage, IDisposable {
        
        bool IsClicked = false;
        
        bool disposed;
        
        BraroDex.ViewModels.Profile.ProfilePageViewModel vm = new BraroDex.ViewModels.Profile.ProfilePageViewModel();
        
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public ProfilePage() {
            this.BindingContext = vm;
            this.InitializeComponent();
            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current, "UpdatePlayerNickName", (sender, NickName) =>
            {
                vm.lblUserName = NickName;
            });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                SetLoadValues();
            });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });
            
            

        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                this.MenuOption_OnMenuClicked(false);
                SetLoadValues();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnAppearing " + ex.Message.ToString());
            }

        }


        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    if (this.IPhoneMenuOption.IsVisible)
                    {
                        this.IPhoneMenuOption.IsVisible = false;
                        this.FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (this.MenuOption.IsVisible)
                    {
                        this.MenuOption.IsVisible = false;
                        this.FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }

        }


        public void Menuoption()
        {
            try
            {

                if (UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    if (this.IPhoneMenuOption.IsVisible)
                    {
                        this.IPhoneMenuOption.IsVisible = false;
                        this.FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        this.IPhoneMenuOption.IsVisible = true;
                        this.FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (this.MenuOption.IsVisible)
                    {
                        this.MenuOption.IsVisible = false;
                        this.FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        this.MenuOption.IsVisible = true;
                        this.FrameTourn.IsVisible = true;
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Function to set the values after Login
        /// </summary>
        public async void SetLoadValues()
        {
            try
            {
                vm.lblUserName = App.objMainUserViewModel.NickName;
                vm.lblUserId = App.objMainUserViewModel.UserId.ToString();

                if (UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    vm.ProfileImageSource = "DefaultAvatar25";
                    App.objMainUserViewModel.ProfileImageSource = "DefaultAvatar25";
                    this.ImgPrivacyPolicy.IsVisible = false;
                    this.PrivacyPolicy.IsVisible = false;
                    this.ImgTermsofService.IsVisible = false;
                    this.lblTermsServ.IsVisible = false;
                    this.ImgFairGame.IsVisible = false;
                    this.lblFairGame.IsVisible = false;
                }
                await vm.GetProfileImage();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-SetLoadValues " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Contact popup 
        /// </summary>
        async void OnSendOutContactClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ContactPopup());
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnSendOutContactClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Profile settings
        /// </summary>
        async void OnProfileSettingsClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SettingPopup());
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnProfileSettingsClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Profile Career Stats
        /// </summary>


        void OnStatClick(object sender, EventArgs args)
        {
            try
            {
                if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack.Last().GetType() != typeof(BraroDex.Views.Career.Career))
                {
                    App.objMainUserViewModel.isBackBtnVisible = true;
                    this.Navigation.PushModalAsync(new BraroDex.Views.Career.Career(new BraroDex.ViewModels.ProfileViewModels.CareerViewModel()));
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnStatClick " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Profile Fair Gaming
        /// </summary>
        private void OnFairGamingClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CommanPages.ProfileWebView("FairGaming"));
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnFairGamingClick " + ex.Message.ToString());
            }
        }

        private void OnPrivacyPolicyImgClick(object sender, EventArgs args)
        {
            try
            {
                var Url = "IOSPrivacyPolicy";
                if (!UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    Url = "PrivacyPolicy";
                }
                else
                {
                    Url = "PrivacyPolicy";
                }
                if (!IsClicked)
                {
                    IsClicked = true;
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CommanPages.ProfileWebView(Url));
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnPrivacyPolicyImgClick " + ex.Message.ToString());
            }
        }

        private void OnTermsofServiceClick(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CommanPages.ProfileWebView("TermsOfServices"));
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnPrivacyPolicyImgClick " + ex.Message.ToString());
            }

        }


        /// <summary>
        /// Cobra NativeImage Profile Avatar
        /// </summary>

        public async void OnNativeProfileImage(object sender, EventArgs args)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new BraroDex.Views.CocossharpGameTable.POPUPPAGES.SetPlayerAvatarPopup());
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error EditClub-changeProfile " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Change the nickname
        /// </summary>
        public async void OnNickNameClick(object sender, EventArgs args)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ChangeNicknamePopup());
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-OnNickNameClick " + ex.Message.ToString());
            }
        }

        private void MenuOption_OnMenuClicked(bool IsClick)
        {

            try
            {
                if (UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        this.IPhoneMenuOption.IsVisible = true;
                        this.FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        this.IPhoneMenuOption.IsVisible = false;
                        this.FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        this.MenuOption.IsVisible = true;
                        this.FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        this.MenuOption.IsVisible = false;
                        this.FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Profile-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }

        #region Dispose Function

        ~ProfilePage()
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

        #endregion
    }
}

#pragma warning restore 1591
