/*
 * Backs the profile and settings screens with bindable state and with web API calls for nickname,
 * feedback, profile image and avatar data. The settings lists are rebuilt from the static
 * SettingsImplementationChanges values each time a Show method runs. Each list row marks the
 * current choice with a pair of opacities: 0/1 for the chosen row and 1/0 for the rest. Every
 * server call sends the current user's SkinID and UserId from App.objMainUserViewModel. Successful
 * uploads, avatar saves and nickname changes are written back to that shared model and announced
 * through MessagingCenter. Most methods catch exceptions and write them to the trace log instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;

namespace BraroDex.ViewModels.Profile
{
    /// <summary>
    /// One instance holds the state for the profile and settings pages. The nested types at the end
    /// are the row and reply shapes that its lists and API calls use.
    /// </summary>
    public class ProfilePageViewModel : ChangePropertyClass
    {
        #region" PROPERTIES "
        /// <summary>
        /// Apart from ImageArray and the command, every property writes its backing field only
        /// through the inherited SetProperty.
        /// </summary>
        private string _lblUserName;
        public string lblUserName { get { return _lblUserName; } set { SetProperty(ref _lblUserName, value); } }
        private string _lblUserId;
        public string lblUserId { get { return _lblUserId; } set { SetProperty(ref _lblUserId, value); } }
        private string _ProfileImageSource;
        public string ProfileImageSource { get { return _ProfileImageSource; } set { SetProperty(ref _ProfileImageSource, value); } }
        private string _AvatarName;
        public string AvatarName { get { return _AvatarName; } set { SetProperty(ref _AvatarName, value); } }
        private string _Obj_NickName;
        public string Obj_NickName { get { return _Obj_NickName; } set { SetProperty(ref _Obj_NickName, value); } }
        private string _ShowCostMessage;
        public string ShowCostMessage { get { return _ShowCostMessage; } set { SetProperty(ref _ShowCostMessage, value); } }
        private string _FeedbackType;
        public string FeedbackType { get { return _FeedbackType; } set { SetProperty(ref _FeedbackType, value); } }
        private string _FeedbackMessage;
        public string FeedbackMessage { get { return _FeedbackMessage; } set { SetProperty(ref _FeedbackMessage, value); } }
        private string _ChatFontSize;
        public string ChatFontSize { get { return _ChatFontSize; } set { SetProperty(ref _ChatFontSize, value); } }
        private string _ChatFontSizeText;
        public string ChatFontSizeText { get { return _ChatFontSizeText; } set { SetProperty(ref _ChatFontSizeText, value); } }
        private bool _DisableEmo;
        public bool DisableEmo { get { return _DisableEmo; } set { SetProperty(ref _DisableEmo, value); } }
        private string _SelectedDealerColor;
        public string SelectedDealerColor { get { return _SelectedDealerColor; } set { SetProperty(ref _SelectedDealerColor, value); } }
        private string _SelectedFontColor;
        public string SelectedFontColor { get { return _SelectedFontColor; } set { SetProperty(ref _SelectedFontColor, value); } }
        private string _SelectedPlayerColor;
        public string SelectedPlayerColor { get { return _SelectedPlayerColor; } set { SetProperty(ref _SelectedPlayerColor, value); } }
        private string _SelectedThemeColor;
        public string SelectedThemeColor { get { return _SelectedThemeColor; } set { SetProperty(ref _SelectedThemeColor, value); } }
        private string _SelectedWinningTextColor;
        public string SelectedWinningTextColor { get { return _SelectedWinningTextColor; } set { SetProperty(ref _SelectedWinningTextColor, value); } }
        private string _SelectedLang;
        public string SelectedLang { get { return _SelectedLang; } set { SetProperty(ref _SelectedLang, value); } }
        private string _LangStatus;
        public string LangStatus { get { return _LangStatus; } set { SetProperty(ref _LangStatus, value); } }
        private bool _IsBlockInvite;
        public bool IsBlockInvite { get { return _IsBlockInvite; } set { SetProperty(ref _IsBlockInvite, value); } }
        private bool _IsDisablePopup;
        public bool IsDisablePopup { get { return _IsDisablePopup; } set { SetProperty(ref _IsDisablePopup, value); } }
        private bool _IsEnableSponsor;
        public bool IsEnableSponsor { get { return _IsEnableSponsor; } set { SetProperty(ref _IsEnableSponsor, value); } }
        private bool _IsPopTable;
        public bool IsPopTable { get { return _IsPopTable; } set { SetProperty(ref _IsPopTable, value); } }
        private bool _IsMuteAll;
        public bool IsMuteAll { get { return _IsMuteAll; } set { SetProperty(ref _IsMuteAll, value); } }
        private bool _IsTurnEnd;
        public bool IsTurnEnd { get { return _IsTurnEnd; } set { SetProperty(ref _IsTurnEnd, value); } }
        private bool _IsCardShuffle;
        public bool IsCardShuffle { get { return _IsCardShuffle; } set { SetProperty(ref _IsCardShuffle, value); } }
        private bool _IsYourTurn;
        public bool IsYourTurn { get { return _IsYourTurn; } set { SetProperty(ref _IsYourTurn, value); } }
        private bool _IsChipMove;
        public bool IsChipMove { get { return _IsChipMove; } set { SetProperty(ref _IsChipMove, value); } }
        private bool _IsCardDeal;
        public bool IsCardDeal { get { return _IsCardDeal; } set { SetProperty(ref _IsCardDeal, value); } }
        private bool _IsPlayerCheck;
        public bool IsPlayerCheck { get { return _IsPlayerCheck; } set { SetProperty(ref _IsPlayerCheck, value); } }
        private bool _IsPlayerBet;
        public bool IsPlayerBet { get { return _IsPlayerBet; } set { SetProperty(ref _IsPlayerBet, value); } }
        private bool _IsPlayerRaise;
        public bool IsPlayerRaise { get { return _IsPlayerRaise; } set { SetProperty(ref _IsPlayerRaise, value); } }
        private bool _IsPlayerFold;
        public bool IsPlayerFold { get { return _IsPlayerFold; } set { SetProperty(ref _IsPlayerFold, value); } }
        private bool _IsPlayerAllIn;
        public bool IsPlayerAllIn { get { return _IsPlayerAllIn; } set { SetProperty(ref _IsPlayerAllIn, value); } }
        private string _lblVolume;
        public string lblVolume { get { return _lblVolume; } set { SetProperty(ref _lblVolume, value); } }
        private ObservableCollection<SettingsMenu> _SettingsMenuList;
        public ObservableCollection<SettingsMenu> SettingsMenuList { get { return _SettingsMenuList; } set { SetProperty(ref _SettingsMenuList, value); } }
        private ObservableCollection<AllSoundType> _SoundList;
        public ObservableCollection<AllSoundType> SoundList { get { return _SoundList; } set { SetProperty(ref _SoundList, value); } }
        /// <summary>
        /// This is a plain auto-property holding raw image bytes for UploadProfileImage. It must be
        /// set before that call, because a null or empty array makes the upload do nothing.
        /// </summary>
        public byte[] ImageArray { get; set; }
        private string _SelectedTable;
        public string SelectedTable { get { return _SelectedTable; } set { SetProperty(ref _SelectedTable, value); } }
        private string _SelectedFaceCard;
        public string SelectedFaceCard { get { return _SelectedFaceCard; } set { SetProperty(ref _SelectedFaceCard, value); } }
        private string _SelectedBackCard;
        public string SelectedBackCard { get { return _SelectedBackCard; } set { SetProperty(ref _SelectedBackCard, value); } }
        private ObservableCollection<AllSoundType> _TableList;
        public ObservableCollection<AllSoundType> TableList { get { return _TableList; } set { SetProperty(ref _TableList, value); } }
        private ObservableCollection<AllSoundType> _CardList;
        public ObservableCollection<AllSoundType> CardList { get { return _CardList; } set { SetProperty(ref _CardList, value); } }
        private ObservableCollection<AllSoundType> _BackCardList;
        public ObservableCollection<AllSoundType> BackCardList { get { return _BackCardList; } set { SetProperty(ref _BackCardList, value); } }
        private string _LoginStatus;
        public string LoginStatus { get { return _LoginStatus; } set { SetProperty(ref _LoginStatus, value); } }
        private string _DefaultCreditForSit;
        public string DefaultCreditForSit { get { return _DefaultCreditForSit; } set { SetProperty(ref _DefaultCreditForSit, value); } }
        private bool _MuckPostBlindS;
        public bool MuckPostBlindS { get { return _MuckPostBlindS; } set { SetProperty(ref _MuckPostBlindS, value); } }
        private bool _MuckBlindS;
        public bool MuckBlindS { get { return _MuckBlindS; } set { SetProperty(ref _MuckBlindS, value); } }
        private bool _IsAllIn;
        public bool IsAllIn { get { return _IsAllIn; } set { SetProperty(ref _IsAllIn, value); } }
        private string _PreFlop1;
        public string PreFlop1 { get { return _PreFlop1; } set { SetProperty(ref _PreFlop1, value); } }
        private string _PreFlop2;
        public string PreFlop2 { get { return _PreFlop2; } set { SetProperty(ref _PreFlop2, value); } }
        private string _PreFlop3;
        public string PreFlop3 { get { return _PreFlop3; } set { SetProperty(ref _PreFlop3, value); } }
        private string _PreFlop4;
        public string PreFlop4 { get { return _PreFlop4; } set { SetProperty(ref _PreFlop4, value); } }
        private string _PostFlopS1;
        public string PostFlopS1 { get { return _PostFlopS1; } set { SetProperty(ref _PostFlopS1, value); } }
        private string _PostFlopS2;
        public string PostFlopS2 { get { return _PostFlopS2; } set { SetProperty(ref _PostFlopS2, value); } }
        private string _PostFlopS3;
        public string PostFlopS3 { get { return _PostFlopS3; } set { SetProperty(ref _PostFlopS3, value); } }
        private string _PostFlopS4;
        public string PostFlopS4 { get { return _PostFlopS4; } set { SetProperty(ref _PostFlopS4, value); } }
        private string _lblBigBlind1;
        public string lblBigBlind1 { get { return _lblBigBlind1; } set { SetProperty(ref _lblBigBlind1, value); } }
        private string _lblBigBlind2;
        public string lblBigBlind2 { get { return _lblBigBlind2; } set { SetProperty(ref _lblBigBlind2, value); } }
        private string _lblBigBlind3;
        public string lblBigBlind3 { get { return _lblBigBlind3; } set { SetProperty(ref _lblBigBlind3, value); } }
        private string _lblBigBlind4;
        public string lblBigBlind4 { get { return _lblBigBlind4; } set { SetProperty(ref _lblBigBlind4, value); } }
        private string _lblPostFlop1;
        public string lblPostFlop1 { get { return _lblPostFlop1; } set { SetProperty(ref _lblPostFlop1, value); } }
        private string _lblPostFlop2;
        public string lblPostFlop2 { get { return _lblPostFlop2; } set { SetProperty(ref _lblPostFlop2, value); } }
        private string _lblPostFlop3;
        public string lblPostFlop3 { get { return _lblPostFlop3; } set { SetProperty(ref _lblPostFlop3, value); } }
        private string _lblPostFlop4;
        public string lblPostFlop4 { get { return _lblPostFlop4; } set { SetProperty(ref _lblPostFlop4, value); } }
        private double _MinVolume;
        public double MinVolume { get { return _MinVolume; } set { SetProperty(ref _MinVolume, value); } }
        private double _MaxV;
        public double MaxV { get { return _MaxV; } set { SetProperty(ref _MaxV, value); } }

        private ObservableCollection<ChooseColor> _DealerColorList;
        /// <summary>
        /// This property and the next two expose the colour lists under underscore-prefixed names
        /// that differ from their fields. The Show*ColorList methods assign through these
        /// properties, so their setters run on every rebuild.
        /// </summary>
        public ObservableCollection<ChooseColor> _ChooseDealerColor { get { return _DealerColorList; } set { SetProperty(ref _DealerColorList, value); } }
        private ObservableCollection<ChooseColor> _WinningTextColorList;
        public ObservableCollection<ChooseColor> _ChooseWinningTextColor { get { return _WinningTextColorList; } set { SetProperty(ref _WinningTextColorList, value); } }
        private ObservableCollection<ChooseColor> _PlayerColorList;
        public ObservableCollection<ChooseColor> _ChoosePlayerColor { get { return _PlayerColorList; } set { SetProperty(ref _PlayerColorList, value); } }

        /// <summary>
        /// This optional callback runs only after the server accepts a new nickname. Because it is
        /// called with ?.Invoke, it may stay unset.
        /// </summary>
        public Action SaveNickName;
        public ICommand UpdateNickName { get; private set; }
        #endregion

        public ProfilePageViewModel()
        {
            // The command's async lambda awaits OnUpdateNickName, which catches its own
            // exceptions. Failures therefore end up in the trace log instead of surfacing through
            // the command.
            UpdateNickName = new Command(async () => await OnUpdateNickName());
        }

        #region" SETTINGS "
        /// <summary>
        /// Builds the nine settings menu rows in a fixed order. Each key fills three fields: the
        /// raw key, a translation looked up as "lblSetting" plus the key, and an image name
        /// "Setting" plus the key. For example, "Sound" yields "lblSettingSound" and
        /// "SettingSound". Nothing here awaits real work, so the method finishes synchronously and
        /// returns a completed task.
        /// </summary>
        public async Task ShowSettingList()
        {
            try
            {
                var ObjList = new ObservableCollection<SettingsMenu>();
                foreach (string StrMenu in new[] { "General", "Sound", "Theme", "Game", "Chat", "Language", "Password", "BINDEMAIL", "SwitchAccount" })
                {
                    ObjList.Add(new SettingsMenu
                    {
                        SMenuName = StrMenu,
                        SettingMenuName = App.translateExtension.TranslateTextValue("lblSetting" + StrMenu),
                        ImageUrl = "Setting" + StrMenu
                    });
                }
                // Assigning a new collection, rather than filling the existing one, replaces the
                // whole list in a single property change. If an exception occurs, the previous
                // list stays in place.
                SettingsMenuList = ObjList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowSettingList " + ex.Message);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Builds the ten sound toggles. Each toggle reads its on/off flag from
        /// SettingsImplementationChanges at call time, not from this view model's own
        /// IsTurnEnd-style properties.
        /// </summary>
        public async Task ShowSoundList()
        {
            try
            {
                var ObjList = new ObservableCollection<AllSoundType>
                {
                    NewSound("ENDTURN", "lblSoundEndTurn", SettingsImplementationChanges.IsTurnEnd),
                    NewSound("CARDSHUFF", "lblSoundCardShuffle", SettingsImplementationChanges.IsCardShuffle),
                    NewSound("YOURTURN", "lblSoundYourTurn", SettingsImplementationChanges.IsYourTurn),
                    NewSound("POT", "lblSoundChipMove", SettingsImplementationChanges.IsChipMove),
                    NewSound("DEALCARD", "lblSoundCardDeal", SettingsImplementationChanges.IsCardDeal),
                    NewSound("CHECK", "lblSoundCheck", SettingsImplementationChanges.IsPlayerCheck),
                    NewSound("BET", "lblSoundBet", SettingsImplementationChanges.IsPlayerBet),
                    NewSound("RAISE", "lblSoundRaise", SettingsImplementationChanges.IsPlayerRaise),
                    NewSound("FOLD", "lblSoundFold", SettingsImplementationChanges.IsPlayerFold),
                    NewSound("ALLIN", "lblSoundAllIn", SettingsImplementationChanges.IsPlayerAllIn)
                };
                SoundList = ObjList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowSoundList " + ex.Message);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// The opacities form a two-image toggle: on gives 0 to the first image and 1 to the
        /// second, and off is the reverse, so exactly one image of the pair is visible. SoundID
        /// carries a key such as "POT", and SoundName carries the translated label.
        /// </summary>
        private AllSoundType NewSound(string StrSoundID, string StrLangKey, bool IsOn)
        {
            return new AllSoundType
            {
                SoundID = StrSoundID,
                SoundName = App.translateExtension.TranslateTextValue(StrLangKey),
                ImageOpacity1 = IsOn ? 0 : 1,
                ImageOpacity2 = IsOn ? 1 : 0
            };
        }

        public async Task ShowTableList()
        {
            try
            {
                // SelectedTable keeps the stored value as it is, even when empty, while the
                // highlight below falls back to GameTable1. The two can therefore differ when
                // nothing has been saved.
                SelectedTable = SettingsImplementationChanges.TABLENAME;
                string StrSelected = string.IsNullOrEmpty(SettingsImplementationChanges.TABLENAME) ? "GameTable1" : SettingsImplementationChanges.TABLENAME;
                var ObjList = new ObservableCollection<AllSoundType>();
                // Builds four rows, GameTable1 to GameTable4. Each name doubles as the image name,
                // and the ID is the 1-based number. A stored "GameTable3" gives the third row
                // opacities 0/1 and the others 1/0. The match is case-sensitive, so a stored name
                // outside these four highlights no row.
                for (int i = 1; i <= 4; i++)
                {
                    string StrName = "GameTable" + i;
                    ObjList.Add(new AllSoundType { SoundID = i.ToString(), TableName = StrName, TableImage = StrName, TableDisplayName = App.translateExtension.TranslateTextValue("lbltable") + " " + i, ImageOpacity1 = StrName == StrSelected ? 0 : 1, ImageOpacity2 = StrName == StrSelected ? 1 : 0 });
                }
                TableList = ObjList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowTableList " + ex.Message);
            }
            await Task.CompletedTask;
        }

        public async Task ShowFaceCardList()
        {
            try
            {
                // Follows the same pattern as the tables, with four decks, facecards1 to
                // facecards4, and facecards1 highlighted when CARDDECK is empty.
                SelectedFaceCard = SettingsImplementationChanges.CARDDECK;
                string StrSelected = string.IsNullOrEmpty(SettingsImplementationChanges.CARDDECK) ? "facecards1" : SettingsImplementationChanges.CARDDECK;
                var ObjList = new ObservableCollection<AllSoundType>();
                for (int i = 1; i <= 4; i++)
                {
                    string StrName = "facecards" + i;
                    ObjList.Add(new AllSoundType { SoundID = i.ToString(), CardName = StrName, ImageOpacity1 = StrName == StrSelected ? 0 : 1, ImageOpacity2 = StrName == StrSelected ? 1 : 0 });
                }
                CardList = ObjList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowFaceCardList " + ex.Message);
            }
            await Task.CompletedTask;
        }

        public async Task ShowBackCardList()
        {
            try
            {
                // Only three back designs exist, and the fallback for an empty setting is
                // backcard3. With nothing saved, the last row rather than the first shows as
                // chosen.
                SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME;
                string StrSelected = string.IsNullOrEmpty(SettingsImplementationChanges.BACKCARDNAME) ? "backcard3" : SettingsImplementationChanges.BACKCARDNAME;
                var ObjList = new ObservableCollection<AllSoundType>();
                for (int i = 1; i <= 3; i++)
                {
                    string StrName = "backcard" + i;
                    ObjList.Add(new AllSoundType { SoundID = i.ToString(), BackCardName = StrName, ImageOpacity1 = StrName == StrSelected ? 0 : 1, ImageOpacity2 = StrName == StrSelected ? 1 : 0 });
                }
                BackCardList = ObjList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowBackCardList " + ex.Message);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Each colour picker has its own fixed palette order. This one differs from the player and
        /// winning-text palettes only in the order of its first three entries. There is no try
        /// block here because ColorList catches its own errors.
        /// </summary>
        public async Task ShowDealerColorList()
        {
            _ChooseDealerColor = ColorList(new[] { "#00ffff", "#FFFFFF", "#FFD700", "#FF6347", "#7CFC00", "#FF69B4", "#1E90FF", "#FFA500" }, SettingsImplementationChanges.DColor);
            await Task.CompletedTask;
        }

        public async Task ShowPlayerColorList()
        {
            // The player and winning-text palettes hold the same eight values in the same order.
            // Only the saved setting they are compared against differs: PColor here and WColor
            // below.
            _ChoosePlayerColor = ColorList(new[] { "#FFFFFF", "#FFD700", "#00ffff", "#FF6347", "#7CFC00", "#FF69B4", "#1E90FF", "#FFA500" }, SettingsImplementationChanges.PColor);
            await Task.CompletedTask;
        }

        public async Task ShowWinningTextColorList()
        {
            _ChooseWinningTextColor = ColorList(new[] { "#FFFFFF", "#FFD700", "#00ffff", "#FF6347", "#7CFC00", "#FF69B4", "#1E90FF", "#FFA500" }, SettingsImplementationChanges.WColor);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Builds one row per palette entry with a 1-based SoundID. A row is marked chosen when it
        /// equals StrSelected ignoring case, so a saved "#ffd700" still matches "#FFD700". A null
        /// or unmatched StrSelected leaves every row at 1/0. If an exception occurs, the rows added
        /// so far are returned, so the result is never null.
        /// </summary>
        private ObservableCollection<ChooseColor> ColorList(string[] ArrColors, string StrSelected)
        {
            var ObjList = new ObservableCollection<ChooseColor>();
            try
            {
                for (int i = 0; i < ArrColors.Length; i++)
                {
                    bool IsSelected = string.Equals(ArrColors[i], StrSelected, StringComparison.OrdinalIgnoreCase);
                    ObjList.Add(new ChooseColor { SoundID = (i + 1).ToString(), BackColor = ArrColors[i], ImageOpacity1 = IsSelected ? 0 : 1, ImageOpacity2 = IsSelected ? 1 : 0 });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ColorList " + ex.Message);
            }
            return ObjList;
        }
        #endregion

        #region" NICKNAME "
        /// <summary>
        /// Asks the server for the nickname-change cost message for the current user. If an
        /// exception occurs, it returns a new empty ShowCountCostMessage, so callers on that path
        /// get an object whose CostMessage is null rather than null itself.
        /// </summary>
        public async Task<ShowCountCostMessage> ShowChangeCount()
        {
            try
            {
                string StrResult = await WebServiceCall.GetDataFromAPI("GetNickNameChangeCount", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                return JsonConvert.DeserializeObject<ShowCountCostMessage>(StrResult);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowChangeCount " + ex.Message);
            }
            return new ShowCountCostMessage();
        }

        /// <summary>
        /// Validates the nickname, then submits it. The checks run in order. A blank or whitespace
        /// name gets the enter-nickname toast. Otherwise, a name shorter than six characters after
        /// trimming gets the length toast, so "  abc  " (three characters) is refused while
        /// "abcdef" passes. The trimmed name is what gets sent and stored.
        /// </summary>
        private async Task OnUpdateNickName()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Obj_NickName))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterNickName"));
                    return;
                }
                if (Obj_NickName.Trim().Length < 6)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgNickNameVal1"));
                    return;
                }
                var res = await WebServiceCall.GetDataFromAPI("UpdateNickName", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, NickName = Obj_NickName.Trim() });
                // The reply is parsed without a target type and turned back into text. Both a JSON
                // number 1 and a JSON string "1" therefore compare equal to "1". A null result
                // falls through to the last branch.
                string StrResult = JsonConvert.DeserializeObject(res)?.ToString();
                if (StrResult == "1")
                {
                    // The shared user model is updated before the UpdatePlayerNickName message
                    // goes out, so subscribers that read App.objMainUserViewModel see the new
                    // name. SaveNickName runs last.
                    App.objMainUserViewModel.NickName = Obj_NickName.Trim();
                    MessagingCenter.Send((App)Application.Current, "UpdatePlayerNickName", App.objMainUserViewModel.NickName);
                    SaveNickName?.Invoke();
                }
                else if (StrResult == "3")
                {
                    // Result "3" has its own message key. Every other value, including unexpected
                    // ones, is reported as the name already existing.
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgDimanNotAvlForNickname"));
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgNickNameExist"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-OnUpdateNickName " + ex.Message);
            }
        }
        #endregion

        #region" FEEDBACK "
        /// <summary>
        /// Fetches the feedback list for the current user. Unlike ShowChangeCount, a failure here
        /// returns null, so callers must check for it.
        /// </summary>
        public async Task<FeedBackData> BindFeedBackList()
        {
            try
            {
                string StrResult = await WebServiceCall.GetDataFromAPI("GetFeedbackList", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                return JsonConvert.DeserializeObject<FeedBackData>(StrResult);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-BindFeedBackList " + ex.Message);
            }
            return null;
        }
        #endregion

        #region" PROFILE IMAGE "
        /// <summary>
        /// Loads the stored profile image reference, which the server sends back as a JSON string.
        /// A blank or whitespace value leaves both the view model and the shared user model
        /// unchanged. Unlike an upload or avatar save, this sends no ChangePlayerAvatar message.
        /// </summary>
        public async Task GetProfileImage()
        {
            try
            {
                string StrResult = await WebServiceCall.GetDataFromAPI("GetProfileImage", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                string StrImage = JsonConvert.DeserializeObject<string>(StrResult);
                if (!string.IsNullOrWhiteSpace(StrImage))
                {
                    ProfileImageSource = StrImage;
                    App.objMainUserViewModel.ProfileImageSource = StrImage;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-GetProfileImage " + ex.Message);
            }
        }

        /// <summary>
        /// Sends ImageArray base64-encoded, so three bytes become four characters. A non-blank
        /// reply string becomes the new image source, both here and in the shared model, and is
        /// broadcast as ChangePlayerAvatar.
        /// </summary>
        public async Task UploadProfileImage()
        {
            try
            {
                if (ImageArray == null || ImageArray.Length == 0)
                    return;
                string StrResult = await WebServiceCall.GetDataFromAPI("UploadProfileImage", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, ImageData = Convert.ToBase64String(ImageArray) });
                string StrImage = JsonConvert.DeserializeObject<string>(StrResult);
                if (!string.IsNullOrWhiteSpace(StrImage))
                {
                    ProfileImageSource = StrImage;
                    App.objMainUserViewModel.ProfileImageSource = StrImage;
                    MessagingCenter.Send((App)Application.Current, "ChangePlayerAvatar", StrImage);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-UploadProfileImage " + ex.Message);
            }
        }

        /// <summary>
        /// Saves a built-in avatar by name. Only a reply equal to "1" counts as success, parsed the
        /// same way as in OnUpdateNickName. On success, the avatar name itself becomes the image
        /// source in both models and is broadcast. Receivers of ChangePlayerAvatar may therefore
        /// get either a server image string or an avatar name.
        /// </summary>
        public async Task SavePlayerAvatar()
        {
            try
            {
                string StrResult = await WebServiceCall.GetDataFromAPI("SavePlayerAvatar", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, AvatarName = AvatarName });
                if (JsonConvert.DeserializeObject(StrResult)?.ToString() == "1")
                {
                    ProfileImageSource = AvatarName;
                    App.objMainUserViewModel.ProfileImageSource = AvatarName;
                    MessagingCenter.Send((App)Application.Current, "ChangePlayerAvatar", AvatarName);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SavePlayerAvatar " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// This is the reply shape for ShowChangeCount, holding the single field read from the
        /// JSON.
        /// </summary>
        public class ShowCountCostMessage
        {
            public string CostMessage { get; set; }
        }

        /// <summary>
        /// Represents one settings menu row: the raw key, its translated caption and its image
        /// name, all set by ShowSettingList.
        /// </summary>
        public class SettingsMenu
        {
            public string SMenuName { get; set; }
            public string SettingMenuName { get; set; }
            public string ImageUrl { get; set; }
        }

        /// <summary>
        /// This is the shared row type for the sound, table, face-card and back-card lists. Each
        /// list fills only the fields it needs. SoundID holds a sound key in the sound list but a
        /// 1-based position in the others. Only the two opacities go through SetProperty; the other
        /// fields are plain properties.
        /// </summary>
        public class AllSoundType : ChangePropertyClass
        {
            public string SoundID { get; set; }
            public string SoundName { get; set; }
            public string TableName { get; set; }
            public string TableImage { get; set; }
            public string TableDisplayName { get; set; }
            public string CardName { get; set; }
            public string BackCardName { get; set; }
            private double _ImageOpacity1;
            public double ImageOpacity1 { get { return _ImageOpacity1; } set { SetProperty(ref _ImageOpacity1, value); } }
            private double _ImageOpacity2;
            public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }

        /// <summary>
        /// Represents one colour palette row: its 1-based position, the colour string as given in
        /// the palette, and the same opacity pair as AllSoundType.
        /// </summary>
        public class ChooseColor : ChangePropertyClass
        {
            public string SoundID { get; set; }
            public string BackColor { get; set; }
            private double _ImageOpacity1;
            public double ImageOpacity1 { get { return _ImageOpacity1; } set { SetProperty(ref _ImageOpacity1, value); } }
            private double _ImageOpacity2;
            public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }
    }
}
