using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using BraroDex.Views.Lobby;
using System.Linq;
using System.Net.Http;
using Plugin.Settings;
using static BraroDex.UtilityClasses.ModCommon;
using BraroDex.ViewModels.Lobby;
using BraroDex.UtilityClasses;
using BraroDex.Models;
using BraroDex.Views.Cashier;
using System.Runtime.InteropServices;
using BraroDex.Views.Menu;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml.Internals;
using Rg.Plugins.Popup.Pages;
using BraroDex.Views.CommanPages;
using BraroDex.Views.Profile;
using BraroDex.Models.TournamentModels;
using BraroDex.Views.GlobalTournaments;
using BraroDex.NativeControls;
using Microsoft.Win32.SafeHandles;
using Xamarin.Essentials;
namespace BraroDex.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Serves as the page's BindingContext and as the source of reward details.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();
        Animation RequestAnimation = new Animation();
        MTTTables MTTListObj;
        /// <summary>
        /// Stays 0 until GetRewardsDetails succeeds. OnGiftTap stores it as GiftVersionCode.
        /// </summary>
        private int RewardsVersion;
        /// <summary>
        /// Defaults that OnGiftTap uses until GetRewardsDetails replaces them.
        /// </summary>
        private string RewardsURL = ModCommon.BaseURL + "app/rewards.asp";
        private string RewardsTitle = "Rewards";
        RewardDetails ObjRewardsData;
        AcceptRejectPanel ObjAcceptRejectPanel = new AcceptRejectPanel();
        UrlWebViewSource TopBannerSource;
        UrlWebViewSource BottomBannerSource;
        HtmlWebViewSource htmlSource;
        private bool disposed;
        /// <summary>
        /// Zero pointer with ownsHandle false, so disposing it never releases an operating-system
        /// handle.
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        public HomeLobby()
        {
            TopBannerSource = new UrlWebViewSource();
            BottomBannerSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = @"
                <!DOCTYPE html>
                <html>
                    <head>
                        <style>
                            body {
                                         margin:0;padding:0;font-size:20; text-align:justify;
                                         background-color: #0A0A0A;
                            }
                        </style>
                    </head>
                    <body>
                    </body>
                </html>";
            // Set before InitializeComponent so XAML bindings resolve against vm when the page is
            // first built.
            BindingContext = vm;
            InitializeComponent();
            // Login-dependent setup waits for this message. SetLeaderBoardPage reads
            // objMainUserViewModel, and the admin-message handler needs it too.
            MessagingCenter.Subscribe((App)Application.Current, "LoadValuesAfterLogin", (App sender) =>
            {
                try
                {
                    SetLeaderBoardPage();
                    // Both branches set the same label. Only real-money users load rewards and see
                    // the notification popup.
                    if (ModCommon.IsPlayMoneyUser == false)
                    {
                        lblCashGame.Text = "How to play";
                        GetRewardsDetails();
                        ShowNotifications();
                    }
                    else
                    {
                        lblCashGame.Text = "How to play";
                        MessagingCenter.Send((App)Application.Current, "NotificationsClosed");      // no notifications: the lobby may show started tournaments now
                    }
                    // Admin messages arrive off the UI thread as far as this code knows, so
                    // DisplayAdminMSG marshals them to the main thread.
                    if (App.objMainUserViewModel != null)
                    {
                        App.objMainUserViewModel.DisplayAdminMessages += (obj) =>
                        {
                            DisplayAdminMSG(obj);
                        };
                    }
                }
                catch (Exception ex)
                {
                    TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message.ToString());
                }
            });
            // Lets other parts of the app toggle this page's menu by message.
            MessagingCenter.Subscribe((App)Application.Current, "SetMenuOptionTabActive", (App sender) =>
            {
                Menuoption();
            });
            ObjAcceptRejectPanel.MessageText = "";
        }
        private void ShowNotifications()
        {
            // Pushing a popup is UI work, so it is posted to the main thread. Closing the popup
            // sends NotificationsClosed so waiting listeners continue.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    NotificationBaners notifications = new NotificationBaners();
                    notifications.PopupClose += () => MessagingCenter.Send((App)Application.Current, "NotificationsClosed");     // as MainLobby.ShowNotificationPage: then the started tournaments
                    await PopupNavigation.Instance.PushAsync(notifications, true);
                }
                catch (Exception ex)
                {
                    TraceLog("Error HomePage-ShowNotifications " + ex.Message.ToString());
                }
            });
        }
        /// <summary>
        /// Hides the menu and clears Istapped on every return to this page, so a guard left set
        /// cannot block later taps.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                MenuOption_OnMenuClicked(false);
                Istapped = false;
            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// This page always uses the -android banner pages, whatever the user type.
        /// </summary>
        public async void SetLeaderBoardPage()
        {
            try
            {
                Encryption objcry = new Encryption();

                string src = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID.ToString();
                string encryptedText = objcry.Encrypt(src);

                CV_TopAdvertiseBanner.Source = htmlSource;
                TopBannerSource.Url = ModCommon.BaseURL + "APP/mobile/topbanner-android.asp";
                BottomBannerSource.Url = ModCommon.BaseURL + "APP/mobile/bottombanner-android.asp";
                CV_TopAdvertiseBanner.Source = TopBannerSource;
            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message.ToString());
            }
        }
        private async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                // Tap guard: a tap that arrives while another handler is still running returns at
                // once and leaves the flag to that handler. The reset after the catch runs on both
                // success and logged failure.
                if (Istapped)
                {
                    return;
                }
                Istapped = true;

                // Count is checked first because Last() throws on an empty stack. A cashier page
                // already on top is not pushed again.
                if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                {
                    await Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString());
            }
            Istapped = false;
        }
        private async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (Istapped)
                {
                    return;
                }
                Istapped = true;

                await PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
            Istapped = false;
        }
        private async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (Istapped)
                {
                    return;
                }
                Istapped = true;

                await PopupNavigation.Instance.PushAsync(new GiftPopup(RewardsTitle, RewardsURL), true);
                // Recorded only after the popup push completes. If the push throws, the stored
                // version is not updated.
                SettingsImplementationChanges.GiftVersionCode = RewardsVersion;
            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
            Istapped = false;
        }
        /// <summary>
        /// Tapping the background only closes the menu. Play-money users use IPhoneMenuOption,
        /// others use MenuOption, and FrameTourn always follows the menu.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser == true)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage OnImageBGTap " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Toggles the menu that matches the user type, with FrameTourn shown or hidden alongside
        /// it.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser == true)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }

                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }

                }
            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage Menuoption " + ex.Message.ToString());
            }
        }
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Tap events without an item are ignored.
            if (e.Item == null)
            {
                return;
            }
            try
            {
                dynamic tapped_item = e.Item;
                // Not awaited. OpenTourneyLobby only posts work to the main thread and returns.
                OpenTourneyLobby(tapped_item);
            }
            catch (Exception ex)
            {
                TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// TourID and Password are read dynamically. If either member is missing, a run-time binder
        /// exception is thrown and logged by the inner catch. The outer try covers only the
        /// posting.
        /// </summary>
        public async Task OpenTourneyLobby(object TournamentData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                        {
                            await Navigation.PushModalAsync(new TournamentGameDetails(((dynamic)TournamentData).TourID, true, ((dynamic)TournamentData).Password));
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
        private void DisplayAdminMSG(string obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(obj);
                }
                catch (Exception ex)
                {
                    TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message.ToString() + ex.StackTrace.ToString());
                }
            });
        }

        /// <summary>
        /// true shows the menu and FrameTourn, false hides both. OnAppearing passes false.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser == true)
                {
                    if (IsClick == true)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;

                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;

                    }
                }
                else
                {
                    if (IsClick == true)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;

                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;

                    }
                }


            }
            catch (Exception ex)
            {
                TraceLog("Error HomeLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Title and PageLink are copied before Version is converted. A null Version gives 0. A
        /// non-numeric one such as "v2" throws FormatException, which leaves the new title and URL
        /// set and the old version kept.
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                ObjRewardsData = await vm.GetRewardDetails();
                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    RewardsVersion = Convert.ToInt32(ObjRewardsData.Version);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message.ToString());
            }
        }
        public void PlayNewGiftAnimation()
        {
        }
        internal Animation GiftAnimation()
        {
            return new Animation();
        }

        void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                // Not awaited, so a failed push is not caught here.
                Navigation.PushModalAsync(new ProfilePage());
            }
            catch (Exception ex)
            {
                TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }
        private async void Onbtn_cashgamesClick(object sender, EventArgs e)
        {
            try
            {
                // Press animation: scale to 60% over 100 ms, then back over 100 ms. The browser
                // opens only after about 200 ms.
                await btncashgames.ScaleTo(0.6, 100); await btncashgames.ScaleTo(1, 100);
                await OpenUrlinBrowser(BaseURL + "cobra.asp");
            }
            catch (Exception ex)
            {
                TraceLog(ex.Message);
            }
        }
        private async void Onbtn_sitngoClick(object sender, EventArgs e)
        {
            try
            {
                if (Istapped)
                {
                    return;
                }
                Istapped = true;
                await btnsitngo.ScaleTo(0.6, 100); await btnsitngo.ScaleTo(1, 100);
                CustomToast.LongMessage("Coming soon");

            }
            catch (Exception ex)
            {
                TraceLog("Error HomePage Onbtn_sitngoClick " + ex.Message);
            }
            Istapped = false;
        }

        public async Task OpenUrlinBrowser(string WebUri)
        {
            try
            {
                // On iOS the URL is opened directly, without a CanOpenAsync check.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Launcher.OpenAsync(WebUri);
                    return;
                }
                if (await Launcher.CanOpenAsync(WebUri))
                {
                    await Launcher.OpenAsync(WebUri);
                }
                else
                {
                    await Launcher.OpenAsync(WebUri);
                }

            }
            catch (Exception ex)
            {
                TraceLog("Error GameTable-OpenUrlinBrowser " + ex.Message.ToString());
            }
        }
        private async void Onbtn_brarodexClick(object sender, EventArgs e)
        {
            try
            {
                if (Istapped)
                {
                    return;
                }
                Istapped = true;
                await btnbrarodex.ScaleTo(0.6, 100); await btnbrarodex.ScaleTo(1, 100);
                try
                {

                    // Real-money users switch to the cash-game page with money type "R".
                    // Play-money users are offered the contact prompt instead.
                    if (ModCommon.IsPlayMoneyUser == false)
                    {
                        LobbyFilters.Moneytype = "R";
                        MessagingCenter.Send((App)Application.Current, "SETCOBRACASHGAMEPAGE");
                    }
                    else
                    {
                        await ShowContactPanel();
                    }

                }
                catch (Exception ex)
                {
                    TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                TraceLog(ex.Message);
            }
            Istapped = false;
        }
        private async Task ShowContactPanel()
        {
            try
            {
                ObjAcceptRejectPanel.MessageText = "Do you want to contact the admin to become a member?";
                // A fresh panel is made for each prompt. The Yes/No handlers below are then
                // attached to this instance only.
                ObjAcceptRejectPanel = null;
                ObjAcceptRejectPanel = new AcceptRejectPanel
                {

                    MessageText = "Do you want to contact \nthe admin to  \nbecome a member?"
                };
                // Completes with true for Yes and false for No. The await below resumes only when
                // one of the buttons fires.
                var tcs = new TaskCompletionSource<bool>();

                // Subscribe to Yes/No event
                ObjAcceptRejectPanel.BtnYesClicked += (sender, args) =>
                {
                    // SetResult throws if the task is already completed. This check makes a second
                    // tap on either button harmless.
                    if (!tcs.Task.IsCompleted)
                        tcs.SetResult(true);
                };

                ObjAcceptRejectPanel.BtnNoClicked += (sender, args) =>
                {
                    if (!tcs.Task.IsCompleted)
                        tcs.SetResult(false);
                };

                await PopupNavigation.Instance.PushAsync(ObjAcceptRejectPanel, true);

                // Wait for user response
                bool userChoice = await tcs.Task;

                if (userChoice)
                {
                    // The message carries the user's email and user ID.
                    await OpenWhatsApp("+44 7700 900000", $"Hi, I am {App.objMainUserViewModel.UserEmail}. " +
                        $"My user ID is {App.objMainUserViewModel.UserId}." +
                        $" I would like to become a member on BraroDex.example.");
                }

            }
            catch (Exception ex)
            {
                TraceLog("Error ShowAcceptRejectPanel " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Any failure ends in a toast, so callers never see an exception from this method.
        /// </summary>
        public static async Task OpenWhatsApp(string phoneNumber, string message = "")
        {
            try
            {
                string encodedMessage = Uri.EscapeDataString(message);
                string whatsappUrl = $"https://api.whatsapp.com/send?phone={phoneNumber}&text={encodedMessage}";

                if (await Xamarin.Essentials.Launcher.CanOpenAsync(whatsappUrl))
                {
                    await Xamarin.Essentials.Launcher.OpenAsync(whatsappUrl);
                }
                else
                {
                    await Xamarin.Essentials.Launcher.OpenAsync(whatsappUrl);
                }
            }
            catch (Exception)
            {
                CustomToast.LongMessage("Unable to open WhatsApp.");
            }
        }
        private async void Onbtn_playFreeGamesClick(object sender, EventArgs e)
        {
            try
            {
                if (Istapped)
                {
                    return;
                }
                Istapped = true;
                await btnplayFreeGames.ScaleTo(0.6, 100); await btnplayFreeGames.ScaleTo(1, 100);
                try
                {

                    // "P" selects free games, as "R" selects cash games in Onbtn_brarodexClick.
                    LobbyFilters.Moneytype = "P";
                    MessagingCenter.Send((App)Application.Current, "SETCOBRAFREEGAMEPAGE");

                }
                catch (Exception ex)
                {
                    TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                TraceLog(ex.Message);
            }
            Istapped = false;
        }
        private async void Onbtn_TourniesClick(object sender, EventArgs e)
        {
            try
            {
                if (Istapped)
                {
                    return;
                }
                Istapped = true;
                await btnTournies.ScaleTo(0.6, 100); await btnTournies.ScaleTo(1, 100);
                MessagingCenter.Send((App)Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                TraceLog(ex.Message);
            }
            Istapped = false;
        }
        ~HomeLobby()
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
            // Repeated calls return here, so Dispose can be called any number of times.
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
