using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.ViewModels;
using BraroDex.UtilityClasses;
using BraroDex.Views.CommanPages;

namespace BraroDex.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneRegister : ContentPage
    {
        #region Objects 
        LoginViewModel vm = new LoginViewModel();
        #endregion

        #region Common Function Details 

        public IPhoneRegister()
        {
            // Start unaccepted so the checkbox images (AcceptBtn visible, AcceptBtn1 hidden) and
            // the view model agree before binding.
            vm.IsAcceptPrivacyPolicy = false;
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // when they are created.
            this.BindingContext = vm;
            InitializeComponent();
            vm.RegisterSuccess += () =>
            {
                OnRegisterSuccess();
            };
            vm.ShowHideRegistrationLoader += (string LoaderName, bool IsShow) =>
            {
                ShowPageLoders(LoaderName, IsShow);
            };

        }


        private void ShowToastMessage(string msg)
        {
            // Hops to the UI thread so the toast can be raised from a background callback.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomToast.ShortMessage(msg);
            });
        }

        private void OnBtnClose(object sender, EventArgs args)
        {
            try
            {
                Navigation.PopModalAsync();
                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnBtnClose " + ex.Message.ToString());
            }
        }

        public void OnAcceptBtnClick(object sender, EventArgs args)
        {
            try
            {
                // Opacity doubles as the checkbox state: AcceptBtn1 at 1 means accepted. Exactly
                // one of the two images is visible after each tap.
                if (AcceptBtn1.Opacity == 0)
                {

                    AcceptBtn1.Opacity = 1;
                    AcceptBtn.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = true;
                }
                else
                {
                    AcceptBtn.Opacity = 1;
                    AcceptBtn1.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = false;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptBtnClick " + ex.Message.ToString());
            }
        }

        public void OnAcceptLableClick(object sender, EventArgs args)
        {
            try
            {
             
                    ProfileWebView _ProfileWebView = new ProfileWebView("TermsOfServices");
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(_ProfileWebView);
                

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptLableClick " + ex.Message.ToString());
            }
        }
        public void OnRegisterSuccess()
        {
            try
            {
                // Closes without animation once registration succeeds.
                Navigation.PopModalAsync(false);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnRegisterSuccess " + ex.Message.ToString());
            }

        }

        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // Read before the toggle. A null RegPassword throws here and is only logged, so
                // the eye icons stay unchanged.
                var textlen = vm.RegPassword.Length;
                // EyeOn hidden means the text is currently shown, so this tap masks it again.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    txt_Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    txt_Password.IsPassword = false;
                }
                txt_Password.CursorPosition = textlen + 1;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnTapPass " + ex.Message.ToString());
            }
        }
        #endregion

        #region Page Loders
        public async void ShowPageLoders(string LoderName, bool IsShow)
        {
            try
            {
                // Only "REGISTERCLICK" is handled; any other loader name is ignored.
                if (LoderName == "REGISTERCLICK")
                {

                    if (IsShow)
                    {
                        LoderRegisterParent.IsVisible = true;
                        PageRegisterLoder.IsRunning = true;
                        // Pulses the button to 0.95 and back over 100 ms each, 200 ms in total,
                        // after the spinner is already visible.
                        await Btn_RegisterUser.ScaleTo(0.95, 100);
                        await Btn_RegisterUser.ScaleTo(1.0, 100);
                    }
                    else
                    {
                        LoderRegisterParent.IsVisible = false;
                        PageRegisterLoder.IsRunning = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
