/*
 * Two menu handlers, each queued onto the main thread: one sends chip-refill and credit-info
 * requests over the socket and shows a toast, the other opens the account-switch popup in logout
 * mode. Both then raise OnMenuClicked with false.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneMenuOption : ContentView
    {
        public event Menu.GlobalMenunDelegate OnMenuClicked;
        public IPhoneMenuOption()
        {
            InitializeComponent();
        }
        void OnReloadChipsClick(object sender, EventArgs args)
        {
            try
            {
                // The try above covers only queueing this lambda, so exceptions thrown later
                // inside it are not logged here.
                Device.BeginInvokeOnMainThread(() =>
                {
                    
                    // Tab-separated fields ending in a newline: command, user email, skin ID.
                    LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("REFILLPLAYMONEY" + "\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));
                    LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO" + "\n"));
                    BraroDex.UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChipsNotAvalible"));
                    OnMenuClicked(false);
                    return;
                });
            }
            catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString()); }
        }
        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Awaiting the push means OnMenuClicked is raised only after the popup is
                    // shown, and is skipped if the push throws.
                    await PopupNavigation.Instance.PushAsync(new Profile.SwitchAccountPopup("LOGOUT"), true);
                    OnMenuClicked(false);
                }
                catch (Exception ex) { BraroDex.UtilityClasses.ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + ex.Message.ToString()); }
                return;
            });
        }
    }
}
