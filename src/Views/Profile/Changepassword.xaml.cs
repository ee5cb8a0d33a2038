/*
 * A change-password popup. Submit checks the old, new and confirm fields from the bound
 * LoginViewModel, then posts them with the user's skin, id and email to the ChangePassword API. It
 * closes on a reply of 1. Each failed check or reply shows a translated toast and keeps the popup
 * open.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Changepassword : PopupPage
    {
        public bool IsPageOpen = false;
        private LoginViewModel vm = new LoginViewModel();

        public Changepassword()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        private async void OnSubmitClick(object sender, EventArgs args)
        {
            try
            {
                // Checks run in order and stop at the first failure, so only one toast shows.
                if (string.IsNullOrWhiteSpace(vm.IsOldpass))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterOldPass"));
                    return;
                }
                // The new password must be 6 to 12 characters long. "abcde" (5) and any
                // 13-character value are rejected, and whitespace-only input also fails.
                if (string.IsNullOrWhiteSpace(vm.IsNewpass) || vm.IsNewpass.Length < 6 || vm.IsNewpass.Length > 12)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterNewPass"));
                    return;
                }
                if (vm.IsNewpass != vm.IsReConfirmNewpass)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgPasswordNotMatch"));
                    return;
                }
                // The button stays disabled during the call so a second tap can't send twice. It
                // is re-enabled after the reply or in the catch.
                btnSubmit.IsEnabled = false;
                var ObjChange = new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, UserName = App.objMainUserViewModel.UserEmail, OldPassword = vm.IsOldpass, NewPassword = vm.IsNewpass };
                var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("ChangePassword", ObjChange));
                btnSubmit.IsEnabled = true;
                // Any reply other than 1, including null, is reported as a wrong old password.
                if (res != null && res.ToString() == "1")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgPasswordChanged"));
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidOldPass"));
                }
            }
            catch (Exception ex)
            {
                btnSubmit.IsEnabled = true;
                ModCommon.TraceLog("Error Changepassword-OnSubmitClick " + ex.Message);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        private void ClosePopup()
        {
            try
            {
                // Removes the page only if it is on the popup stack, so a second close does
                // nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Changepassword-ClosePopup " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
