using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Geolocator;
using System.Globalization;
using static LanmeRen.UtilityClasses.AppServices;
using System.Net.Http;
using System.Net.Http.Headers;

using Xamarin.Forms;
using Newtonsoft.Json;
using BraroDex.CustomControls;
using BraroDex.Models;
using BraroDex.Views.AuthPages;
using BraroDex.WebCall;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using BraroDex.Views;
using BraroDex.Views.Lobby;
using Rg.Plugins.Popup.Services;
using BraroDex.Views.CommanPages;
using System.Runtime.CompilerServices;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// App-wide shared state and helpers. Every member is static and shared by all pages and
    /// tables.
    /// </summary>
    public class ModCommon
    {
        #region Constructors

        #endregion

        // Live Server
        static string IPAddr = "203.0.113.10";


        public static string DeviceName = "";

        #region Class Variabled
        /// <summary>
        /// Takes IPAddr's value once, when the type is initialised. Changing IPAddr later does not
        /// update it.
        /// </summary>
        public static string IP_ADDRESS = IPAddr;
        public static string TEXASIP_ADDRESS = "203.0.113.20";
        public static string OMAHAIP_ADDRESS = "203.0.113.20";
        public static string OMAHAHILOIP_ADDRESS = "203.0.113.20";
        public static string OMAHAHILO5IP_ADDRESS = "203.0.113.20";
        public static string OMAHACAPADOIP_ADDRESS = "203.0.113.20";
        public static string TEENPATTIIP_ADDRESS = "203.0.113.20";
        public static string TEXASRITIP_ADDRESS = "203.0.113.20";
        public static string OMAHARITIP_ADDRESS = "203.0.113.20";
        public static string TOURNAMENTIP_ADDRESS = "203.0.113.20";
        public static string OMAHA5IP_ADDRESS = "203.0.113.20";
        public static string OMAHA6IP_ADDRESS = "203.0.113.20";
        public static string OMAHA6IPRIT_ADDRESS = "203.0.113.20";
        public static string OMAHA7IP_ADDRESS = "203.0.113.20";
        public static string OMAHA7IPRIT_ADDRESS = "203.0.113.20";
        public static string COBRA_ADDRESS = "192.168.0.63";
        public static bool IsPassChanged = false;
        public static string OMAHA5RITIP_ADDRESS = "203.0.113.20";
        public static string SHORTDECKTEXASIP_ADDRESS = "203.0.113.20";

        public static string GCurrentLogin = "NOT_LOGIN";
        public static string GCurrentPassword = "NO_PASSWORD";

        /// <summary>
        /// PORT is an int, while the per-game ports are strings. GetServerIPPort returns them as
        /// strings, so they must be parsed before use as a socket port.
        /// </summary>
        public static int PORT = 9600;
        public static string TEXASPORT = "9801";
        public static string TEXASRITPORT = "9804";
        public static string TEENPATTIPORT = "0000";
        public static string SHORTDECKTEXASPORT = "0000";
        public static string OMAHAPORT = "9802";
        public static string OMAHARITPORT = "9805";
        public static string OMAHAHILOPORT = "9803";
        public static string OMAHAHILO5PORT = "0000";
        public static string OMAHACAPADOPORT = "0000";
        public static string OMAHA5PORT = "9806";
        public static string OMAHA6PORT = "9812";
        public static string OMAHA6PORTRIT = "9817";
        public static string OMAHA7PORT = "9813";
        public static string OMAHA7PORTRIT = "9814";
        public static string COBRAPORT = "9101";
        public static string OMAHA5RITPORT = "9807";
        public static string TOURNAMENTPORT = "9880";

        public static string WebAPi = "https://ws.cardroom.example/API/webapi.aspx/";
        public static string MainAPIService_URL = "https://ws1.gameservices.example/WS/api.aspx/";


        public static string BaseURL = "https://cardroom.example/";
        public static string UpdateURL = "https://cardroom.example/";
        public static string SkinName = "BRARODEX";
        public static string isPrintLogs = "N";

        public static DaylightTime daylightTime;
        public static double TotalOffsetMinutes = 0;

        public static string CurrentVersion = "";
        public static string AndroidVersion = "";
        public static string IOSVersion = "";
        public static bool IsVersionChecked = false;
        public static bool IsIOSApproved = false;
        public static string IOSDownloadLink = "OURNEGHBORHOD  IOS";
        public static bool IsPlayMoneyUser = true;
        public static bool IsDefaultValuesLoaded = false;

        public static string MYLATITUDE = "0.0";
        public static string MYLONGITUDE = "0.0";
        public static string MyIPAddress = "000.000.0.00";

        public static string CommonColorCode = "#f3f3f3";
        public static string OS = "A";
        public static string PlayerCardDeck = "d_";

        public static bool IsChatBan = false;

        public static Point[] ScallingArray = new Point[8];

        public static bool IsAppActive = true;
        public static bool IsGameTableOpen = false;

        public static string BlockTableChat = "N";
        public static string AllowWatcherChat = "N";
        public static string DeviceIMEI = "";
        public static string allowBelowMinRealodCredit;

        public static bool IsUserLogin = false;
        public static bool Istapped = false;
        public static int MaxTableOpenCount = 3;

        public static List<HandVisualizerDataList> ObjHandVisualizerList = new List<HandVisualizerDataList>();
        public static ObservableCollection<AutoPopupTournamentClass> RunningTourneyList = new ObservableCollection<AutoPopupTournamentClass>();

        /// <summary>
        /// Maps table id to seat number. A seat of 0 or below is not seated: MyGameTableCount and
        /// IsAlreadyInSameTable ignore such entries, while CanJoinTable counts every entry.
        /// </summary>
        public static ConcurrentDictionary<string, int> ActiveGameList = new ConcurrentDictionary<string, int>();

        public static SharedTimer CreditInfoTimer, SendPlayerLocationTimer;

        public static bool IsGarbageCollectorCall = false;

        public static string CurrentDevice;
        internal static int myVIPLevel;
        public static bool isCheckedLocationPermission = false;

        public static int MySeatNo = 0;
        public static int MyLastSeat = 0;
        /// <summary>
        /// Counts only entries whose seat is above 0.
        /// </summary>
        public static int MyGameTableCount { get { return ActiveGameList.Values.Count(SeatNo => SeatNo > 0); } }
        public static bool AutoSitAvailable = false;
        public static bool IsMatchTable = false;
        public static bool IsBackPressedFromAllPages = false;
        public static string OWNTABLEID = "";
        public static string SHOW = "SHOW";
        public static string TournamentCloseAlert = "TOURNAMENTCLOSEALERT";
        public static string WildPickUpEnabled = "N";
        public static string OperatorUrl { get { return BaseURL; } }
        public static string MyUsername { get { return GCurrentLogin; } }

        #endregion

        #region Public method

        /// <summary>
        /// Shortens large values by thousands in invariant culture and keeps the sign. 1500 gives
        /// "1.5K", 2,345,678 gives "2.35M", 1,234,567,890 gives "1.235B", and -2500 gives "-2.5K".
        /// Values with magnitude up to 999, such as 250, print unchanged.
        /// </summary>
        public static string ToKMB(double num)
        {
            if (num > 999999999d || num < -999999999d)
                return num.ToString("0,,,.###B", System.Globalization.CultureInfo.InvariantCulture);
            if (num > 999999d || num < -999999d)
                return num.ToString("0,,.##M", System.Globalization.CultureInfo.InvariantCulture);
            if (num > 999d || num < -999d)
                return num.ToString("0,.#K", System.Globalization.CultureInfo.InvariantCulture);

            return num.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text already containing an uppercase K, M or B anywhere is returned as is. Other text
        /// gets a space and App.CurrencySymbol, so "250" becomes "250 " plus the symbol. Null or
        /// empty text is returned unchanged.
        /// </summary>
        public static string ToValidKMB(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (str.Contains("K") || str.Contains("M") || str.Contains("B"))
                    return str;
                else
                    return str + " " + App.CurrencySymbol;
            }
            return str;
        }

        public static int IsCheck = 0;
        /// <summary>
        /// Also sets OS through GetCurrentDevice and applies the deck prefix from the current
        /// CARDDECK setting.
        /// </summary>
        public static void SetDefaultValues()
        {
            CurrentDevice = GetCurrentDevice();

            DateTime current = DateTime.Now;
            bool isDST = TimeZoneInfo.Local.IsDaylightSavingTime(current);

            // daylightTime is only assigned during DST. Otherwise it keeps its earlier value and
            // is not used below.
            if (isDST)
                daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Today.Year);

            // Example: a zone with base offset UTC+1 (60 min) and a 60-minute DST delta gives 120;
            // outside DST it gives 60.
            if (isDST)
                TotalOffsetMinutes = TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes + daylightTime.Delta.TotalMinutes;
            else
                TotalOffsetMinutes = TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes;
            SetFaceCard();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string[] GetServerIPPort(GameType gameType)
        {
            switch (gameType)
            {
                case GameType.TEXAS:
                    return new string[] { TEXASIP_ADDRESS, TEXASPORT };
                case GameType.OMAHA:
                    return new string[] { OMAHAIP_ADDRESS, OMAHAPORT };
                case GameType.OMAHAHILO:
                    return new string[] { OMAHAHILOIP_ADDRESS, OMAHAHILOPORT };
                case GameType.OMAHACAPADO:
                    return new string[] { OMAHACAPADOIP_ADDRESS, OMAHACAPADOPORT };
                case GameType.TEENPATTI:
                    return new string[] { TEENPATTIIP_ADDRESS, TEENPATTIPORT };
                case GameType.TEXASRIT:
                    return new string[] { TEXASRITIP_ADDRESS, TEXASRITPORT };
                case GameType.OMAHARIT:
                    return new string[] { OMAHARITIP_ADDRESS, OMAHARITPORT };
                case GameType.OMAHA5:
                    return new string[] { OMAHA5IP_ADDRESS, OMAHA5PORT };
                case GameType.OMAHA5RIT:
                    return new string[] { OMAHA5RITIP_ADDRESS, OMAHA5RITPORT };
                case GameType.TEXASSTT:
                case GameType.TEXASMTT:
                case GameType.OMAHASTT:
                case GameType.OMAHAMTT:
                    return new string[] { TOURNAMENTIP_ADDRESS, TOURNAMENTPORT };
                case GameType.SHORTDECKTEXAS:
                    return new string[] { SHORTDECKTEXASIP_ADDRESS, SHORTDECKTEXASPORT };
                case GameType.BIGO:
                    return new string[] { OMAHAHILO5IP_ADDRESS, OMAHAHILO5PORT };
                case GameType.OMAHA6:
                    return new string[] { OMAHA6IP_ADDRESS, OMAHA6PORT };
                case GameType.OMAHA6RIT:
                    return new string[] { OMAHA6IPRIT_ADDRESS, OMAHA6PORTRIT };
                case GameType.OMAHA7:
                    return new string[] { OMAHA7IP_ADDRESS, OMAHA7PORT };
                case GameType.OMAHA7RIT:
                    return new string[] { OMAHA7IPRIT_ADDRESS, OMAHA7PORTRIT };
                case GameType.COBRA:
                    return new string[] { COBRA_ADDRESS, COBRAPORT };
                default:

                    return new string[] { TEXASIP_ADDRESS, TEXASPORT };
            }
        }

        public static void LogWriter(string MessageFunction, Exception ex)
        {
        }

        private static string LogFileName = "";

        public static async Task GetMyIPAddress()
        {
            try
            {
                // The platform's local address is stored first. A non-blank server reply, which is
                // a JSON string, then replaces it. On failure the last value stays and the error
                // is logged.
                MyIPAddress = DependencyService.Get<IIPAddressManager>().GetIPAddress();

                string jsonData = await WebServiceCall.GetDataFromAPI("GetMyIP", null);

                if (!string.IsNullOrWhiteSpace(jsonData))
                {
                    MyIPAddress = JsonConvert.DeserializeObject<string>(jsonData);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error Login-GetMyIPAddress " + ex.Message);
            }
        }

        //get current device
        public static string GetCurrentDevice()
        {
            // Also sets OS to "A" or "I". On any other platform it returns an empty string and
            // leaves OS unchanged.
            string device = "";

            if (Device.RuntimePlatform == Device.Android)
            {
                device = "ANDROID";
                OS = "A";
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                device = "iOS";
                OS = "I";
            }
            return device;
        }

        public static GameTypeList ObjGameTypeList = null;

        public static async Task GetGameList()
        {
            try
            {
                // Errors are logged, not thrown. If the list details are null, the loop throws
                // after ObjGameTypeList has already been assigned.
                ObjGameTypeList = JsonConvert.DeserializeObject<GameTypeList>(await WebServiceCall.GetDataFromAPI("GetGameList", ""));
                if (ObjGameTypeList != null)
                {
                    // Replaces DisplayString with a translated label for the GameIDs listed below.
                    // Any other ID keeps the text the server sent.
                    foreach (var obj in ObjGameTypeList.ObjGameListDetails)
                    {
                        if (obj.GameID == "1")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerTexasHoldem");
                        }
                        if (obj.GameID == "2")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha");
                        }
                        if (obj.GameID == "3")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmahaHILO");
                        }
                        if (obj.GameID == "8")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerSTT");
                        }
                        if (obj.GameID == "9")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerMTT");
                        }
                        if (obj.GameID == "10")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOMAHASTT");
                        }
                        if (obj.GameID == "11")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOMAHAMTT");
                        }
                        if (obj.GameID == "13")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwice");
                        }
                        if (obj.GameID == "14")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha");
                        }
                        if (obj.GameID == "18")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha5Card");
                        }
                        if (obj.GameID == "19")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha5Card");
                        }
                        if (obj.GameID == "23")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha6Card");
                        }
                        if (obj.GameID == "24")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha6Card");
                        }
                        if (obj.GameID == "25")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerOmaha7Card");
                        }
                        if (obj.GameID == "26")
                        {
                            obj.DisplayString = App.translateExtension.TranslateTextValue("HandVisulizerRunItTwiceOmaha7Card");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceLog("Error ModCommon-GetGameList " + e.Message);
            }
        }

        public static async Task OpenWhatsApp(string phoneNumber, string message = "")
        {
            // Any failure shows a toast instead of reaching the caller.
            try
            {
                string encodedMessage = Uri.EscapeDataString(message);
                string whatsappUrl = "https://api.whatsapp.com/send?phone=" + phoneNumber + "&text=" + encodedMessage;

                if (await Launcher.CanOpenAsync(whatsappUrl))
                {
                    await Launcher.OpenAsync(whatsappUrl);
                }
                else
                {
                    await Launcher.OpenAsync(whatsappUrl);
                }
            }
            catch (Exception e)
            {
                CustomToast.LongMessage("Unable to open WhatsApp.");
            }
        }

        public static string GetRandomString()
        {
            try
            {
                // GetRandomFileName gives an 8.3 name such as "abcdefgh.ijk"; dropping the dot
                // leaves 11 characters.
                return Path.GetRandomFileName().Replace(".", "");
            }
            catch (System.Exception ex)
            {
                return "Encryption";
            }
        }

        public static void TraceLog(string msg)
        {
            try
            {
                // Before SetDefaultValues runs, CurrentDevice is null and the prefix is just "- ".
                msg = ModCommon.CurrentDevice + "- " + msg;
                // Sends one tab-separated APPSERRORLOG line through DBSocketManager without
                // awaiting it. Every error is swallowed, so logging never throws into the caller.
                LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("APPSERRORLOG\t{0}\t1\t{1}\n", App.objMainUserViewModel.UserEmail, msg));
            }
            catch (Exception e)
            {
            }
        }

        public static void Give_Feed_Back(string FeedbackType)
        {
            try
            {
                // "OnPress" vibrates for 30 ms; any other value vibrates for 50 ms.
                Vibration.Vibrate(TimeSpan.FromMilliseconds(FeedbackType == "OnPress" ? 30 : 50));
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-Give_Feed_Back " + ex.Message);
            }
        }

        public static int GetMilliSeconds(string TableSpeed)
        {
            // "ST" gives 10 s and "T" gives 15 s. Any other value, including null, gives 20 s.
            switch (TableSpeed)
            {
                case "ST":
                    return 10000;
                case "T":
                    return 15000;
                default:
                    return 20000;
            }
        }

        public static string CanJoinTable(ErrorMessageType MessageType)
        {
            try
            {
                // Only ErrorMessageType.Table is checked, and only a count above MaxTableOpenCount
                // blocks, so with 3 a count of exactly 3 still passes. The message is in Spanish
                // when Lang is "es". Any other case, or an error, returns "Success".
                if (MessageType == ErrorMessageType.Table && ActiveGameList.Count > MaxTableOpenCount)
                    return SettingsImplementationChanges.Lang == "es" ? "¡¡¡Puedes jugar " + MaxTableOpenCount + " mesas a la vez!!!" : "You can play " + MaxTableOpenCount + " tables at a time!!!";
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-CanJoinTable " + ex.Message);
            }
            return "Success";
        }

        public static bool IsAlreadyInSameTable(string TableId)
        {
            int SeatNo;
            // Entries with seat 0 or below return false.
            return ActiveGameList.TryGetValue(TableId, out SeatNo) && SeatNo > 0;
        }

        public static bool IsCanJoinDifferentCurrency(string TableId)
        {
            return true;
        }

        public static double GetRummyDeckCardHeight()
        {
            // DSF must be non-zero for these sizes to be finite.
            double actualCardHeight = 138.72 / App.DSF;
            double deckHeight = 201.6 / App.DSF;

            if (Device.RuntimePlatform == Device.iOS)
            {
                deckHeight = 191.8 / App.DSF;
            }

            // actualCardHeight cancels out, so this ratio equals DisplayScaleX.
            double mulitpleawrdvalCardHeight = (actualCardHeight * App.DisplayScaleX) / actualCardHeight;
            // Example: DSF 3 and ScaleX 1 give 201.6 / 3 = 67.2 on Android and 191.8 / 3 ≈ 63.93
            // on iOS.
            double newCardHeight = deckHeight * mulitpleawrdvalCardHeight;
            return newCardHeight;
        }

        public static double GetRummyDeckCardWidth()
        {

            double actualCardWidth = 138.72 / App.DSF;

            if (Device.RuntimePlatform == Device.iOS)
            {
                actualCardWidth = 132.6 / App.DSF;
            }
            // Example: DSF 3 and ScaleX 1 give 138.72 / 3 = 46.24 on Android and 132.6 / 3 = 44.2
            // on iOS.
            double newCardWidth = actualCardWidth * App.DisplayScaleX;
            return newCardWidth;
        }


        public static string GetDeckCard(int CardNo)
        {
            // For example, card 12 with the default "d_" prefix gives "d_12.png". The prefix is
            // chosen by SetFaceCard.
            return PlayerCardDeck + CardNo.ToString() + ".png";
        }

        public static string GetColorImageBG(string ColorCode, string Type = "NGT")
        {
            try
            {
                // Colour matching is exact and case-sensitive on lowercase hex. "CGT" picks the
                // large box images and any other Type the small ones. Unknown colours get the
                // cobra or chips default.
                if (Type == "CGT")
                {
                    if (ColorCode == "#ff84ff")
                    {
                        return "playerbox_bg_Purple.png";
                    }
                    else if (ColorCode == "#83d7c0")
                    {
                        return "playerbox_bg_SeaGreen.png";
                    }
                    else if (ColorCode == "#00abe1")
                    {
                        return "playerbox_bg_Blue.png";
                    }
                    else if (ColorCode == "#f3595b")
                    {
                        return "playerbox_bg_red.png";
                    }
                    else if (ColorCode == "#ffc875")
                    {
                        return "playerbox_bg_Yellow.png";
                    }
                    else if (ColorCode == "#37c766")
                    {
                        return "playerbox_bg_green.png";
                    }
                    else
                    {
                        return "playerbox_bg_cobra.png";
                    }
                }
                else
                {
                    if (ColorCode == "#ff84ff")
                    {
                        return "Smallplayerbox_bg_Purple.png";
                    }
                    else if (ColorCode == "#83d7c0")
                    {
                        return "Smallplayerbox_bg_SeaGreen.png";
                    }
                    else if (ColorCode == "#00abe1")
                    {
                        return "Smallplayerbox_bg_Blue.png";
                    }
                    else if (ColorCode == "#f3595b")
                    {
                        return "Smallplayerbox_bg_red.png";
                    }
                    else if (ColorCode == "#ffc875")
                    {
                        return "Smallplayerbox_bg_Yellow.png";
                    }
                    else if (ColorCode == "#37c766")
                    {
                        return "Smallplayerbox_bg_green.png";
                    }
                    else
                    {
                        return "name_chips.png";
                    }

                }
            }
            catch (Exception ex)
            {
                return Type == "NGT" ? "name_chips.png" : "playerbox_bg_cobra.png";
            }
        }

        public static string GetMultiTabCard(int CardNo)
        {
            // Uses the fixed "Tc_" set under Smallcard whatever deck is chosen, e.g.
            // "Smallcard/Tc_7.png".
            return "Smallcard/Tc_" + CardNo + ".png";
        }

        //Unsubscribe Message

        public static void UnsubscribeMessage()
        {
            try
            {
                // Resets session flags, then drops MessagingCenter subscriptions, timers, sounds
                // and shared lists. Each Unsubscribe must use the same sender and argument types
                // as its Subscribe, or it removes nothing.
                IsUserLogin = false;
                IsVersionChecked = false;
                IsDefaultValuesLoaded = false;
                IsPlayMoneyUser = true;


                AnimationCLS.alertSounds = null;

                MessagingCenter.Unsubscribe<App>(Application.Current, "LoadValuesAfterLogin");
                MessagingCenter.Unsubscribe<App, string[]>(Application.Current, "OPENTOURNAMENTTABLE");
                MessagingCenter.Unsubscribe<App>(Application.Current, "NotificationsClosed");
                MessagingCenter.Unsubscribe<App, bool>(Application.Current, "ShowTableGameTable");
                MessagingCenter.Unsubscribe<App, string>(Application.Current, "UpdatePlayerNickName");
                MessagingCenter.Unsubscribe<byte[]>(Application.Current, "ImageSelected");
                MessagingCenter.Unsubscribe<App>(Application.Current, "ChangeTableTheme");
                MessagingCenter.Unsubscribe<App>(Application.Current, "ChangeTopHeader");
                MessagingCenter.Unsubscribe<App, string[]>(Application.Current, "SetPlayerNoteColor");
                MessagingCenter.Unsubscribe<App, string>(Application.Current, "ChangePlayerAvatar");
                MessagingCenter.Unsubscribe<App>(Application.Current, "CloseApplication");
                MessagingCenter.Unsubscribe<App>(Application.Current, "SENDTOURNAMENTSETTINGS");
                MessagingCenter.Unsubscribe<App>(Application.Current, "ApplicationResume");
                MessagingCenter.Unsubscribe<App, bool>(Application.Current, "SetDirectLoginPage");
                App.objMainUserViewModel.IsFreeChipPopupClosed = true;

                MessagingCenter.Unsubscribe<App>(Application.Current, "RefreshMTTList");
                MessagingCenter.Unsubscribe<App>(Application.Current, "AddNoInternetConnection");
                MessagingCenter.Unsubscribe<App>(Application.Current, "RemoveNoInternetConnection");
                MessagingCenter.Unsubscribe<App>(Application.Current, "AddLoadingPage");
                MessagingCenter.Unsubscribe<App>(Application.Current, "RemoveLoadingPage");
                MessagingCenter.Unsubscribe<App>(Application.Current, "SetMenuOptionTabActive");
                MessagingCenter.Unsubscribe<App>(Application.Current, "OpenCashierPage");
                MessagingCenter.Unsubscribe<App>(Application.Current, "AddGameLoadingPage");
                MessagingCenter.Unsubscribe<App>(Application.Current, "RemoveGameLoadingPage");
                MessagingCenter.Unsubscribe<App>(Application.Current, "SETPROFILEPAGE");
                MessagingCenter.Unsubscribe<App>(Application.Current, "SETCASHGAMEPAGE");
                MessagingCenter.Unsubscribe<App>(Application.Current, "SETCOBRACASHGAMEPAGE");
                MessagingCenter.Unsubscribe<App>(Application.Current, "SETCOBRAFREEGAMEPAGE");
                MessagingCenter.Unsubscribe<App>(Application.Current, "SETTURNIESPAGE");
                MessagingCenter.Unsubscribe<App>(Application.Current, "UPDATEHOMELOBBYTABES");
                MessagingCenter.Unsubscribe<App, string>(Application.Current, "ShowLogoutPage");
                MessagingCenter.Unsubscribe<App, string>(Application.Current, "CloseTab");
                MessagingCenter.Unsubscribe<App, string>(Application.Current, "CardTabInfo");
                MessagingCenter.Unsubscribe<App, object>(Application.Current, "ShowTableFromActiveList");
                MessagingCenter.Unsubscribe<App, string>(Application.Current, "CloseTableFromActiveList");
                MessagingCenter.Unsubscribe<App>(Application.Current, "ActiveTableList");
                MessagingCenter.Unsubscribe<App, string>(Application.Current, "UpdateAppVesion");
                MessagingCenter.Unsubscribe<App>(Application.Current, "CHANGETABLEID");
                MessagingCenter.Unsubscribe<App, TournamentInfo>(Application.Current, "AddTourneyWatcherTables");
                MessagingCenter.Unsubscribe<App, string[]>(Application.Current, "OPENVISUALIZERFILTER");
                MessagingCenter.Unsubscribe<App>(Application.Current, "OnStandup");

                // The credit timer is only stopped and kept. The location timer is released and
                // set to null.
                if (CreditInfoTimer != null)
                {
                    CreditInfoTimer.Stop();
                }

                if (SendPlayerLocationTimer != null)
                {
                    SendPlayerLocationTimer.Stop();
                    SendPlayerLocationTimer.ReleaseMemory();
                    SendPlayerLocationTimer = null;
                }


                // Inner try so that a failing Dispose still lets the lists below be cleared.
                // Sounds after the failing one are then left as they were.
                try
                {
                    if (AnimationCLS.BombEmojiSounds != null)
                    {
                        AnimationCLS.BombEmojiSounds.Dispose();
                        AnimationCLS.BombEmojiSounds = null;
                    }

                    if (AnimationCLS.CockEmojiSounds != null)
                    {
                        AnimationCLS.CockEmojiSounds.Dispose();
                        AnimationCLS.CockEmojiSounds = null;
                    }

                    if (AnimationCLS.CoinEmojiSounds != null)
                    {
                        AnimationCLS.CoinEmojiSounds.Dispose();
                        AnimationCLS.CoinEmojiSounds = null;
                    }

                    if (AnimationCLS.DogEmojiSounds != null)
                    {
                        AnimationCLS.DogEmojiSounds.Dispose();
                        AnimationCLS.DogEmojiSounds = null;
                    }

                    if (AnimationCLS.GhostEmojiSounds != null)
                    {
                        AnimationCLS.GhostEmojiSounds.Dispose();
                        AnimationCLS.GhostEmojiSounds = null;
                    }

                    if (AnimationCLS.KissEmojiSounds != null)
                    {
                        AnimationCLS.KissEmojiSounds.Dispose();
                        AnimationCLS.KissEmojiSounds = null;
                    }

                    if (AnimationCLS.MoneyMakerEmojiSounds != null)
                    {
                        AnimationCLS.MoneyMakerEmojiSounds.Dispose();
                        AnimationCLS.MoneyMakerEmojiSounds = null;
                    }

                    if (AnimationCLS.RoseEmojiSounds != null)
                    {
                        AnimationCLS.RoseEmojiSounds.Dispose();
                        AnimationCLS.RoseEmojiSounds = null;
                    }

                    if (AnimationCLS.TomatoEmojiSounds != null)
                    {
                        AnimationCLS.TomatoEmojiSounds.Dispose();
                        AnimationCLS.TomatoEmojiSounds = null;
                    }

                    if (AnimationCLS.TurtleEmojiSounds != null)
                    {
                        AnimationCLS.TurtleEmojiSounds.Dispose();
                        AnimationCLS.TurtleEmojiSounds = null;
                    }

                    if (AnimationCLS.WaterEmojiSounds != null)
                    {
                        AnimationCLS.WaterEmojiSounds.Dispose();
                        AnimationCLS.WaterEmojiSounds = null;
                    }

                    if (AnimationCLS.WinnerEmojiSounds != null)
                    {
                        AnimationCLS.WinnerEmojiSounds.Dispose();
                        AnimationCLS.WinnerEmojiSounds = null;
                    }

                    if (ObjGamePageLoadingPopup != null)
                    {
                        // With the shared popup dropped, ShowGamePageLoading builds a new one next
                        // time.
                        ObjGamePageLoadingPopup = null;
                    }

                    if (ImplemultiTable != null)
                    {
                        ImplemultiTable = null;
                    }
                }
                catch (Exception ex)
                {

                }

                RunningTourneyList.Clear();
                App.PlayerCardsList.Clear();
                ActiveGameList.Clear();

                ObjHandVisualizerList.Clear();
                
            }
            catch (Exception ex)
            {
               
            }
        }

        public static async void ImageEffect(Image ObjImage)
        {
            // The scale is captured first so the image returns to its own scale, not to 1. It
            // shrinks by 0.1 and back, 100 ms each way, and callers cannot await it.
            double DefaultScale = ObjImage.Scale;
            await ObjImage.ScaleTo(DefaultScale - 0.1, 100);
            await ObjImage.ScaleTo(DefaultScale, 100);
        }

        public static void SetFaceCard()
        {
            try
            {
                // Unknown CARDDECK values leave PlayerCardDeck unchanged; it is "d_" at start.
                if (SettingsImplementationChanges.CARDDECK == "facecards1")
                {
                    PlayerCardDeck = "c_";
                }
                else if (SettingsImplementationChanges.CARDDECK == "facecards2")
                {
                    PlayerCardDeck = "d_";
                }
                else if (SettingsImplementationChanges.CARDDECK == "facecards3")
                {
                    PlayerCardDeck = "f_";
                }
                else if (SettingsImplementationChanges.CARDDECK == "facecards4")
                {
                    PlayerCardDeck = "e_";
                }
            }
            catch (Exception ex)
            {
                
            }
        }
   

        public static void ConsoleWriteLine(string Message)
        {
            try
            {
                Console.WriteLine(Message);
            }
            catch (Exception eX)
            {

            }
        }

        #endregion

        public static GamePageLoadingPopup ObjGamePageLoadingPopup = null;
        public static ObjInvokeGameTable ImplemultiTable = null;

        public static async Task ShowGamePageLoading()
        {
            try
            {
                // One popup instance is shared, and IsPageOpen keeps it from being pushed twice.
                if (ObjGamePageLoadingPopup == null)
                {
                    ObjGamePageLoadingPopup = new GamePageLoadingPopup();
                }
                if (!ObjGamePageLoadingPopup.IsPageOpen)
                {
                    ObjGamePageLoadingPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjGamePageLoadingPopup);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error MainLobby-ShowGamePageLoading " + ex.Message);
            }
        }
        public static async Task ClosePopupPage()
        {
            try
            {
                if (ObjGamePageLoadingPopup == null)
                {
                    return;
                }
                // The popup is removed only while it is flagged open and still on the popup stack.
                if (ObjGamePageLoadingPopup != null && ObjGamePageLoadingPopup.IsPageOpen == true && PopupNavigation.Instance.PopupStack.Contains(ObjGamePageLoadingPopup))
                {
                    await PopupNavigation.Instance.RemovePageAsync(ObjGamePageLoadingPopup);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error MainLobby-ClosePopupPage " + ex.Message);
            }
        }

    }
}
