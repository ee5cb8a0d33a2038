/*
 * Shows a popup where the user changes their nickname, backed by its own ProfilePageViewModel
 * instance. The constructor seeds that view model with the current nickname from the app-wide user
 * view model and starts loading the cost message. It then binds the page and subscribes to
 * SaveNickName, so a successful save shows a toast and closes the popup. Typed names are kept to
 * 12 characters from letters, digits and underscore.
 */
using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.ViewModels.Profile.ProfilePageViewModel;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeNicknamePopup : PopupPage
    {
        private ProfilePageViewModel vm = new ProfilePageViewModel();
         
        public ChangeNicknamePopup()
        {
            vm.Obj_NickName = App.objMainUserViewModel.NickName;
            // Not awaited: the cost message reaches vm.ShowCostMessage after the call returns, and
            // failures are only traced.
            ShowCountCostFromDB();
            BindingContext = vm;
            vm.SaveNickName += () =>
            {
                OnNickNameCreatedSuccessfully();
            };
            InitializeComponent();
        }
         
        private void OnBtnClosePopup(Object sender, EventArgs args)
        {
            try
            {
                // Popping only when the stack is non-empty avoids popping with no popup open; the
                // pop itself is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async void OnNickNameCreatedSuccessfully()
        {
            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgNickNameUpdate"));
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void UserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null)
                {
                    // A 13-character entry is cut to its first 12; setting Text raises this
                    // handler again with the shorter value.
                    if (e.NewTextValue.Length > 12)
                        UserName.Text = UserName.Text.Remove(12);

                    Regex regex = new Regex(@"^[a-zA-Z0-9_]+$");

                    // Rejected input reverts to the previous text, so typing "ab-" leaves "ab";
                    // empty text is allowed.
                    if (e.NewTextValue.Length > 0 && !regex.IsMatch(e.NewTextValue))
                        UserName.Text = e.OldTextValue;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeNickName-GetVerificationCode " + ex.Message.ToString());
            }
        }

        public async void ShowCountCostFromDB()
        {
            try
            {
                ShowCountCostMessage WC = await vm.ShowChangeCount();
                vm.ShowCostMessage = WC.CostMessage;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeNickName-ShowCountCostFromDB " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content detaches the page's visual tree once it is off screen.
            this.Content = null;
        }
    }
}
