/*
 * Holds one tournament's registration data for binding, with the tournament id stored by the
 * constructor through a setter that raises change notification. GetTournamentRegStatus posts a
 * filter of the given tournament id, skin and user to the "GetTournamentRegStatus" endpoint. When
 * the JSON result is not null, it replaces playerRegStatus and copies that result's WithOutTicket
 * value. TourTicketList posts the same kind of filter, built from TourID, to "GetTourTicketList"
 * and returns the deserialized ticket list. Both methods log any exception by its message and
 * leave earlier state untouched.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using Newtonsoft.Json;

namespace BraroDex.ViewModels.Tournament
{
    public class TournamentViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Starts as an empty status object so bindings have an instance before
        /// GetTournamentRegStatus runs; only a non-null response replaces it.
        /// </summary>
        public PlayerRegStatus playerRegStatus = new PlayerRegStatus();
        public List<TourTicket> tourTickets;
        public double TourFeeTotal;
        public string WithOutTicket;
        public string GenericTicket;
        public string SpecificTicket;

        public TournamentViewModel(int TournamentId)
        {
            TourID = TournamentId;
        }

        int _TourID;
        public int TourID
        {
            get { return _TourID; }
            set { SetProperty(ref _TourID, value); }
        }

        string _BuyIn;
        public string BuyIn
        {
            get { return _BuyIn; }
            set { SetProperty(ref _BuyIn, value); }
        }

        double _TourneyChips;
        public double TourneyChips
        {
            get { return _TourneyChips; }
            set { SetProperty(ref _TourneyChips, value); }
        }

        double _VipPoints;
        public double VipPoints
        {
            get { return _VipPoints; }
            set { SetProperty(ref _VipPoints, value); }
        }

        string _IsFreeRoll;
        public string IsFreeRoll
        {
            get { return _IsFreeRoll; }
            set { SetProperty(ref _IsFreeRoll, value); }
        }

        string _TicketName;
        public string TicketName
        {
            get { return _TicketName; }
            set { SetProperty(ref _TicketName, value); }
        }

        string _RegisterTicketNote;
        public string RegisterTicketNote
        {
            get { return _RegisterTicketNote; }
            set { SetProperty(ref _RegisterTicketNote, value); }
        }

        public async Task GetTournamentRegStatus(long TournamentId)
        {
            try
            {
                TourneyLobbyFilter _objClass = new TourneyLobbyFilter
                {
                    TourId = TournamentId.ToString(),
                    SkinID = App.objMainUserViewModel.SkinID.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };
                string strData = await WebServiceCall.GetDataFromAPI("GetTournamentRegStatus", _objClass);
                PlayerRegStatus ObjRegStatus = JsonConvert.DeserializeObject<PlayerRegStatus>(strData);
                // A body of JSON null deserializes to null, and then both playerRegStatus and
                // WithOutTicket keep their earlier values.
                if (ObjRegStatus != null)
                {
                    playerRegStatus = ObjRegStatus;
                    WithOutTicket = ObjRegStatus.WithOutTicket;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-GetTournamentRegStatus " + ex.Message);
            }
        }

        public async Task<List<TourTicket>> TourTicketList()
        {
            try
            {
                TourneyLobbyFilter _objClass = new TourneyLobbyFilter
                {
                    TourId = TourID.ToString(),
                    SkinID = App.objMainUserViewModel.SkinID.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };
                string strData = await WebServiceCall.GetDataFromAPI("GetTourTicketList", _objClass);
                // Newtonsoft returns null for a JSON null body, so callers can get null from the
                // success path as well as from the catch.
                return JsonConvert.DeserializeObject<List<TourTicket>>(strData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-TourTicketList " + ex.Message);
                // Null here means the request or the parsing threw; the reason is only written to
                // the trace log.
                return null;
            }
        }
    }
}
