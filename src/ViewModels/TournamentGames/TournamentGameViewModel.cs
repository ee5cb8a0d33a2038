/*
 * Loads the details of the tournament named by TourID for binding. GetTournamentDetails sends one
 * filter of tournament id, skin and user to two endpoints in turn. "GetTournamentInfo" fills
 * TourneyInfo and "GetTourneyInfoData" fills TourneyData, each through SetProperty so bound views
 * refresh. TourID must be set before the call, since the filter reads it at that moment.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using Newtonsoft.Json;

namespace BraroDex.ViewModels.TournamentGames
{
    public class TournamentGameViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Starts true, so a bound button is enabled until some code sets it false.
        /// </summary>
        bool _IsEnableButton = true;
        public bool IsEnableButton
        {
            get { return _IsEnableButton; }
            set { SetProperty(ref _IsEnableButton, value); }
        }

        int _TourID;
        public int TourID
        {
            get { return _TourID; }
            set { SetProperty(ref _TourID, value); }
        }

        bool _IsFromLobby;
        public bool IsFromLobby
        {
            get { return _IsFromLobby; }
            set { SetProperty(ref _IsFromLobby, value); }
        }

        string _Password;
        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }

        TournamentInfo _TourneyInfo;
        public TournamentInfo TourneyInfo
        {
            get { return _TourneyInfo; }
            set { SetProperty(ref _TourneyInfo, value); }
        }

        GetTourneyData _TourneyData;
        public GetTourneyData TourneyData
        {
            get { return _TourneyData; }
            set { SetProperty(ref _TourneyData, value); }
        }

        /// <summary>
        /// The tournament's information, players and tables (GetTournamentInfo) and its levels and prizes (GetTourneyInfoData).
        /// </summary>
        public async Task GetTournamentDetails()
        {
            try
            {
                TourneyLobbyFilter _objClass = new TourneyLobbyFilter
                {
                    TourId = TourID.ToString(),
                    SkinID = App.objMainUserViewModel.SkinID.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };
                string strData = await WebServiceCall.GetDataFromAPI("GetTournamentInfo", _objClass);
                // The literal reply "false" means the tournament did not load: a translated toast
                // is shown and neither property changes, so earlier values stay.
                if (strData == "false")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourDidntLoad"));
                    return;
                }
                TourneyInfo = JsonConvert.DeserializeObject<TournamentInfo>(strData);
                // Runs only after TourneyInfo is set; if this second request throws, TourneyInfo
                // holds the new value while TourneyData keeps the old one, and the error is only
                // logged.
                TourneyData = JsonConvert.DeserializeObject<GetTourneyData>(await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", _objClass));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameViewModel-GetTournamentDetails " + ex.Message);
            }
        }
    }
}
