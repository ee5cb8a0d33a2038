/*
 * Holds the bindable state of a popup about a player at a game table: profile labels, note and tag
 * settings, career figures and the header of the hand history shown. Properties with backing
 * fields assign through SetProperty from ChangePropertyClass, while the six note colour properties
 * are plain auto-properties whose setters raise nothing. GetProfileDataOnTable fetches one
 * player's profile from the web service but fills only the gender and age label. The caller gets
 * the parsed object and must fill the remaining properties from it.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BraroDex.ViewModels.GameTables
{
    public class GameTablePopupViewModel : ChangePropertyClass
    {
        #region Player Profile
        private string _lblUserName;
        public string lblUserName { get { return _lblUserName; } set { SetProperty(ref _lblUserName, value); } }

        private long _lblUserId;
        public long lblUserId { get { return _lblUserId; } set { SetProperty(ref _lblUserId, value); } }

        private string _lblGenderAge;
        public string lblGenderAge { get { return _lblGenderAge; } set { SetProperty(ref _lblGenderAge, value); } }

        private string _PlayerImageURL;
        public string PlayerImageURL { get { return _PlayerImageURL; } set { SetProperty(ref _PlayerImageURL, value); } }

        private string _lblEmojiCount;
        public string lblEmojiCount { get { return _lblEmojiCount; } set { SetProperty(ref _lblEmojiCount, value); } }

        private string _lblTimeBankCount;
        public string lblTimeBankCount { get { return _lblTimeBankCount; } set { SetProperty(ref _lblTimeBankCount, value); } }
        #endregion

        #region Player Note
        private bool _IsPlayerMute;
        public bool IsPlayerMute { get { return _IsPlayerMute; } set { SetProperty(ref _IsPlayerMute, value); } }

        /// <summary>
        /// Starts empty rather than null, so a bound text reads as no note colour before one is
        /// set.
        /// </summary>
        private string _NoteColorCode = "";
        public string NoteColorCode { get { return _NoteColorCode; } set { SetProperty(ref _NoteColorCode, value); } }

        /// <summary>
        /// Transparent keeps the colour marker invisible until a code colour is assigned.
        /// </summary>
        private Color _PlayerCodeColor = Color.Transparent;
        public Color PlayerCodeColor { get { return _PlayerCodeColor; } set { SetProperty(ref _PlayerCodeColor, value); } }

        private string _TagText = "";
        public string TagText { get { return _TagText; } set { SetProperty(ref _TagText, value); } }

        public string FNoteColor { get; set; }
        public string SNoteColor { get; set; }
        public string TNoteColor { get; set; }
        public string FourNoteColor { get; set; }
        public string FifthNoteColor { get; set; }
        public string SixNoteColor { get; set; }
        #endregion

        #region Career
        private double _Career_VIPI;
        public double Career_VIPI { get { return _Career_VIPI; } set { SetProperty(ref _Career_VIPI, value); } }

        /// <summary>
        /// The career counts are strings that start at "0", so their labels show zero before any
        /// data arrives.
        /// </summary>
        private string _Career_TotalHands = "0";
        public string Career_TotalHands { get { return _Career_TotalHands; } set { SetProperty(ref _Career_TotalHands, value); } }

        private string _Career_TotalGames = "0";
        public string Career_TotalGames { get { return _Career_TotalGames; } set { SetProperty(ref _Career_TotalGames, value); } }

        private string _Career_Winner = "0";
        public string Career_Winner { get { return _Career_Winner; } set { SetProperty(ref _Career_Winner, value); } }

        private string _Career_Fish = "0";
        public string Career_Fish { get { return _Career_Fish; } set { SetProperty(ref _Career_Fish, value); } }
        #endregion

        #region Hand History
        /// <summary>
        /// Starts at "0" as the hand number before any hand history is loaded.
        /// </summary>
        private string _HHCurentHandNo = "0";
        public string HHCurentHandNo { get { return _HHCurentHandNo; } set { SetProperty(ref _HHCurentHandNo, value); } }

        private string _HHCurentHandStartDate;
        public string HHCurentHandStartDate { get { return _HHCurentHandStartDate; } set { SetProperty(ref _HHCurentHandStartDate, value); } }

        private string _HHCurentHandBlinds;
        public string HHCurentHandBlinds { get { return _HHCurentHandBlinds; } set { SetProperty(ref _HHCurentHandBlinds, value); } }

        private string _HHTourId;
        public string HHTourId { get { return _HHTourId; } set { SetProperty(ref _HHTourId, value); } }
        #endregion

        public async Task<ProfileDataOnTable> GetProfileDataOnTable(long PlayerId)
        {
            ProfileDataOnTable ObjProfileData = null;
            try
            {
                // The request sends the given player id and the SkinID from
                // App.objMainUserViewModel. The raw response text is deserialized on the next
                // line.
                string strData = await WebServiceCall.GetDataFromAPI("GetProfileDataOnTable", new { PlayerID = PlayerId, SkinID = App.objMainUserViewModel.SkinID });
                // An empty response deserializes to null. A null or malformed response throws and
                // ends in the catch, which also leaves the result null.
                ObjProfileData = JsonConvert.DeserializeObject<ProfileDataOnTable>(strData);
                if (ObjProfileData != null)
                {
                    // Joined with one space, for example "Male 25". A missing gender or age leaves
                    // only the other part beside the space.
                    lblGenderAge = ObjProfileData.Gender + " " + ObjProfileData.Age;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-GetProfileDataOnTable " + ex.Message);
            }
            // Null means no profile could be read, so callers must check for it before using the
            // result.
            return ObjProfileData;
        }
    }
}
