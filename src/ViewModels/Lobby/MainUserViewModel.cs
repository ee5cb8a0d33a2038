/*
 * Keeps the signed-in player's profile, balances and header flags as properties that views bind
 * to, and owns the lobby-wide socket kept in AppServices.DBSocketManager. Login posts the
 * credentials to the web API and copies the reply onto this object. It then replaces that socket,
 * subscribes OnDBMessageReceived and asks for balances with CREDITINFO. Each socket line is split
 * on tabs and either updates the four balances or is passed on as a MessagingCenter message or a
 * toast. SendLogout announces the departure and closes the socket, while GetVersion runs apart
 * from both.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using LanmeRen.UtilityClasses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BraroDex.ViewModels.Lobby
{
    /// <summary>
    /// The logged-in player: identity, balances and the header's state; owner of the main ("DB") socket.
    /// </summary>
    public class MainUserViewModel : ChangePropertyClass
    {
        #region "PLAYER"
        private string _UserEmail = "";
        /// <summary>
        /// Properties that go through SetProperty are the ones bindings can observe; plain
        /// auto-properties such as Password and UserId give no change notice when they are written.
        /// </summary>
        public string UserEmail { get { return _UserEmail; } set { SetProperty(ref _UserEmail, value); } }

        /// <summary>
        /// Set by Login to the password it was given, after the server accepts the login.
        /// </summary>
        public string Password { get; set; } = "";

        private string _NickName = "";
        public string NickName { get { return _NickName; } set { SetProperty(ref _NickName, value); } }

        private string _UserEmailID = "";
        public string UserEmailID { get { return _UserEmailID; } set { SetProperty(ref _UserEmailID, value); } }

        public int UserId { get; set; }
        /// <summary>
        /// Sent as SkinId in the login and version requests; the login reply can overwrite it
        /// through PopulateObject if it carries a field of that name.
        /// </summary>
        public int SkinID { get; set; } = 1;
        public bool IsAdmin { get; set; }
        public int LoginDay { get; set; }
        public bool IsEmailVerified { get; set; }
        public bool IsDirectLogin { get; set; }
        public bool IsFreeChipPopupClosed { get; set; }
        public bool IsAllowRedeemvipChips { get; set; }

        private string _ProfileImageSource = "DefaultAvatar25";
        public string ProfileImageSource { get { return _ProfileImageSource; } set { SetProperty(ref _ProfileImageSource, value); } }
        #endregion

        #region "BALANCES"
        private double _PlayerChip;
        public double PlayerChip { get { return _PlayerChip; } set { SetProperty(ref _PlayerChip, value); } }

        private double _PlayerPlayChip;
        public double PlayerPlayChip { get { return _PlayerPlayChip; } set { SetProperty(ref _PlayerPlayChip, value); } }

        private double _VIPChips;
        public double VIPChips { get { return _VIPChips; } set { SetProperty(ref _VIPChips, value); } }

        private double _PlayerTourneyChips;
        public double PlayerTourneyChips { get { return _PlayerTourneyChips; } set { SetProperty(ref _PlayerTourneyChips, value); } }
        #endregion

        #region "HEADER"
        private bool _isBackBtnVisible;
        public bool isBackBtnVisible { get { return _isBackBtnVisible; } set { SetProperty(ref _isBackBtnVisible, value); } }

        private bool _IsVisibleMember = true;
        public bool IsVisibleMember { get { return _IsVisibleMember; } set { SetProperty(ref _IsVisibleMember, value); } }

        private bool _IsPlayFreeGames = true;
        public bool IsPlayFreeGames { get { return _IsPlayFreeGames; } set { SetProperty(ref _IsPlayFreeGames, value); } }
        #endregion

        public event Action<string> DisplayAdminMessages;

        /// <summary>
        /// Logs the player in through the web API, then opens the main socket. False when the server refuses the name or password.
        /// </summary>
        public async Task<bool> Login(string userName, string password)
        {
            // The request carries the current SkinID, so a value set before Login picks which skin
            // the server checks against.
            var objPlayer = new PlayerDetails { SkinId = SkinID, UserName = userName, UserPassword = password, IP = ModCommon.MyIPAddress, Source = ModCommon.CurrentDevice };
            string strData = await WebServiceCall.GetDataFromAPI("PlayerLogin", objPlayer);
            // A reply that is not JSON makes JToken.Parse throw, and Login has no catch, so the
            // exception reaches the caller.
            JToken objLogin = JToken.Parse(strData);
            // Any reply that is not a JSON object means refusal, and nothing on this object has
            // been changed yet.
            if (objLogin.Type != JTokenType.Object)
                return false;

            // Copies each reply field with a matching property name onto this object. The two
            // lines after it then set the email and password from the arguments, so a reply field
            // with the same name does not win.
            JsonConvert.PopulateObject(strData, this);
            UserEmail = userName;
            Password = password;
            ModCommon.GCurrentLogin = userName;
            ModCommon.IsPlayMoneyUser = objLogin.Value<bool>("IsPlayMoneyUser");

            // Disconnects the earlier socket before it is replaced, so a repeated Login does not
            // leave that connection open.
            AppServices.DBSocketManager?.Disconnect();
            AppServices.DBSocketManager = new DBSocketManager();
            // The handler is attached before connecting and sending, so the CREDITINFO answer is
            // not missed.
            AppServices.DBSocketManager.OnMessageReceived += OnDBMessageReceived;
            // A failed connection still lets Login return true: the web login stands, but no
            // balances are requested.
            if (await AppServices.DBSocketManager.ConnectAsync(ModCommon.IP_ADDRESS, ModCommon.PORT))
                await AppServices.DBSocketManager.SendAsync("CREDITINFO\t" + UserEmail + "\n");
            return true;
        }

        private void OnDBMessageReceived(string line)
        {
            try
            {
                // Field 0 names the command; commands not listed below are ignored.
                string[] cmd = line.Split('\t');
                switch (cmd[0])
                {
                    case "LOGOUT":                                                              // logged in elsewhere
                    case "KICKED":                                                              // an administrator's kick
                        Xamarin.Forms.MessagingCenter.Send<App, string>((App)Xamarin.Forms.Application.Current, "ShowLogoutPage", cmd[0]);
                        break;
                    case "MAINTANANCE":
                        // Shares the UpdateAppVesion message with GetVersion, which sends
                        // "UPDATE", so the subscriber tells the two cases apart by the argument.
                        Xamarin.Forms.MessagingCenter.Send<App, string>((App)Xamarin.Forms.Application.Current, "UpdateAppVesion", cmd[0]);
                        break;
                    case "CREDITINFO":
                        // For example, "CREDITINFO\t150\t1000\t20\t0" gives chips 150, play chips
                        // 1000, VIP 20 and tourney 0. A line with fewer fields throws after the
                        // earlier balances are already set.
                        PlayerChip = Convert.ToDouble(cmd[1], App.CustCultureInfo);
                        PlayerPlayChip = Convert.ToDouble(cmd[2], App.CustCultureInfo);
                        VIPChips = Convert.ToDouble(cmd[3], App.CustCultureInfo);
                        PlayerTourneyChips = Convert.ToDouble(cmd[4], App.CustCultureInfo);
                        break;
                    case "OPENTOURNAMENTTABLE":                                                 // a tournament the player registered for has started:
                        // Unlike the other cases, this message is posted to the main thread, and
                        // the whole field array is passed on.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>                      // [1] id, [2] name, [3] the ~ record MainLobby reads
                            Xamarin.Forms.MessagingCenter.Send<App, string[]>((App)Xamarin.Forms.Application.Current, "OPENTOURNAMENTTABLE", cmd));
                        break;
                    case "GSMBROADCASTINVITATION":                                              // another player's invitation, as the tables show it
                        CustomToast.ShortMessage(cmd[1]);
                        break;
                    case "REGISTERPLAYER":                                                      // the server's answer to a tournament (un)registration:
                    case "UNREGISTERPLAYER":                                                    // a refusal says why; the tournament pages reload
                        // The fourth field, present only when the line has more than three fields,
                        // holds the text shown for a refusal; RefreshMTTList is sent either way.
                        if (cmd.Length > 3)
                            CustomToast.ShortMessage(cmd[3]);
                        Xamarin.Forms.MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "RefreshMTTList");
                        break;
                }
            }
            catch (Exception ex)
            {
                // A bad line is logged and dropped, and later lines are still handled.
                ModCommon.TraceLog("Error MainUserViewModel-OnDBMessageReceived " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the server for the current app version; a newer one opens the update page.
        /// </summary>
        public async void GetVersion()
        {
            try
            {
                // Set before the request, so the check counts as done even when the call fails.
                ModCommon.IsVersionChecked = true;
                string strData = await WebServiceCall.GetDataFromAPI("GetVersion", new CommonFilter { SkinId = SkinID });
                string latestVersion = JsonConvert.DeserializeObject<string>(strData);
                // System.Version compares each part as a number, so "1.10" beats "1.9". A
                // malformed version string throws and is logged below.
                if (!string.IsNullOrEmpty(latestVersion) && !string.IsNullOrEmpty(ModCommon.CurrentVersion) && new Version(latestVersion) > new Version(ModCommon.CurrentVersion))
                {
                    Xamarin.Forms.MessagingCenter.Send<App, string>((App)Xamarin.Forms.Application.Current, "UpdateAppVesion", "UPDATE");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-GetVersion " + ex.Message);
            }
        }

        /// <summary>
        /// Tells the main socket that the player leaves, then closes it.
        /// </summary>
        public async Task SendLogout()
        {
            try
            {
                // Nothing is sent when the socket is missing or closed; the finally block still
                // runs.
                if (AppServices.DBSocketManager != null && AppServices.DBSocketManager.IsConnected)
                {
                    await AppServices.DBSocketManager.SendAsync("LOGGEDOUTPLAYER\t" + UserEmail + "\n");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-SendLogout " + ex.Message);
            }
            finally
            {
                // Runs even if the send throws, so the socket is always asked to close and the
                // login marker is reset.
                CloseSocketConnection();
                ModCommon.GCurrentLogin = "NOT_LOGIN";
            }
        }

        /// <summary>
        /// Disconnects but keeps the manager in AppServices.DBSocketManager; errors are logged
        /// rather than thrown.
        /// </summary>
        public void CloseSocketConnection()
        {
            try
            {
                AppServices.DBSocketManager?.Disconnect();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-CloseSocketConnection " + ex.Message);
            }
        }
    }
}
