using BraroDex.Models;
using BraroDex.ViewModels.Lobby;
using BraroDex.Views.CommanPages;
using BraroDex.Views.Cashier;
using BraroDex.Views.Notification;
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using BraroDex.UtilityClasses;
using BraroDex.LanguageHelpers;
using System.Globalization;
#if ANDROID
using Plugin.CurrentActivity;
using Android.Content;
#elif IOS
using Plugin.CurrentActivity;
using UIKit;
#endif
using System.Net.Sockets;
using System.Threading.Tasks;
using BraroDex.Views.LOGIN;
using BraroDex.Views.Lobby;
using System.CodeDom.Compiler;

using BraroDex.Views.Profile;
using BraroDex.Views.GamePlay;
using LanmeRen.UtilityClasses;

namespace BraroDex
{
    public partial class App : Xamarin.Forms.Application
    {
        public static double DisplayScreenWidth = 0;
        public static double DisplayScreenHeight = 0;
        public static double DisplayScreenNotchHeight = 0;
        public static float DisplayScaleX = 0;
        public static float DisplayScaleY = 0;
        public static float DisplayScale = 0;
        public static double DSF = 0;
        public static double DPI = 0;
        public static double FontScale = 1;
        public static double BarHeight = 0;
        public static double ReferenceDSF = 3;
        
        #region "STORE GENERAL PROPERTIES"
        public static string CurrencySymbol = "";

        public static double DefaultFontSize8 = 8;
        public static double DefaultFontSize9 = 9;
        public static double DefaultFontSize10 = 10;
        public static double DefaultFontSize11 = 11;
        public static double DefaultFontSize12 = 12;
        public static double DefaultFontSize13 = 13;
        public static double DefaultFontSize14 = 14;
        public static double DefaultFontSize15 = 15;
        public static double DefaultFontSize16 = 16;
        public static double DefaultFontSize17 = 17;
        public static double DefaultFontSize18 = 18;
        public static double DefaultFontSize19 = 19;
        public static double DefaultFontSize20 = 20;
        public static double DefaultFontSize22 = 22;
        public static double DefaultFontSize25 = 25;
        public static double DefaultFontSize30 = 30;
        public static double DefaultFontSize45 = 45;
        public static double CadrLabelFontSize12 = 12;
        public static double CadrLabelFontSize13 = 13;
        public static double CadrLabelFontSize16 = 16;
        public static string FontAwesomeRegular = "fa_regular";

        #endregion
        public static TranslateExtension translateExtension = new TranslateExtension();

        public static CultureInfo CustCultureInfo = new CultureInfo("en-US")
        {
            NumberFormat = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = "," }
        };
        public static CultureInfo MultiLangCultureInfo = new CultureInfo("en-US");

        string ActiveLang = "en";

        public static ViewModels.Lobby.MainUserViewModel objMainUserViewModel;
      
        public static ObservableCollection<PlayerCards> PlayerCardsList = new ObservableCollection<PlayerCards>();
        public static int ClubID = 0;
        public static NavAccessLib objNavAccessLib = new NavAccessLib();
        public static Rg.Plugins.Popup.Contracts.IPopupNavigation PopupNavigation { get { return Rg.Plugins.Popup.Services.PopupNavigation.Instance; } }

        public App()
        {
            SetCultureToUSEnglish();
            InitializeComponent();
            DLToolkit.Forms.Controls.FlowListView.Init();
            
            SetLanguage();

            System.Threading.Tasks.Task.Run(() => { AnimationCLS.AnimationInitiliase(); });

            UriImageSource uriImageSource = new UriImageSource();
            uriImageSource.Uri = new Uri("http://lorempixel.com/1920/1080/sports/7/");

            objMainUserViewModel = new MainUserViewModel();

            ModCommon.DeviceIMEI = Xamarin.Forms.DependencyService.Get<BraroDex.Models.IDevice>().GetIdentifier();

            try
            {
                if (SettingsImplementationChanges.IsRememberMe && !string.IsNullOrEmpty(SettingsImplementationChanges.App_Id))
                {
                    Encryption encryptionObj = new Encryption();
                    string[] credentials = encryptionObj.Decrypt(SettingsImplementationChanges.App_Id).Split('|');
                    objMainUserViewModel.UserEmail = credentials[0];
                    objMainUserViewModel.Password = credentials[1];
                    
                }
                MainPage = (new LoginPage(new MainTabPage()));
                if (!ModCommon.IsDefaultValuesLoaded)
                {
                    LoadDefaults();
                }
                
            }    
            catch (Exception ex)
            {
                MainPage = (new LoginPage(new MainTabPage()));
                ModCommon.TraceLog("Error App-DirectLogin " + ex.Message);
                if (!ModCommon.IsDefaultValuesLoaded)
                {
                    LoadDefaults();
                }
            }

        }

        private void SetCultureToUSEnglish()
        {
            try
            {
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            }
            catch (Exception ex)
            {
                // Handle exception, fallback to default culture
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
                ModCommon.TraceLog("Error SetCultureToUSEnglish " + ex.Message);
            }
        }

        public static double ConvertWidthPixelsToDp(float pixelValue)
        {
            return pixelValue * DisplayScaleX / DSF;
        }

        public static double ConvertHeightPixelsToDp(float pixelValue)
        {
            return pixelValue * DisplayScaleY / DSF;
        }

        public static async Task ShowPage(Page page, bool animated)
        {
            try
            {
                await Current.MainPage.Navigation.PushModalAsync(page, animated);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error App-ShowPage " + ex.Message);
            }
        }

        public static void ErrLog(string msg, Exception ex)
        {
            ModCommon.TraceLog("Error " + msg + " " + ex?.Message);
        }

        public static async Task LoadDefaults()
        {
            try
            {

                if (!ModCommon.IsDefaultValuesLoaded)
                {

                    #region "SET LOCAL API URL"
                    ModCommon.IsDefaultValuesLoaded = true;
                    ModCommon.IP_ADDRESS = "203.0.113.10";
                    ModCommon.PORT = 9600;
                    ModCommon.WebAPi = "https://ws.cardroom.example/API/webapi.aspx/";
                    ModCommon.BaseURL = "https://cardroom.example/";
                    ModCommon.IsIOSApproved = true;
                    ModCommon.IOSDownloadLink = "";
                    ModCommon.isPrintLogs = "Y";
                    ModCommon.UpdateURL = "https://cardroom.example/";
                    #endregion

                    #region "SERVER SETTING (host:webport; empty keeps the addresses above)"
                    string server = Environment.GetEnvironmentVariable("BRARODEX_SERVER");
                    if (!string.IsNullOrEmpty(server))
                    {
                        string host = server.Split(':')[0];
                        foreach (var field in typeof(ModCommon).GetFields().Where(f => f.Name.EndsWith("_ADDRESS") && f.FieldType == typeof(string)))
                            field.SetValue(null, host);
                        ModCommon.WebAPi = "http://" + server + "/API/webapi.aspx/";
                        ModCommon.MainAPIService_URL = "http://" + server + "/WS/api.aspx/";
                        ModCommon.BaseURL = "http://" + server + "/";
                        ModCommon.UpdateURL = ModCommon.BaseURL;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ModCommon.IP_ADDRESS = "203.0.113.10";
                ModCommon.PORT = 9600;
                ModCommon.WebAPi = "https://ws.cardroom.example/API/webapi.aspx/";
                ModCommon.TraceLog("Error App-LoadDefaults " + ex.Message);
            }
        }

        private void SetLanguage() //Use to set langauge 
        {
            try
            {

                try
                {
                    if (string.IsNullOrEmpty(SettingsImplementationChanges.Lang)) SettingsImplementationChanges.Lang = "en"; ActiveLang = SettingsImplementationChanges.Lang;
                }
                catch (Exception ex)
                {
                    ActiveLang = "en";
                    ModCommon.TraceLog("Error App-SetLanguage " + ex.Message);
                }
                MultiLangCultureInfo = new CultureInfo(ActiveLang);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error App-SetLanguage " + ex.Message);
            }
        }

        private async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + exc.Message);
            }
        }

        
        public void OnCreditClick(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    return;
                }
                else
                {
                    objMainUserViewModel.isBackBtnVisible = true;
                    MessagingCenter.Send<App>(((App)Application.Current), "OpenCashierPage");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("OnCreditClick " + ex.Message);
            }
        }
        private void OnReloadChipsClick(object sender, EventArgs args)
        {
            try
            {
                LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("REFILLPLAYMONEY\t" + objMainUserViewModel.UserEmail + "\t" + objMainUserViewModel.SkinID.ToString() + "\n"));
                LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message);
            }
        }

        public void SetDefaultStyle()
        {
        }

        
        public async void OnShareClick(object sender, EventArgs args)
        {
            try
            {
                DateTime d = System.DateTime.Now;
                string str1 = string.Format("{0}-{1}-{2} {3}-{4}-{5}", d.Day, d.Month, d.Year, d.Hour, d.Minute, d.Second);
                string filename = "Amz_Club_" + str1 + ".png";
                var username = objMainUserViewModel.UserEmail;
                string message = " BraroDex " + username + " Club Statics";
                var buffer = await DependencyService.Get<BraroDex.Models.IScreen>().CaptureScreenAsync();
                if (Device.RuntimePlatform == Device.Android)
                {
                    File.WriteAllBytes("/sdcard/Pictures/" + filename, buffer);
                    Plugin.ShareFile.CrossShareFile.Current.ShareLocalFile("/sdcard/Pictures/" + filename, message);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), filename);
                    File.WriteAllBytes(path, buffer);
                    Plugin.ShareFile.CrossShareFile.Current.ShareLocalFile(path, message);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error App-OnShareClick " + ex.Message);
                await (Xamarin.Forms.Application.Current.MainPage).DisplayAlert("Error", "Please allow permission to access local storage.", "ok");
                DependencyService.Get<BraroDex.Models.ISetting>().OpenSettings();
            }
        }

        void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        if (Application.Current.MainPage.Navigation.ModalStack.Count == 0 || Application.Current.MainPage.Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                        {
                            objMainUserViewModel.isBackBtnVisible = true;
                            Application.Current.MainPage.Navigation.PushModalAsync(new ProfilePage());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message);
            }
        }

        void OnBtnBackGameLobbyClick(object sender, EventArgs args)
        {
            try
            {
                objMainUserViewModel.isBackBtnVisible = false;
                Application.Current.MainPage.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error App-OnBtnBackGameLobbyClick " + ex.Message);
            }
        }
        void OnBtnCobraLobbyBackClick(object sender, EventArgs args)
        {
            try
            {
                objMainUserViewModel.isBackBtnVisible = false;
                MessagingCenter.Send<App>(((App)Application.Current), "UPDATEHOMELOBBYTABES");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error App-OnBtnBackGameLobbyClick " + ex.Message);
            }
        }
        void OnBtnImgMenuOptionClick(object sender, EventArgs args)
        {
            try
            {
                MessagingCenter.Send<App>(((App)Application.Current), "SetMenuOptionTabActive");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("OnBtnImgMenuOptionClick " + ex.Message);
            }
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            ModCommon.IsAppActive = false;

        }
        protected override void OnStart()
        {
            base.OnStart();
            ModCommon.IsAppActive = true;
            
        }
        protected override void OnResume()
        {
            base.OnResume();
            ModCommon.IsAppActive = true;

        }
    }
}
