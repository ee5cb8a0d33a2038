using Newtonsoft.Json;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using System;
using System.Collections;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroDex.ViewModels.Home
{
    /// <summary>
    /// View model for the home-game screen. Properties set through SetProperty raise change
    /// notifications; those with plain setters (FormTitle, IsBackVisible, BlindMaxCount,
    /// BuyInLower, BuyInUpper and the auto-properties) do not, so a binding will not see their
    /// later changes.
    /// </summary>
    class HomeGamesViewModel : ChangePropertyClass 
    {
        HomeTable ObjHomeData;
        Table ObjJoinTableData;
        public Action GameTables;
        string _FormTitle;
        bool _IsBackVisible;
        public string _JoinTableId;
        public string _Blinds;
        int _BlindMaxCount;
        public double _MinLimit;
        public double _MaxLimit;
        int _BuyInLower;
        int _BuyInUpper;
        public double rakepercent;
        public double maxrake;
        public string _ExistGameId;
        public bool _IsCreateTable;
        public bool _IsExistsTable;
        public DateTime _TimeLeft;
        public string _TimeLeftShow;

        public ArrayList ArrBlinds = new ArrayList();
        public ArrayList ArrMinMaxLimit = new ArrayList();
        public ArrayList ArrTotalTime = new ArrayList();

        public HomeGamesViewModel()
        { 
            _FormTitle = "Home Game";
            _IsBackVisible = true;
            // BlindValues must fill ArrBlinds before the next line reads its Count. Otherwise
            // BlindMaxCount would be -1 instead of 16, the last index of the 17 entries.
            BlindValues();
            _BlindMaxCount = ArrBlinds.Count - 1;
            TableMinMaxLimit();
            TotalTime();
            _BuyInLower = 0;
            _BuyInUpper = 11;
        }

        public string FormTitle
        {
            get { return this._FormTitle; }
            set { this._FormTitle = value; }
        }

        public bool IsBackVisible
        {
            get { return this._IsBackVisible; }
            set { this._IsBackVisible = value; }
        }

        public string JoinTableId
        {
            get { return this._JoinTableId; }
            set { this.SetProperty(ref _JoinTableId, value); }
        }

        public int GameId { get; set; }
        public string TbleName { get; set; }
        public int MaxPlayer { get; set; }
        public int TimeToAct { get; set; }
        public double MinBlind { get; set; }
        public double MaxBlind { get; set; }
        public bool AuthorizedTobuyIn { get; set; }
        public bool Insurance { get; set; }
        public double Tableshowtime { get; set; }
        public string GameType { get; set; }

        public string Blinds
        {
            get { return this._Blinds; }
            set { this.SetProperty(ref _Blinds, value); }
        }

        public int BlindMaxCount
        {
            get { return this._BlindMaxCount; }
            set { this._BlindMaxCount = value; }
        }

        public double MinLimit
        {
            get { return this._MinLimit; }
            set { this.SetProperty(ref _MinLimit, value); }
        }

        public double MaxLimit
        {
            get { return this._MaxLimit; }
            set { this.SetProperty(ref _MaxLimit, value); }
        }

        public int BuyInLower
        {
            get { return this._BuyInLower; }
            set { this._BuyInLower = value; }
        }

        public int BuyInUpper
        {
            get { return this._BuyInUpper; }
            set { this._BuyInUpper = value; }
        }

        public double Rakepercent
        { 
            get { return rakepercent; } 
            set { this.SetProperty(ref rakepercent, value); } 
        }

        public double Maxrake 
        { 
            get { return maxrake; } 
            set { this.SetProperty(ref maxrake, value); } 
        }

        public string ExistGameId
        {
            get { return this._ExistGameId; }
            set { this.SetProperty(ref _ExistGameId, value); }
        }

        public bool IsCreateTable
        {
            get { return this._IsCreateTable; }
            set { this.SetProperty(ref _IsCreateTable, value); }
        }

        public bool IsExistsTable
        {
            get { return this._IsExistsTable; }
            set { this.SetProperty(ref _IsExistsTable, value); }
        }

        public DateTime TimeLeft
        {
            get { return this._TimeLeft; }
            set { this.SetProperty(ref _TimeLeft, value); }
        }

        public string TimeLeftShow
        {
            get { return this._TimeLeftShow; }
            set { this.SetProperty(ref _TimeLeftShow, value); }
        }

        /// <summary>
        /// Returns false only for a null, empty or whitespace TbleName, after showing a toast. If
        /// anything throws, the error is logged and the result keeps whatever value it had reached.
        /// </summary>
        public bool CreateTableValid()
        {
            bool IsValid = true;
            try
            {
                if (string.IsNullOrWhiteSpace(TbleName))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterTableName"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeGame-CreateTableValid " + ex.Message.ToString());
            }
            return IsValid;
        }

        double _TempBinding;
        public double TempBinding
        {
            get { return this._TempBinding; }
            set { this.SetProperty(ref _TempBinding, value); }
        }

        /// <summary>
        /// Doubles both blinds for the "PL" and "BL" game types, so 0.5/1 becomes 1/2. This is not
        /// idempotent: a second call on the same values quadruples them, so call it once per set of
        /// blinds.
        /// </summary>
        public void CheckMinMaxBlinds()
        {
            if (GameType == "PL" || GameType == "BL")
            {
                MinBlind = MinBlind * 2;
                MaxBlind = MaxBlind * 2;
            }
        }

        /// <summary>
        /// Never returns null on a caught failure. The caller gets an empty HomeTable instead, so
        /// it cannot tell a failed call from an empty result.
        /// </summary>
        public async Task<HomeTable> GetHomeGamesData()
        {
            ObjHomeData = new HomeTable();
            try
            {
                PlayNowFilter ObjData = new PlayNowFilter
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId
                };

                var data = await WebServiceCall.GetDataFromAPI("HomeGameTable", ObjData);
                ObjHomeData = JsonConvert.DeserializeObject<HomeTable>(data);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeGame-GetHomeGamesData " + ex.Message.ToString());
            }
            return ObjHomeData;
        }

        /// <summary>
        /// Unlike GetHomeGamesData, a caught failure here yields null. The caller must check for
        /// null before using the table.
        /// </summary>
        public async Task<Table> GetJoinPrivateTableData()
        {
            ObjJoinTableData = new Table();
            try
            {
                PlayNowFilter ObjData = new PlayNowFilter
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId,
                    TableId = JoinTableId
                };

                var data = await WebServiceCall.GetDataFromAPI("JoinPrivateTable", ObjData);
                ObjJoinTableData = JsonConvert.DeserializeObject<Table>(data);
            }
            catch (Exception ex)
            {
                ObjJoinTableData = null;
                ModCommon.TraceLog("Error HomeGame-GetHomeGamesData " + ex.Message.ToString());
            }
            return ObjJoinTableData;
        }

        /// <summary>
        /// Clear first so repeated calls rebuild the list instead of appending duplicates. Each
        /// entry is "small/big" with big = 2 × small, in ascending order. BlindMaxCount is taken as
        /// Count - 1, so adding or removing entries moves that upper index.
        /// </summary>
        public ArrayList BlindValues()
        {
            ArrBlinds.Clear();
            ArrBlinds.Add("0.1/0.2");
            ArrBlinds.Add("0.2/0.4");
            ArrBlinds.Add("0.3/0.6");
            ArrBlinds.Add("0.4/0.8");
            ArrBlinds.Add("0.5/1");
            ArrBlinds.Add("1/2");
            ArrBlinds.Add("2/4");
            ArrBlinds.Add("3/6");
            ArrBlinds.Add("4/8");
            ArrBlinds.Add("5/10");
            ArrBlinds.Add("10/20");
            ArrBlinds.Add("15/30");
            ArrBlinds.Add("25/50");
            ArrBlinds.Add("50/100");
            ArrBlinds.Add("100/200");
            ArrBlinds.Add("250/500");
            ArrBlinds.Add("500/1000");
            return ArrBlinds;
        }

        /// <summary>
        /// Limits are kept as strings in ascending order, 12 entries (indices 0 to 11). Clearing
        /// first keeps repeated calls from duplicating them.
        /// </summary>
        public ArrayList TableMinMaxLimit()
        {
            ArrMinMaxLimit.Clear();
            ArrMinMaxLimit.Add("20");
            ArrMinMaxLimit.Add("50");
            ArrMinMaxLimit.Add("80");
            ArrMinMaxLimit.Add("100");
            ArrMinMaxLimit.Add("150");
            ArrMinMaxLimit.Add("200");
            ArrMinMaxLimit.Add("250");
            ArrMinMaxLimit.Add("300");
            ArrMinMaxLimit.Add("350");
            ArrMinMaxLimit.Add("400");
            ArrMinMaxLimit.Add("450");
            ArrMinMaxLimit.Add("500");
            return ArrMinMaxLimit;
        }

        /// <summary>
        /// Stored as strings in ascending order. Clearing first keeps repeated calls from
        /// duplicating them.
        /// </summary>
        public ArrayList TotalTime()
        {
            ArrTotalTime.Clear();
            ArrTotalTime.Add("0.5");
            ArrTotalTime.Add("1");
            ArrTotalTime.Add("2");
            ArrTotalTime.Add("3");
            ArrTotalTime.Add("5");
            ArrTotalTime.Add("8");
            ArrTotalTime.Add("12");
            return ArrTotalTime;
        }
    }
}
