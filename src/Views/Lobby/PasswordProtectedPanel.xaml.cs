using System;
using BraroDex.ViewModels.Lobby;
using System.Net.Http;
using Newtonsoft.Json;
using BraroDex.Views.Lobby.filterPages;
using BraroDex.Views.Table;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using BraroDex.Interfaces;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel
    {
        /// <summary>
        /// Raised with true only after a matching password, and with false on close or cancel.
        /// </summary>
        public event ProtectedTableCommandDelegate ProtectedTableCommand;

        GameLobbyViewModel vm = new GameLobbyViewModel();

        string _Password;

        public PasswordProtectedPanel(object ObjLobbyData)
        {
            // A non-string argument throws InvalidCastException, while null is accepted.
            _Password = (string)ObjLobbyData;

            this.BindingContext = vm;

            InitializeComponent();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                ProtectedTableCommand?.Invoke(false);

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // When EyeOn is hidden the text is shown, so this tap masks it again.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;

                    Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;

                    Password.IsPassword = false;
                }

                if (_Password != null)
                    Password.CursorPosition = (_Password.Length) + 1;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnTapPass" + ex.Message);
            }
        }

        private async void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
                ProtectedTableCommand?.Invoke(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message);
            }
        }

        private async void OnBtnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // String == is an ordinal, case-sensitive comparison.
                if (vm.Password == _Password)
                {
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        // The popup is popped before the event fires, so subscribers run after it
                        // has left the stack.
                        await PopupNavigation.Instance.PopAsync();
                    }
                    ProtectedTableCommand?.Invoke(true);
                }
                else
                {
                    // On a mismatch the entry is cleared and the popup stays open for another try.
                    vm.Password = "";
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidPass"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message);
            }
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the panel closes only through the
        /// close, cancel or OK handlers, which all raise ProtectedTableCommand.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
