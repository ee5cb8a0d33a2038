/*
 * Holds the filters and headline statistics for a player's career report. GetCareerTabData sends
 * the filter properties, together with the current user's SkinID and UserId, to the
 * GetCareerTabData endpoint. It deserializes the reply into CareerTabData and copies its six
 * figures into display strings and progress values scaled by one hundredth. The filters must be
 * set before the call. When no data arrives, the statistics keep their previous values.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;

namespace BraroDex.ViewModels.ProfileViewModels
{
    public class CareerViewModel : ChangePropertyClass
    {
        /// <summary>
        /// The report type defaults to "D" and is sent to the server unchanged. Both date pairs are
        /// likewise kept and sent as strings, with no parsing here.
        /// </summary>
        private string _ReportType = "D";
        public string ReportType { get { return _ReportType; } set { SetProperty(ref _ReportType, value); } }
        private string _RptStartDate;
        public string RptStartDate { get { return _RptStartDate; } set { SetProperty(ref _RptStartDate, value); } }
        private string _RptEndDate;
        public string RptEndDate { get { return _RptEndDate; } set { SetProperty(ref _RptEndDate, value); } }
        private string _RptGraphStartDate;
        public string RptGraphStartDate { get { return _RptGraphStartDate; } set { SetProperty(ref _RptGraphStartDate, value); } }
        private string _RptGraphEndDate;
        public string RptGraphEndDate { get { return _RptGraphEndDate; } set { SetProperty(ref _RptGraphEndDate, value); } }
        private string _HeaderText;
        public string HeaderText { get { return _HeaderText; } set { SetProperty(ref _HeaderText, value); } }
        private string _FilterMainType;
        public string FilterMainType { get { return _FilterMainType; } set { SetProperty(ref _FilterMainType, value); } }
        private string _FilterSubType;
        public string FilterSubType { get { return _FilterSubType; } set { SetProperty(ref _FilterSubType, value); } }
        private string _TournamentType;
        public string TournamentType { get { return _TournamentType; } set { SetProperty(ref _TournamentType, value); } }
        /// <summary>
        /// The text figures start at "0", so the labels show zero before the first successful load.
        /// The double progress values start at 0 as well.
        /// </summary>
        private string _Career_VIPI = "0";
        public string Career_VIPI { get { return _Career_VIPI; } set { SetProperty(ref _Career_VIPI, value); } }
        private string _Career_PFR = "0";
        public string Career_PFR { get { return _Career_PFR; } set { SetProperty(ref _Career_PFR, value); } }
        private string _Career_WTSD = "0";
        public string Career_WTSD { get { return _Career_WTSD; } set { SetProperty(ref _Career_WTSD, value); } }
        private string _Career_WSSD = "0";
        public string Career_WSSD { get { return _Career_WSSD; } set { SetProperty(ref _Career_WSSD, value); } }
        private string _Career_BET3 = "0";
        public string Career_BET3 { get { return _Career_BET3; } set { SetProperty(ref _Career_BET3, value); } }
        private string _Career_CBET = "0";
        public string Career_CBET { get { return _Career_CBET; } set { SetProperty(ref _Career_CBET, value); } }
        private double _Career_ProgressVPIP;
        public double Career_ProgressVPIP { get { return _Career_ProgressVPIP; } set { SetProperty(ref _Career_ProgressVPIP, value); } }
        private double _Career_ProgressPFR;
        public double Career_ProgressPFR { get { return _Career_ProgressPFR; } set { SetProperty(ref _Career_ProgressPFR, value); } }
        private double _Career_ProgressWTSD;
        public double Career_ProgressWTSD { get { return _Career_ProgressWTSD; } set { SetProperty(ref _Career_ProgressWTSD, value); } }
        private double _Career_ProgressWSSD;
        public double Career_ProgressWSSD { get { return _Career_ProgressWSSD; } set { SetProperty(ref _Career_ProgressWSSD, value); } }
        private double _Career_ProgressBET3;
        public double Career_ProgressBET3 { get { return _Career_ProgressBET3; } set { SetProperty(ref _Career_ProgressBET3, value); } }
        private double _Career_ProgressCBET;
        public double Career_ProgressCBET { get { return _Career_ProgressCBET; } set { SetProperty(ref _Career_ProgressCBET, value); } }

        /// <summary>
        /// Builds the filter object, fetches the data and applies it. The caller receives the full
        /// CareerTabData. The result is null when the reply deserializes to null or an exception is
        /// logged, and in either case the statistics keep their old values.
        /// </summary>
        public async Task<CareerTabData> GetCareerTabData()
        {
            try
            {
                // The filter carries every report field, including both date pairs, in one
                // request. Any filter left unset goes out as null rather than being omitted here.
                var ObjFilter = new
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId,
                    ReportType = ReportType,
                    StartDate = RptStartDate,
                    EndDate = RptEndDate,
                    GraphStartDate = RptGraphStartDate,
                    GraphEndDate = RptGraphEndDate,
                    FilterMainType = FilterMainType,
                    FilterSubType = FilterSubType,
                    TournamentType = TournamentType
                };
                var ObjData = JsonConvert.DeserializeObject<CareerTabData>(await WebServiceCall.GetDataFromAPI("GetCareerTabData", ObjFilter));
                if (ObjData != null)
                {
                    // Each figure is shown with no decimals and passed to a progress bar divided
                    // by 100. For a floating-point value of 45.6, the label reads "46" and the
                    // progress is 0.456.
                    Career_VIPI = ObjData.VPIP.ToString("0");
                    Career_PFR = ObjData.PFR.ToString("0");
                    Career_WTSD = ObjData.WTSD.ToString("0");
                    Career_WSSD = ObjData.WSSD.ToString("0");
                    Career_BET3 = ObjData.BET3.ToString("0");
                    Career_CBET = ObjData.CBET.ToString("0");
                    Career_ProgressVPIP = ObjData.VPIP / 100;
                    Career_ProgressPFR = ObjData.PFR / 100;
                    Career_ProgressWTSD = ObjData.WTSD / 100;
                    Career_ProgressWSSD = ObjData.WSSD / 100;
                    Career_ProgressBET3 = ObjData.BET3 / 100;
                    Career_ProgressCBET = ObjData.CBET / 100;
                }
                return ObjData;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CareerViewModel-GetCareerTabData " + ex.Message);
            }
            return null;
        }
    }
}
