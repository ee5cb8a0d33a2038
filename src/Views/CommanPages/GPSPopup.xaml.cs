/*
 * Shows a GPS prompt in one of two modes chosen at construction: a permission mode or a
 * location-off mode, each with its own body and button. Allowing enables GPS through the platform
 * service except on iOS. Declining in permission mode opens the app settings. Declining in
 * location mode, or closing, sends "SITOUT" to listeners for a seated player and shows a toast.
 * Every handler then pops the popup.
 */
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GPSPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Fired only when isPlayerSited is true; it is invoked without a null check, so callers
        /// creating a seated popup must subscribe first.
        /// </summary>
        public event GpsDisallowClickEvent OnGpsDisallowClicked;
        public bool iFromPermission;
        public bool isPlayerSited;
        public GPSPopup(bool iFromPermission, bool isPlayerSited)
        {
            InitializeComponent();
            this.iFromPermission = iFromPermission;
            this.isPlayerSited = isPlayerSited;
            // Exactly one body and button pair is shown, which decides whether the permission or
            // the location flow is reachable.
            if (iFromPermission)
            {               
                Permissionbutton.IsVisible = true;
                Permissonbody.IsVisible = true;
                Locationbody.IsVisible = false;
                Locationbutton.IsVisible = false;
            }
            else
            {
                Permissionbutton.IsVisible = false;
                Permissonbody.IsVisible = false;
                Locationbody.IsVisible = true;
                Locationbutton.IsVisible = true;
            }
        }
        void AllowedEvent(object sender, System.EventArgs args)
        {
            var dependService = DependencyService.Get<Models.IGPSPermission>();
            // On iOS the popup only closes and GPS is left unchanged.
            if (Device.RuntimePlatform != Device.iOS)
                dependService.EnableGPS();
            PopupNavigation.Instance.PopAsync(true);
        }
        void DontAllowEvent(object sender, System.EventArgs args)
        {
            if (iFromPermission)
            {
                OpenAppSettings();
            }
            else
            {
                if (isPlayerSited)
                {
                    OnGpsDisallowClicked.Invoke("SITOUT");
                }
                UtilityClasses.CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgNeedGpsToplay"));
            }
            PopupNavigation.Instance.PopAsync(true);
        }
        void OpenAppSettings()
        {
            // On any other platform no settings screen opens, though the caller still pops the
            // popup.
            switch (Device.RuntimePlatform)
            {

                case Device.Android:
                    AppInfo.ShowSettingsUI();
                    break;
                case Device.iOS:
                    AppInfo.ShowSettingsUI();
                    break;
            }
        }
        /// <summary>
        /// Same close logic as the overload below, taking the signature of a TouchView completion
        /// handler.
        /// </summary>
        void OnBtnClosePopup(TouchView sender, TouchCompletedEventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked.Invoke("SITOUT");
            }
            UtilityClasses.CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgNeedGpsToplay"));
            PopupNavigation.Instance.PopAsync(true);
        }
        void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked.Invoke("SITOUT");
            }
            UtilityClasses.CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgNeedGpsToplay"));
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
