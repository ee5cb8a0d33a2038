/*
 * Backs the game lobby screen with bindable state, commands and web API calls. Commands and
 * refresh handlers only invoke Action delegates that the view assigns, so the view does the
 * redrawing. The fetch methods send the user's skin and id, or the static LobbyFilters selection,
 * through WebServiceCall.GetDataFromAPI and deserialize the JSON reply with Newtonsoft.Json.
 * GetActiveTables splits the reply into a playing list and a watching list. It then appends the
 * tournament watchers that AddWatcherTourney records on the client, and GetActiveTablesCount adds
 * their number to the server's count. Watchers must therefore be added before those calls for them
 * to show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroDex.Models;
using Xamarin.Forms;

using Advertisement = BraroDex.Models.Advertisement;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using BraroDex.WebCall;
using BraroDex.UtilityClasses;

namespace BraroDex.ViewModels.Lobby
{
    /// <summary>
    /// Bindable properties write through the inherited SetProperty. Code that writes a public
    /// backing field such as _Password, _count or _BadgePosition directly does not go through that
    /// setter.
    /// </summary>
    class GameLobbyViewModel : ChangePropertyClass
    {
        public string _Password;
        public int _BadgePosition = 9;
        public int _count;
        /// <summary>
        /// The view assigns these callbacks. They are invoked with no null check, so each one must
        /// be set before its command or refresh handler runs. An unset one throws a
        /// NullReferenceException.
        /// </summary>
        public Action ShowTexasTables;
        public Action ShowOmahaTables;
        public Action ShowAllTables;
        public Action UpdateGameLobby;
        public Action UpdateTournamentLobby;
        public Action UpdateActiveTableLobby;
        /// <summary>
        /// Starts as an empty RingTables, so GetLobbyTables returns this empty object if its first
        /// request fails. After a success it returns the last good result.
        /// </summary>
        RingTables ObjTable = new RingTables();
        /// <summary>
        /// Holds the last tournament list that deserialized; it stays null until GetAllTournaments
        /// first succeeds.
        /// </summary>
        public MTTTables MTTListObj;
        public ICommand SubmitTexasCommand { get; protected set; }
        public ICommand SubmitOmahaCommand { get; protected set; }
        public ICommand SubmitAllCommand { get; protected set; }

        public AdvertiseBanner BannerList { get; set; }
        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }

        public int ActiveTableCount
        {
            get { return _count; }
            set { SetProperty(ref _count, value); }
        }

        public int BadgePosition
        {
            get { return _BadgePosition; }
            set { SetProperty(ref _BadgePosition, value); }
        }

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        bool _isRefreshing;
        public ICommand RefreshCommand { get; protected set; }
        public ICommand FlowListRefreshCommand { get; protected set; }
        public ICommand ActiveTableRefreshCommand { get; protected set; }
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        /// <summary>
        /// Items and WatcherItems stay null until GetActiveTables reaches its final assignments.
        /// After that they refer to the same collection objects as TableList and WatcherList, so
        /// the next call's Clear also empties what they expose.
        /// </summary>
        public ObservableCollection<ActiveTableTabModel> Items;
        public ObservableCollection<ActiveTableTabModel> WatcherItems;
        /// <summary>
        /// Tournament watchers live only on the client. GetActiveTables clears WatcherList but
        /// never this collection, then appends its entries again, so they survive every reload.
        /// </summary>
        public ObservableCollection<ActiveTableTabModel> TourneyWatchers = new ObservableCollection<ActiveTableTabModel>();
        private ObservableCollection<ActiveTableTabModel> TableList = new ObservableCollection<ActiveTableTabModel>();
        private ObservableCollection<ActiveTableTabModel> WatcherList = new ObservableCollection<ActiveTableTabModel>();
        private int SlidePosition, Count;
        /// <summary>
        /// One row of the active-tables tab. IsTable and IsTourney tell ring tables from tournament
        /// entries. The Display names hold at most 12 characters, and TableID repeats tableid for
        /// tournament rows.
        /// </summary>
        public class ActiveTableTabModel : Table
        {
            public bool IsTable { get; set; }
            public bool IsTourney { get; set; }
            public string ImageUrl { get; set; }
            public int Tournamentid { get; set; }
            public string TournamentName { get; set; }
            public string DisplayTournamentName { get; set; }
            public string DisplayTableName { get; set; }
            public string TableID { get; set; }
            public string Limit { get; set; }
            public string TournamentType { get; set; }
            public string GameType { get; set; }
            public string CurrentLevel { get; set; }
            public string ShowStartDateTime { get; set; }
            public string LevelTime { get; set; }
            public string ReBuyChips { get; set; }
            public string AddonChips { get; set; }
        }
        /// <summary>
        /// Sets _FormTitle and _IsBackVisible through their fields rather than the properties, so
        /// no change notice is raised while the object is being built.
        /// </summary>
        public GameLobbyViewModel()
        {
            SubmitTexasCommand = new Command(OnShowTexasTables);
            SubmitOmahaCommand = new Command(OnShowOmahaTables);
            SubmitAllCommand = new Command(OnShowAllTables);
            _FormTitle = "Game Lobby";
            _IsBackVisible = true;
            RefreshCommand = new Command(OnRefreshTap);
            FlowListRefreshCommand = new Command(OnFlowRefreshTap);
            ActiveTableRefreshCommand = new Command(OnActiveTableRefreshTap);
        }

        /// <summary>
        /// Sets IsRefreshing, runs the view's update callback synchronously, then clears the flag.
        /// If the callback throws, the catch only logs the message and IsRefreshing keeps the value
        /// true.
        /// </summary>
        public async void OnActiveTableRefreshTap()
        {
            
            try
            {
                IsRefreshing = true;
                UpdateActiveTableLobby();
                IsRefreshing = false;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Home-OnActiveTableRefreshTap " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Same pattern as OnActiveTableRefreshTap, but it drives UpdateGameLobby for the
        /// ring-table list.
        /// </summary>
        public async void OnFlowRefreshTap()
        {
            try
            {
                IsRefreshing = true;
                UpdateGameLobby();
                IsRefreshing = false;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Home-OnFlowRefreshTap " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Same pattern again, driving UpdateTournamentLobby.
        /// </summary>
        public async void OnRefreshTap()
        {
            try
            {
                IsRefreshing = true;

                UpdateTournamentLobby();
                IsRefreshing = false;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Home-OnRefreshTap " + e.Message.ToString());
            }
        }


        /// <summary>
        /// Requests "GetBannerList" with the current skin id and stores the result in BannerList.
        /// On failure the exception is logged and the previous BannerList, null before any success,
        /// is returned unchanged.
        /// </summary>
        public async Task<AdvertiseBanner> BannerData()
        {
            try
            {
                CommonFilter objCommonfilter = new CommonFilter();
                objCommonfilter.SkinId = App.objMainUserViewModel.SkinID;

                string strData = await WebServiceCall.GetDataFromAPI("GetBannerList", objCommonfilter);

                BannerList = JsonConvert.DeserializeObject<AdvertiseBanner>(strData);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Tourney-BannerData " + e.Message.ToString());
            }

            return BannerList;
        }

        /// <summary>
        /// Called by SubmitTexasCommand; with no handler assigned the exception is not caught here.
        /// The Omaha and All variants below behave the same way.
        /// </summary>
        public void OnShowTexasTables()
        {
            ShowTexasTables();
        }

        public void OnShowOmahaTables()
        {
            ShowOmahaTables();
        }

        public void OnShowAllTables()
        {
            ShowAllTables();

        }

        /// <summary>
        /// Requests "GetHomeTabTourney" with the skin id sent as a string plus the user id.
        /// Exceptions are swallowed without logging, and the method returns MTTListObj, which is
        /// null or the last good list after a failure.
        /// </summary>
        public async Task<MTTTables> GetAllTournaments()
        {
            try
            {
                MTTTableFilter _objClass = new MTTTableFilter();
                _objClass.SkinID = App.objMainUserViewModel.SkinID.ToString();
                _objClass.UserId = App.objMainUserViewModel.UserId;
                string strData = await WebServiceCall.GetDataFromAPI("GetHomeTabTourney", _objClass);
                MTTListObj = JsonConvert.DeserializeObject<MTTTables>(strData);

            }
            catch (Exception)
            {
            }
            return MTTListObj;
        }

        /// <summary>
        /// Builds a TableFilter from the static LobbyFilters selection plus user data and asks
        /// "GetRingGameTablesNew" for matching tables. List filters are copied with ToArray, so
        /// later changes to LobbyFilters do not affect a request already built.
        /// </summary>
        public async Task<RingTables> GetLobbyTables()
        {
            try
            {
                TableFilter _objClass = new TableFilter();

                #region Game Speed Selection
                //Selection fro Speed Filter
                _objClass.GameSpeed = LobbyFilters.l_GameSpeed.ToArray();
                #endregion

                #region Private Table Selection
                // Boolean filters travel as bool.ToString() text, so a true flag is sent as
                // "True". Play-money users always get MoneyType "P", whatever the money-type
                // filter holds.
                _objClass.PT = LobbyFilters.b_PrivateTbl.ToString();
                #endregion

                #region HideEmptyTables
                _objClass.HE = LobbyFilters.b_HideEmptyTbl.ToString();
                #endregion

                #region HideFullTables
                _objClass.HF = LobbyFilters.b_HideFullTbl.ToString();
                #endregion

                #region Limit Selection
                //Selection fro Limit Filter
                _objClass.Limit = LobbyFilters.l_LimitType.ToArray();
                #endregion

                #region Play/Cash Selection
                //Selection fro PlayorCash Filter			
                _objClass.MoneyType = (ModCommon.IsPlayMoneyUser == true) ? "P" : LobbyFilters.Moneytype;// Should be P from Play form
                #endregion

                #region Players Type Selection
                //Selection fro PlayerType Filter
                _objClass.Players = LobbyFilters.l_PlayersType.ToArray();
                #endregion

                #region Stake Type Selection
                //Selection fro Stake Filter
                _objClass.SkinID = App.objMainUserViewModel.SkinID;
                // SkinID is set here alongside the stakes filter; PlayerName and PlayerID come
                // from the logged-in user view model.
                _objClass.Stakes = LobbyFilters.l_StakesType.ToArray();
                #endregion

                #region Game Type Selection
                //Selection fro GameType Filter
                _objClass.GameTableType = LobbyFilters.l_GameType.ToArray();
                #endregion

                //Login Name
                _objClass.PlayerName = App.objMainUserViewModel.UserEmail;

                #region Anonymous Selection
                //Anonymous
                _objClass.Anonym = LobbyFilters.b_AnonymousTbl.ToString();
                #endregion

                #region BadBeats Selection
                _objClass.BB = LobbyFilters.b_BadBeatsTbl.ToString();
                #endregion

                _objClass.PlayerID = App.objMainUserViewModel.UserId;
                // If the request or deserialization throws, ObjTable is not replaced, so the
                // caller receives the previous result.
                string strData = await WebServiceCall.GetDataFromAPI("GetRingGameTablesNew", _objClass);
                ObjTable = JsonConvert.DeserializeObject<RingTables>(strData);

              
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Home-GetLobbyTables " + ex.Message.ToString());
            }

            return ObjTable;
        }

        /// <summary>
        /// Rebuilds the active-tables tab from "GetMyActiveTableData" and returns nothing; results
        /// reach callers through Items and WatcherItems. The reply holds ring tables in
        /// TableListAll and tournaments in MTTList.
        /// </summary>
        public async Task GetActiveTables()
        {
            ActiveTablesTab objActiveTableList = new ActiveTablesTab();
            try
            {
                ActiveTableFilter filter = new ActiveTableFilter();
                filter.SkinID = App.objMainUserViewModel.SkinID;
                filter.UserId = App.objMainUserViewModel.UserId;
                string strData = await WebServiceCall.GetDataFromAPI("GetMyActiveTableData", filter);
                objActiveTableList = JsonConvert.DeserializeObject<ActiveTablesTab>(strData);

                // Clearing happens only after the reply has deserialized, so a failed request
                // leaves the previous lists intact.
                TableList.Clear();
                WatcherList.Clear();

                if (objActiveTableList != null)
                {
                    if (objActiveTableList.TableListAll != null)
                    {
                        // Ring tables the user sits at go to TableList, and those marked IsWatcher
                        // go to WatcherList.
                        foreach (Table TableObj in objActiveTableList.TableListAll)
                        {
                            string ShowGameType = "";
                            string sImageUrl = "ShowActiveTablesPLO.png";

                            // A table with a null GameID keeps an empty ShowGameType and the PLO
                            // image default.
                            if (TableObj.GameID != null)
                            {
                                // Maps the GameID text to a label and icon. For example, "18"
                                // gives "PLO5" with the PLO image, "27" gives "COBRA" with the NLH
                                // image, and any id not listed falls to "NLH".
                                if (TableObj.GameID == "2" || TableObj.GameID == "14" || TableObj.GameID == "10" || TableObj.GameID == "11")
                                {
                                    ShowGameType = "PLO4";
                                    sImageUrl = "ShowActiveTablesPLO.png";
                                }
                                else if (TableObj.GameID == "18" || TableObj.GameID == "19")
                                {
                                    ShowGameType = "PLO5";
                                    sImageUrl = "ShowActiveTablesPLO.png";
                                }
                                else if (TableObj.GameID == "23" || TableObj.GameID == "24")
                                {
                                    ShowGameType = "PLO6";
                                    sImageUrl = "ShowActiveTablesPLO.png";
                                }
                                else if (TableObj.GameID == "25" || TableObj.GameID == "26")
                                {
                                    ShowGameType = "PLO7";
                                    sImageUrl = "ShowActiveTablesPLO.png";
                                }
                                else if (TableObj.GameID == "27")
                                {
                                    ShowGameType = "COBRA";
                                    sImageUrl = "ShowActiveTablesNLH.png";
                                }
                                else
                                {
                                    ShowGameType = "NLH";
                                    sImageUrl = "ShowActiveTablesNLH.png";
                                }
                            }

                            // Copies the server row into the display model, converting numbers to
                            // strings where the model expects text. DisplayTableName keeps the
                            // first 12 characters of longer names, so a name like "Texas Holdem
                            // Main" becomes "Texas Holdem".
                            ActiveTableTabModel NewTable = new ActiveTableTabModel()
                            {
                                IsTable = true,
                                IsTourney = false,
                                ImageUrl = sImageUrl,
                                GameID = TableObj.GameID,
                                tableid = TableObj.tableid,
                                DisplayTableName = TableObj.TableName.Length > 11 ? TableObj.TableName.Substring(0, 12) : TableObj.TableName,
                                TableName = TableObj.TableName,
                                SmallBlind = TableObj.SmallBlind,
                                BigBlind = TableObj.BigBlind,
                                GameType = TableObj.ShowGameType,
                                ShowGameType = ShowGameType,
                                Maxplayers = Convert.ToString(TableObj.Maxplayers),
                                GameName = TableObj.GameName,
                                AvlPlayers = Convert.ToString(TableObj.AvlPlayers),
                                WaitingPlrs = Convert.ToString(TableObj.WaitingPlrs),
                                AvgPot = Convert.ToString(TableObj.AvgPot),
                                StakeType = TableObj.StakeType,
                                StakeAmt = TableObj.StakeAmt,
                                Blinds = TableObj.Blinds,
                                CobraFees = TableObj.CobraFees,
                                Min_Limit = Convert.ToString(TableObj.Min_Limit),
                                Max_Limit = Convert.ToString(TableObj.Max_Limit),
                                IsBadBeatJackpot = TableObj.IsBadBeatJackpot,
                                GameSpeed = Convert.ToString(TableObj.GameSpeed),
                                Images = TableObj.Images,
                                Password = TableObj.Password,
                                MoneyType = TableObj.MoneyType,
                                RPercent = Convert.ToString(TableObj.RPercent),
                                MRake = Convert.ToString(TableObj.MRake),
                                IsAnonymous = Convert.ToBoolean(TableObj.IsAnonymous),
                                ColorCode = TableObj.ColorCode,
                                IsForceFullyRIT = Convert.ToBoolean(TableObj.IsForceFullyRIT),
                                TotalPlayers = TableObj.TotalPlayers,
                                IsWatcher = TableObj.IsWatcher,
                                IsGPSEnable = TableObj.IsGPSEnable

                            };

                            if (TableObj.IsWatcher)
                                WatcherList.Add(NewTable);
                            else
                                TableList.Add(NewTable);
                        }
                    }
                    // Tournament rows always go to TableList with the MTT image. Their GameType
                    // text comes from the server, while ShowGameType is "MTT", or "IconSNG" for
                    // GameID "8" or "10".
                    if (objActiveTableList.MTTList != null)
                    {
                        try
                        {
                            // This inner try stops at the first tournament that throws. Rows
                            // already added are kept, and the method still goes on to publish the
                            // lists.
                            foreach (MTTListDetails Tourourname in objActiveTableList.MTTList)
                            {
                                string ShowGameType = "MTT";
                                if (Tourourname.GameID == "8" || Tourourname.GameID == "10")
                                    ShowGameType = "IconSNG";

                                ActiveTableTabModel NewTourney = new ActiveTableTabModel()
                                {
                                    IsTable = false,
                                    IsTourney = true,
                                    ImageUrl = "ShowActiveTablesMTT.png",
                                    Tournamentid = Tourourname.TournamentID,
                                    DisplayTournamentName = Tourourname.TournamentName.Length > 11 ? Tourourname.TournamentName.Substring(0, 12) : Tourourname.TournamentName,
                                    TournamentName = Tourourname.TournamentName,
                                    TableName = Tourourname.TableName,
                                    tableid = Tourourname.tableid,
                                    TableID = Tourourname.tableid,
                                    MoneyType = Tourourname.MoneyType,
                                    GameID = Tourourname.GameID,
                                    Limit = Tourourname.Limit,
                                    TourneyIP = Tourourname.IP,
                                    TourneyPORT = Tourourname.Port.ToString(),
                                    TournamentType = Tourourname.TournamentType,
                                    GameType = Tourourname.GameType,
                                    ShowGameType = ShowGameType,
                                    Maxplayers = Tourourname.Maxplayers,
                                    CurrentLevel = Tourourname.CurrentLevel,
                                    ShowStartDateTime = Tourourname.StartDate,
                                    LevelTime = Tourourname.LevelTime,
                                    ReBuyChips = Tourourname.ReBuyChips,
                                    AddonChips = Tourourname.AddonChips
                                };
                                // Tournament entries join the playing list even though they are
                                // not ring tables, so the tab shows both kinds together.
                                TableList.Add(NewTourney);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                // Runs even when the reply is null, in which case both lists are published empty.
                Items = TableList;
                // Client-side tournament watchers are appended after the server's watcher tables
                // on every rebuild.
                foreach(var item in TourneyWatchers)
                    WatcherList.Add(item);
                WatcherItems = WatcherList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Home-GetActiveTables " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Records a tournament the user is watching as a watcher row, unless one with the same
        /// tournament id and table id is already held. Both ids are compared as strings, so "105"
        /// and table "3" match an existing row built from 105 and "3".
        /// </summary>
        public void AddWatcherTourney(TournamentInfo item)
        {
            try
            {
                // The early return inside the loop drops the duplicate, so calling this twice for
                // the same tournament table leaves one entry.
                if (TourneyWatchers.Count > 0)
                {
                    foreach (ActiveTableTabModel Obj in TourneyWatchers)
                    {
                        if (item.Tournamentid == Obj.Tournamentid.ToString() && item.tableid == Obj.tableid.ToString())
                            return;
                    }
                }

                // Tournamentid goes through Convert.ToInt32. Non-numeric text throws a
                // FormatException, which the catch logs, and nothing is added. The name is used
                // both as TournamentName and as TableName.
                ActiveTableTabModel Watcher = new ActiveTableTabModel()
                {
                    IsTable = false,
                    IsTourney = true,
                    ImageUrl = "ShowActiveTablesMTT.png",
                    Tournamentid = Convert.ToInt32(item.Tournamentid),
                    DisplayTournamentName = item.TournamentName.Length > 11 ? item.TournamentName.Substring(0, 12) : item.TournamentName,
                    TournamentName = item.TournamentName,
                    TableName = item.TournamentName,
                    tableid = item.tableid,
                    TableID = item.tableid,
                    MoneyType = item.MoneyType,
                    GameID = item.GameID,
                    Limit = item.StakeType,
                    TourneyIP = item.TourneyIP,
                    TourneyPORT = item.TourneyPORT.ToString(),
                    TournamentType = item.TourType,
                    GameType = item.GameType,
                    Maxplayers = item.Maxplayers,
                    CurrentLevel = item.CurrentLevel,
                    ShowStartDateTime = item.TourStart,
                    LevelTime = item.LevelTime,
                    ReBuyChips = item.ReBuyChips,
                    AddonChips = item.AddonChips,
                    IsWatcher = true
                };
                // GetActiveTables and GetActiveTablesCount show this entry only after their next
                // call.
                TourneyWatchers.Add(Watcher);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-AddWatcherTourney " + e.Message.ToString());
            }
        }

        /// <summary>
        /// TableId must have the form "tournamentid-tableid", so "105-3" removes the watcher for
        /// tournament 105, table 3. If nothing matches, nothing changes.
        /// </summary>
        public void CloseWatcherFromTable(string TableId)
        {
            try
            {
                if (TourneyWatchers.Count > 0)
                {
                    foreach (ActiveTableTabModel Obj in TourneyWatchers)
                    {
                        if (TableId == Obj.Tournamentid.ToString() + "-" + Obj.tableid.ToString())
                        {
                            RemoveWatcherTourney(Obj);
                            // The break is needed because removing an item while enumerating an
                            // ObservableCollection makes the next MoveNext throw. Only the first
                            // match is removed.
                            break;
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the given row by reference equality, since ActiveTableTabModel does not override
        /// Equals here. A row not in the collection leaves it unchanged.
        /// </summary>
        public void RemoveWatcherTourney(ActiveTableTabModel WatcherData)
        {
            try
            {
                TourneyWatchers.Remove(WatcherData);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fetches the server's active-table count for the badge and adds the local tournament
        /// watchers.
        /// </summary>
        public async Task GetActiveTablesCount()
        {
            try
            {
                ActiveTableFilter filter = new ActiveTableFilter();
                filter.SkinID = App.objMainUserViewModel.SkinID;
                filter.UserId = App.objMainUserViewModel.UserId;
                string strData = await WebServiceCall.GetDataFromAPI("ActiveTblListCount", filter);
                // The reply is deserialized as a plain object; Json.NET yields a boxed integer for
                // a numeric reply, and Convert.ToInt32 then narrows it.
                object objCount = JsonConvert.DeserializeObject<object>(strData);

                if (objCount != null)
                {
                    // For example, a server count of 3 with 2 local tournament watchers gives an
                    // ActiveTableCount of 5. A null reply leaves the previous count unchanged.
                    ActiveTableCount = Convert.ToInt32(objCount);
                    ActiveTableCount += (TourneyWatchers.Count); // Add Count for Active Tournament Watchers
                }
            }
            catch (Exception e)
            {
                // Any failure, including a reply that Convert.ToInt32 cannot convert, resets the
                // badge count to zero.
                ActiveTableCount = 0;
                ModCommon.TraceLog("Error Home-GetActiveTablesCount " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Requests "GetRewards" for the current skin and returns the deserialized details. On any
        /// exception it logs and returns null, so callers must handle null.
        /// </summary>
        public async Task<RewardDetails> GetRewardDetails()
        {
            try
            {
                CommonFilter _objClass = new CommonFilter();
                _objClass.SkinId = App.objMainUserViewModel.SkinID;
                string strData = await WebServiceCall.GetDataFromAPI("GetRewards", _objClass);
                RewardDetails ObjRewardDetails = JsonConvert.DeserializeObject<RewardDetails>(strData);

                return ObjRewardDetails;

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Home-GetRewardDetails " + e.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Sends a CREDITINFO line over the socket held by
        /// LanmeRen.UtilityClasses.AppServices.DBSocketManager. Fields are tab-separated and the
        /// line ends with a newline, for example "CREDITINFO\tuser@mail\n". When no socket manager
        /// exists nothing is sent. Being async void, callers cannot await it, and errors only reach
        /// the log.
        /// </summary>
        public async void FireGameTableForexEnquiry()
        {
            try
            {
                if (LanmeRen.UtilityClasses.AppServices.DBSocketManager != null)
                    await LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync("CREDITINFO\t" + App.objMainUserViewModel.UserEmail + "\n");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-FireGameTableForexEnquiry " + e.Message.ToString());
            }
        }

        #region MasterPage Binding Objects

        /// <summary>
        /// Bindings for the shared page header. The constructor writes this field directly to "Game
        /// Lobby".
        /// </summary>
        string _FormTitle;
        public string FormTitle
        {
            get { return _FormTitle; }
            set { SetProperty(ref _FormTitle, value); }
        }

        bool _IsBackVisible;
        public bool IsBackVisible
        {
            get { return _IsBackVisible; }
            set { SetProperty(ref _IsBackVisible, value); }
        }

        /// <summary>
        /// The Btn*Selected flags are plain auto-properties, so changing them raises no change
        /// notice. Only the paired Image*Source properties update bound images.
        /// </summary>
        public bool BtnAllSelected { get; set; }

        string _ImageAllSource;
        public string ImageAllSource
        {
            get { return _ImageAllSource; }
            set { SetProperty(ref _ImageAllSource, value); }
        }

        public bool BtnCobraSelected { get; set; }

        string _ImageCobraSource;
        public string ImageCobraSource
        {
            get { return _ImageCobraSource; }
            set { SetProperty(ref _ImageCobraSource, value); }
        }

        public bool BtnTexasSelected { get; set; }

        string _ImageTexasSource;
        public string ImageTexasSource
        {
            get { return _ImageTexasSource; }
            set { SetProperty(ref _ImageTexasSource, value); }
        }

        public bool BtnPLOSelected { get; set; }

        string _ImagePLOSource;
        public string ImagePLOSource
        {
            get { return _ImagePLOSource; }
            set { SetProperty(ref _ImagePLOSource, value); }
        }

        public bool BtnHiLoSelected { get; set; }

        string _ImageHILOSource;
        public string ImageHILOSource
        {
            get { return _ImageHILOSource; }
            set { SetProperty(ref _ImageHILOSource, value); }
        }


        public bool Btn5CardsSelected { get; set; }

        string _Image5CardsSource;
        public string Image5CardsSource
        {
            get { return _Image5CardsSource; }
            set { SetProperty(ref _Image5CardsSource, value); }
        }

        public bool Btn6CardsSelected { get; set; }

        string _Image6CardsSource;
        public string Image6CardsSource
        {
            get { return _Image6CardsSource; }
            set { SetProperty(ref _Image6CardsSource, value); }
        }

        public bool Btn7CardsSelected { get; set; }

        string _Image7CardsSource;
        public string Image7CardsSource
        {
            get { return _Image7CardsSource; }
            set { SetProperty(ref _Image7CardsSource, value); }
        }

        public bool BtnFilterSelected { get; set; }

        string _ImageFilterSource;
        public string ImageFilterSource
        {
            get { return _ImageFilterSource; }
            set { SetProperty(ref _ImageFilterSource, value); }
        }

        bool _IsFilterVisible;
        public bool IsFilterVisible
        {
            get { return _IsFilterVisible; }
            set { SetProperty(ref _IsFilterVisible, value); }
        }

        bool _IsLegendinfoVisible;
        public bool IsLegendinfoVisible
        {
            get { return _IsLegendinfoVisible; }
            set { SetProperty(ref _IsLegendinfoVisible, value); }
        }

        bool _IsMenuVisible;
        public bool IsMenuVisible
        {
            get { return _IsMenuVisible; }
            set { SetProperty(ref _IsMenuVisible, value); }
        }

        bool _IsIPhoneMenuVisible;
        public bool IsIPhoneMenuVisible
        {
            get { return _IsIPhoneMenuVisible; }
            set { SetProperty(ref _IsIPhoneMenuVisible, value); }
        }


        bool _IsBGFrameVisible;
        public bool IsBGFrameVisible
        {
            get { return _IsBGFrameVisible; }
            set { SetProperty(ref _IsBGFrameVisible, value); }
        }

        bool _IsShowNoDataFoundIcon;
        public bool IsShowNoDataFoundIcon
        {
            get { return _IsShowNoDataFoundIcon; }
            set { SetProperty(ref _IsShowNoDataFoundIcon, value); }
        }

        bool _IsVisibleGestureAnimation;
        public bool IsVisibleGestureAnimation
        {
            get { return _IsVisibleGestureAnimation; }
            set { SetProperty(ref _IsVisibleGestureAnimation, value); }
        }
        #endregion

    }

    /// <summary>
    /// A small bindable item with a fixed color and a title that raises change notices through
    /// SetProperty.
    /// </summary>
    public class SimpleItem : ChangePropertyClass
    {
        /// <summary>
        /// Always red: the setter is private, and no code in this class assigns a different color.
        /// </summary>
        public Color Color { get; private set; } = Color.Red;

        string title;
        public string Title
        {
            get { return title; }
            set { SetProperty( ref title , value ); }
        }
    }
}
