/*
 * Shared view model for common pages: it fetches the notification banner, opens a running
 * tournament, builds a fixed game-type list and requests hand-visualiser data. Server calls go
 * straight through WebServiceCall.GetDataFromAPI with ids from App.objMainUserViewModel, and JSON
 * replies are deserialised with Newtonsoft. The tournament path talks to the rest of the app
 * through MessagingCenter: it sends ShowTableFromActiveList with the tournament data, and sends
 * RemoveGameLoadingPage on every path. The hand-visualiser request reads its filters from this
 * object's properties, so they must be set before the call. Exceptions are written to the trace
 * log and not rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using Xamarin.Forms;

namespace BraroDex.ViewModels.CommanPages
{
    /// <summary>
    /// Most properties raise change notification by explicit name; IsBackVisible, NotificationList,
    /// GameTypeListList and the public fields do not.
    /// </summary>
    internal class CommonPagesViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Holds the last banner reply; BannerData returns it, so a failed call hands back the
        /// previous banner or null.
        /// </summary>
        public NotificationBanner notificationBanner;
        bool _IsBackVisible;
        public TournamentInfo TourneyInfo;
        string _V_StartDate;
        string _V_EndDate;
        string _SendStartDate;
        string _SendEndDate;
        string _SelectedGameName;
        int _SelectedGameId;
        bool _MyWonHands;
        bool _MyLostHands;
        bool _MyAllHands;
        bool _IsBusy;
        bool _IsShowLoader;
        string _HandData;
        bool _EnableVisualizerFilters;
        int _CurrentSessionId;
        int _CurrentTableId;
        string _MyWonHandImageSource;
        string _MyLostHandImageSource;
        string _AllHandsImageSource;
        public CommonPagesViewModel()
        {
            _IsBackVisible = false;
        }

        /// <summary>
        /// The setter stores the value without raising change notification, unlike the other
        /// bindable properties here; the constructor's false equals the default.
        /// </summary>
        public bool IsBackVisible
        {
            get { return _IsBackVisible; }
            set
            {
                _IsBackVisible = value;
            }
        }

        /// <summary>
        /// Sends only the skin id; exceptions are logged and the method still returns the stored
        /// banner field.
        /// </summary>
        public async Task<NotificationBanner> BannerData()
        {
            try
            {
                var SomeData = new CommonFilter
                {
                    SkinId = App.objMainUserViewModel.SkinID
                };
                var GetData = await WebServiceCall.GetDataFromAPI("GetNotificationBanner", SomeData);
                notificationBanner = JsonConvert.DeserializeObject<NotificationBanner>(GetData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Global-NotificationBanner " + ex.Message);
            }
            return notificationBanner;
        }

        /// <summary>
        /// Builds four identical entries locally with no server call and awaits nothing, so it
        /// completes synchronously; the new list is assigned without change notification.
        /// </summary>
        public async Task ShowNotificationBanner()
        {
            ObservableCollection<BannerList> ObjNotificationList = new ObservableCollection<BannerList>();
            ObjNotificationList.Add(new BannerList { Banner = "FreerollBanner" });
            ObjNotificationList.Add(new BannerList { Banner = "FreerollBanner" });
            ObjNotificationList.Add(new BannerList { Banner = "FreerollBanner" });
            ObjNotificationList.Add(new BannerList { Banner = "FreerollBanner" });

            NotificationList = ObjNotificationList;
        }

        public async Task GetRunningTourneyData(string TournamentId)
        {
            try
            {
                // SkinID is sent as text here, while the hand-visualiser filter gets the raw
                // value.
                TourneyLobbyFilter SomeData = new TourneyLobbyFilter {
                    TourId = TournamentId,
                    SkinID = App.objMainUserViewModel.SkinID.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };
                var GetData = await WebServiceCall.GetDataFromAPI("GetTournamentInfo", SomeData);
                // An exact reply of the text false means the tournament could not be loaded: the
                // loading page is removed and a translated toast shown, with no deserialisation
                // attempted. Any other text, including False, goes to the JSON parse.
                if (GetData == "false")
                {
                    MessagingCenter.Send((App)Application.Current, "RemoveGameLoadingPage");
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourDidntLoad"));
                    return;
                }

                TourneyInfo = JsonConvert.DeserializeObject<TournamentInfo>(GetData);
                // The table is opened only for a non-null result, sent through MessagingCenter
                // with the App instance as sender and the tournament info as argument.
                if (TourneyInfo != null)
                {
                    MessagingCenter.Send<App, object>((App)Application.Current, "ShowTableFromActiveList", TourneyInfo);
                }
                MessagingCenter.Send((App)Application.Current, "RemoveGameLoadingPage");      // the table is open (or none came): the loading popup goes
            }
            catch (Exception ex)
            {
                // Removal is repeated in the catch, so a failed request or parse still takes the
                // loading page down.
                MessagingCenter.Send((App)Application.Current, "RemoveGameLoadingPage");
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData " + ex.Message);
            }
        }

        public ObservableCollection<BannerList> NotificationList { get; private set; }

        /// <summary>
        /// Assigned by ShowGameList without change notification.
        /// </summary>
        public ObservableCollection<ObjGameTypeList> GameTypeListList { get; private set; }

        /// <summary>
        /// Builds a fixed list in display order with ids that are not sequential; for example, MTT
        /// with id 9 follows OMAHA STT with id 10. Ids are strings here, though SelectedGameId is
        /// an int.
        /// </summary>
        public async Task ShowGameList()
        {
            try
            {
                ObservableCollection<ObjGameTypeList> ObjGameTypeList = new ObservableCollection<ObjGameTypeList>();
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "TexasHoldem", GameId = "1" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "Omaha", GameId = "2" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "OmahaHILO", GameId = "3" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "RunItTwice", GameId = "13" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "RunItTwiceOmaha", GameId = "14" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "STT", GameId = "8" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "OMAHA STT", GameId = "10" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "MTT", GameId = "9" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "OMAHA MTT", GameId = "11" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "OMAHA 5Card", GameId = "18" });
                ObjGameTypeList.Add(new ObjGameTypeList { GameName = "OMAHARIT 5Card", GameId = "19" });

                GameTypeListList = ObjGameTypeList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowSettingList : " + ex.Message);
            }
        }

        public async Task<HandVisualizerData> GetHandVisualizerData()
        {
            // Starts with an empty object, so an exception returns that empty object rather than
            // null; a reply of JSON null, however, makes the result null.
            HandVisualizerData ObjHandVisualizerData = new HandVisualizerData();
            try
            {
                // Every filter comes from this object's properties, so SelectedGameId, the Send
                // dates, the won and lost flags and the session and table ids must be set before
                // the call.
                HandVizualizerFilter SomeData = new HandVizualizerFilter
                {
                    SkinID = App.objMainUserViewModel.SkinID,
                    GameID = SelectedGameId,
                    UserId = App.objMainUserViewModel.UserId,
                    StartDate = SendStartDate,
                    EndDate = SendEndDate,
                    WonHands = MyWonHands,
                    LostHands = MyLostHands,
                    SessionId = CurrentSessionId,
                    TableId = CurrentTableId
                };

                var GetData = await WebServiceCall.GetDataFromAPI("GetHandVisualizerData", SomeData);
                ObjHandVisualizerData = JsonConvert.DeserializeObject<HandVisualizerData>(GetData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetHandVisualizerData " + ex.Message);
            }
            return ObjHandVisualizerData;
        }

        public string V_StartDate
        {
            get { return _V_StartDate; }
            set
            {
                SetProperty(ref _V_StartDate, value, "V_StartDate");
            }
        }

        public string V_EndDate
        {
            get { return _V_EndDate; }
            set
            {
                SetProperty(ref _V_EndDate, value, "V_EndDate");
            }
        }

        /// <summary>
        /// SendStartDate and SendEndDate are the values put into the hand-visualiser request.
        /// </summary>
        public string SendStartDate
        {
            get { return _SendStartDate; }
            set
            {
                SetProperty(ref _SendStartDate, value, "SendStartDate");
            }
        }

        public string SendEndDate
        {
            get { return _SendEndDate; }
            set
            {
                SetProperty(ref _SendEndDate, value, "SendEndDate");
            }
        }

        public string SelectedGameName
        {
            get { return _SelectedGameName; }
            set
            {
                SetProperty(ref _SelectedGameName, value, "SelectedGameName");
            }
        }

        public int SelectedGameId
        {
            get { return _SelectedGameId; }
            set
            {
                SetProperty(ref _SelectedGameId, value, "SelectedGameId");
            }
        }

        /// <summary>
        /// MyWonHands and MyLostHands are sent as the WonHands and LostHands filters; MyAllHands is
        /// not part of that request.
        /// </summary>
        public bool MyWonHands
        {
            get { return _MyWonHands; }
            set
            {
                SetProperty(ref _MyWonHands, value, "MyWonHands");
            }
        }

        public bool MyLostHands
        {
            get { return _MyLostHands; }
            set
            {
                SetProperty(ref _MyLostHands, value, "MyLostHands");
            }
        }

        public bool MyAllHands
        {
            get { return _MyAllHands; }
            set
            {
                SetProperty(ref _MyAllHands, value, "MyAllHands");
            }
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                SetProperty(ref _IsBusy, value, "IsBusy");
            }
        }

        public bool IsShowLoader
        {
            get { return _IsShowLoader; }
            set
            {
                SetProperty(ref _IsShowLoader, value, "IsShowLoader");
            }
        }

        public string HandData
        {
            get { return _HandData; }
            set
            {
                SetProperty(ref _HandData, value, "HandData");
            }
        }

        public bool EnableVisualizerFilters
        {
            get { return _EnableVisualizerFilters; }
            set
            {
                SetProperty(ref _EnableVisualizerFilters, value, "EnableVisualizerFilters");
            }
        }

        /// <summary>
        /// Sent as SessionId and TableId in the hand-visualiser filter.
        /// </summary>
        public int CurrentSessionId
        {
            get { return _CurrentSessionId; }
            set
            {
                SetProperty(ref _CurrentSessionId, value, "CurrentSessionId");
            }
        }

        public int CurrentTableId
        {
            get { return _CurrentTableId; }
            set
            {
                SetProperty(ref _CurrentTableId, value, "CurrentTableId");
            }
        }

        public string MyWonHandImageSource
        {
            get { return _MyWonHandImageSource; }
            set
            {
                SetProperty(ref _MyWonHandImageSource, value, "MyWonHandImageSource");
            }
        }

        public string MyLostHandImageSource
        {
            get { return _MyLostHandImageSource; }
            set
            {
                SetProperty(ref _MyLostHandImageSource, value, "MyLostHandImageSource");
            }
        }

        public string AllHandsImageSource
        {
            get { return _AllHandsImageSource; }
            set
            {
                SetProperty(ref _AllHandsImageSource, value, "AllHandsImageSource");
            }
        }
    }

    /// <summary>
    /// One banner entry holding just its name text.
    /// </summary>
    public class BannerList
    {
        public string Banner { get; set; }
    }

    /// <summary>
    /// GameId is kept as a string, for example "13" for RunItTwice in ShowGameList.
    /// </summary>
    public class ObjGameTypeList
    {
        public string GameName { get; set; }
        public string GameId { get; set; }
    }
}
