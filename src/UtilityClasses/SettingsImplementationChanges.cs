/*
 * Persists the app's user preferences as typed static properties over a Plugin.Settings ISettings
 * store, one key per property. Every property except AppSettings reads and writes through
 * AppSettings. AppSettings lazily binds to CrossSettings.Current unless another store has been
 * assigned through its setter, so an assignment redirects all later reads and writes. Each
 * property uses its own name, via nameof, as its storage key, and GetValueOrDefault returns that
 * property's fallback while the key is absent. ObjPlayerNote is filled once, at type
 * initialization, by parsing the JSON text held under PlayerNoteData.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// Static, with only the two fields below as state, so every caller in the app shares one store
    /// and one player-note dictionary.
    /// </summary>
    public static class SettingsImplementationChanges
    {
        /// <summary>
        /// Null until AppSettings is first read or assigned. With PublicationOnly, several threads
        /// forcing Value at once may each run the factory, but all of them get the first published
        /// result. A factory exception is not cached, so the next read tries again.
        /// </summary>
        private static Lazy<ISettings> _appSettings;

        /// <summary>
        /// The setter replaces the store in use, even after CrossSettings.Current has been read,
        /// and values already written to the previous store are not copied over. Assigning null
        /// leaves a Lazy whose Value is null, so every settings property would then throw
        /// NullReferenceException on access.
        /// </summary>
        public static ISettings AppSettings {
            get
            {
                // A Lazy is created here only on the first read. Once the setter has run, this
                // branch is skipped and the assigned store is returned.
                if (_appSettings == null)
                {
                    _appSettings = new Lazy<ISettings>(() => CrossSettings.Current, System.Threading.LazyThreadSafetyMode.PublicationOnly);
                }
                return _appSettings.Value;
            }
            // The closure captures value, so Value hands back exactly the instance that was
            // assigned.
            set { _appSettings = new Lazy<ISettings>(() => value, System.Threading.LazyThreadSafetyMode.PublicationOnly); }
        }

        /// <summary>
        /// The only string setting with a non-empty fallback: until something is stored, reads
        /// return "ENABLESPONSOR".
        /// </summary>
        public static string FirewallType
        {
            // The key is the literal text "FirewallType". Renaming any property in this class
            // changes its key, so values saved under the old name are no longer found and the
            // fallback is returned instead.
            get => AppSettings.GetValueOrDefault(nameof(FirewallType), "ENABLESPONSOR");
            // AddOrUpdateValue overwrites any existing entry under the same key.
            set => AppSettings.AddOrUpdateValue(nameof(FirewallType), value);
        }

        public static string APPLOGINSTATUS
        {
            get => AppSettings.GetValueOrDefault(nameof(APPLOGINSTATUS), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(APPLOGINSTATUS), value);
        }

        public static string DefaultCreditSit
        {
            get => AppSettings.GetValueOrDefault(nameof(DefaultCreditSit), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(DefaultCreditSit), value);
        }

        /// <summary>
        /// Boolean settings default to false, except six that default to true while no value is
        /// stored: IsVibrationOnturn, AUTOMUCK, IsEnableSponsor, IsAutopPostBlind,
        /// IsShowGameTableGestures and IsShowTourneyLobbyGestures.
        /// </summary>
        public static bool MuckPostBlindS
        {
            get => AppSettings.GetValueOrDefault(nameof(MuckPostBlindS), false);
            set => AppSettings.AddOrUpdateValue(nameof(MuckPostBlindS), value);
        }

        public static bool IsAutoReloadCredit
        {
            get => AppSettings.GetValueOrDefault(nameof(IsAutoReloadCredit), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsAutoReloadCredit), value);
        }

        public static bool IsFoldToAnyBet
        {
            get => AppSettings.GetValueOrDefault(nameof(IsFoldToAnyBet), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsFoldToAnyBet), value);
        }

        public static bool IsStraddle
        {
            get => AppSettings.GetValueOrDefault(nameof(IsStraddle), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsStraddle), value);
        }

        public static bool IsVibrationOnturn
        {
            // Defaults to true, so until a value is stored, reads return true rather than false.
            get => AppSettings.GetValueOrDefault(nameof(IsVibrationOnturn), true);
            set => AppSettings.AddOrUpdateValue(nameof(IsVibrationOnturn), value);
        }

        public static bool AUTOMUCK
        {
            get => AppSettings.GetValueOrDefault(nameof(AUTOMUCK), true);
            set => AppSettings.AddOrUpdateValue(nameof(AUTOMUCK), value);
        }

        /// <summary>
        /// The numbered PreFlopBtn, PostFlopBtn, PreRange, PostRange, ActionBtnBetValueInPot and
        /// RaiseBtnBetValue members are independent string keys. Nothing here ties the members of a
        /// group together or checks their content, and each reads as an empty string until set.
        /// </summary>
        public static string PreFlopBtn1
        {
            get => AppSettings.GetValueOrDefault(nameof(PreFlopBtn1), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreFlopBtn1), value);
        }

        public static string PreFlopBtn2
        {
            get => AppSettings.GetValueOrDefault(nameof(PreFlopBtn2), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreFlopBtn2), value);
        }

        public static string PreFlopBtn3
        {
            get => AppSettings.GetValueOrDefault(nameof(PreFlopBtn3), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreFlopBtn3), value);
        }

        public static string PreFlopBtn4
        {
            get => AppSettings.GetValueOrDefault(nameof(PreFlopBtn4), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreFlopBtn4), value);
        }

        public static string PostFlopBtn1
        {
            get => AppSettings.GetValueOrDefault(nameof(PostFlopBtn1), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostFlopBtn1), value);
        }

        public static string PostFlopBtn2
        {
            get => AppSettings.GetValueOrDefault(nameof(PostFlopBtn2), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostFlopBtn2), value);
        }

        public static string PostFlopBtn3
        {
            get => AppSettings.GetValueOrDefault(nameof(PostFlopBtn3), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostFlopBtn3), value);
        }

        public static string PostFlopBtn4
        {
            get => AppSettings.GetValueOrDefault(nameof(PostFlopBtn4), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostFlopBtn4), value);
        }

        public static string PreRange1
        {
            get => AppSettings.GetValueOrDefault(nameof(PreRange1), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreRange1), value);
        }

        public static string PreRange2
        {
            get => AppSettings.GetValueOrDefault(nameof(PreRange2), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreRange2), value);
        }

        public static string PreRange3
        {
            get => AppSettings.GetValueOrDefault(nameof(PreRange3), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreRange3), value);
        }

        public static string PreRange4
        {
            get => AppSettings.GetValueOrDefault(nameof(PreRange4), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PreRange4), value);
        }

        public static string PostRange1
        {
            get => AppSettings.GetValueOrDefault(nameof(PostRange1), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostRange1), value);
        }

        public static string PostRange2
        {
            get => AppSettings.GetValueOrDefault(nameof(PostRange2), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostRange2), value);
        }

        public static string PostRange3
        {
            get => AppSettings.GetValueOrDefault(nameof(PostRange3), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostRange3), value);
        }

        public static string PostRange4
        {
            get => AppSettings.GetValueOrDefault(nameof(PostRange4), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostRange4), value);
        }

        public static string App_Id
        {
            get => AppSettings.GetValueOrDefault(nameof(App_Id), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(App_Id), value);
        }

        /// <summary>
        /// Typed dynamic. The getter still uses the string overload, because its fallback "" is a
        /// string, and returns a string. The setter passes a dynamic argument, so the
        /// AddOrUpdateValue overload is chosen at run time from the actual type of value. Assigning
        /// a bool, for example, stores it through the bool overload, and a type with no matching
        /// overload throws RuntimeBinderException.
        /// </summary>
        public static dynamic SOUNDNAMELIST
        {
            get => AppSettings.GetValueOrDefault(nameof(SOUNDNAMELIST), "");
            set => AppSettings.AddOrUpdateValue(nameof(SOUNDNAMELIST), value);
        }

        /// <summary>
        /// Held as text, not a number; an unset value reads as an empty string, which does not
        /// parse as a number.
        /// </summary>
        public static string MaxVolume
        {
            get => AppSettings.GetValueOrDefault(nameof(MaxVolume), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(MaxVolume), value);
        }

        public static string TABLENAME
        {
            get => AppSettings.GetValueOrDefault(nameof(TABLENAME), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(TABLENAME), value);
        }

        public static string CARDDECK
        {
            get => AppSettings.GetValueOrDefault(nameof(CARDDECK), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(CARDDECK), value);
        }

        public static string BACKCARDNAME
        {
            get => AppSettings.GetValueOrDefault(nameof(BACKCARDNAME), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(BACKCARDNAME), value);
        }

        public static string Lang
        {
            get => AppSettings.GetValueOrDefault(nameof(Lang), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Lang), value);
        }

        public static bool IsDisablePopup
        {
            get => AppSettings.GetValueOrDefault(nameof(IsDisablePopup), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsDisablePopup), value);
        }

        public static bool IsEnableSponsor
        {
            // Defaults to true. It is a separate key from FirewallType, even though that setting's
            // default text is "ENABLESPONSOR", and nothing here keeps the two in step.
            get => AppSettings.GetValueOrDefault(nameof(IsEnableSponsor), true);
            set => AppSettings.AddOrUpdateValue(nameof(IsEnableSponsor), value);
        }

        public static bool IsPopTable
        {
            get => AppSettings.GetValueOrDefault(nameof(IsPopTable), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsPopTable), value);
        }

        public static bool IsBlockInvite
        {
            get => AppSettings.GetValueOrDefault(nameof(IsBlockInvite), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsBlockInvite), value);
        }

        public static bool IsAllIn
        {
            get => AppSettings.GetValueOrDefault(nameof(IsAllIn), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsAllIn), value);
        }

        public static string DColor
        {
            get => AppSettings.GetValueOrDefault(nameof(DColor), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(DColor), value);
        }

        public static string PColor
        {
            get => AppSettings.GetValueOrDefault(nameof(PColor), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PColor), value);
        }

        public static string WColor
        {
            get => AppSettings.GetValueOrDefault(nameof(WColor), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(WColor), value);
        }

        public static string FColor
        {
            get => AppSettings.GetValueOrDefault(nameof(FColor), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(FColor), value);
        }

        public static string FontSize
        {
            get => AppSettings.GetValueOrDefault(nameof(FontSize), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(FontSize), value);
        }

        public static bool DisableEmoticons
        {
            get => AppSettings.GetValueOrDefault(nameof(DisableEmoticons), false);
            set => AppSettings.AddOrUpdateValue(nameof(DisableEmoticons), value);
        }

        /// <summary>
        /// ChatFontSizeText and ChatFontSize further down are separate keys; writing one leaves the
        /// other unchanged.
        /// </summary>
        public static string ChatFontSizeText
        {
            get => AppSettings.GetValueOrDefault(nameof(ChatFontSizeText), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ChatFontSizeText), value);
        }

        public static bool IsTurnEnd
        {
            get => AppSettings.GetValueOrDefault(nameof(IsTurnEnd), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsTurnEnd), value);
        }

        public static bool DeclareSound
        {
            get => AppSettings.GetValueOrDefault(nameof(DeclareSound), false);
            set => AppSettings.AddOrUpdateValue(nameof(DeclareSound), value);
        }

        public static bool IsCardShuffle
        {
            get => AppSettings.GetValueOrDefault(nameof(IsCardShuffle), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsCardShuffle), value);
        }

        public static bool IsYourTurn
        {
            get => AppSettings.GetValueOrDefault(nameof(IsYourTurn), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsYourTurn), value);
        }

        public static bool IsWatcherSound
        {
            get => AppSettings.GetValueOrDefault(nameof(IsWatcherSound), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsWatcherSound), value);
        }

        public static bool IsChipMove
        {
            get => AppSettings.GetValueOrDefault(nameof(IsChipMove), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsChipMove), value);
        }

        public static bool IsCardDeal
        {
            get => AppSettings.GetValueOrDefault(nameof(IsCardDeal), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsCardDeal), value);
        }

        public static bool IsPlayerCheck
        {
            get => AppSettings.GetValueOrDefault(nameof(IsPlayerCheck), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsPlayerCheck), value);
        }

        public static bool IsPlayerBet
        {
            get => AppSettings.GetValueOrDefault(nameof(IsPlayerBet), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsPlayerBet), value);
        }

        public static bool IsPlayerRaise
        {
            get => AppSettings.GetValueOrDefault(nameof(IsPlayerRaise), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsPlayerRaise), value);
        }

        public static bool IsPlayerFold
        {
            get => AppSettings.GetValueOrDefault(nameof(IsPlayerFold), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsPlayerFold), value);
        }

        public static bool IsPlayerAllIn
        {
            get => AppSettings.GetValueOrDefault(nameof(IsPlayerAllIn), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsPlayerAllIn), value);
        }

        /// <summary>
        /// IsMuteAll, IsMuteGameSound and IsMuteEmojiSound are stored independently; this class
        /// does not make one imply another.
        /// </summary>
        public static bool IsMuteAll
        {
            get => AppSettings.GetValueOrDefault(nameof(IsMuteAll), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsMuteAll), value);
        }

        public static bool IsMuteGameSound
        {
            get => AppSettings.GetValueOrDefault(nameof(IsMuteGameSound), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsMuteGameSound), value);
        }

        public static bool IsMuteEmojiSound
        {
            get => AppSettings.GetValueOrDefault(nameof(IsMuteEmojiSound), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsMuteEmojiSound), value);
        }

        public static bool EXACTBETTING
        {
            get => AppSettings.GetValueOrDefault(nameof(EXACTBETTING), false);
            set => AppSettings.AddOrUpdateValue(nameof(EXACTBETTING), value);
        }

        public static bool MUSIC
        {
            get => AppSettings.GetValueOrDefault(nameof(MUSIC), false);
            set => AppSettings.AddOrUpdateValue(nameof(MUSIC), value);
        }

        public static bool VOICEMSG
        {
            get => AppSettings.GetValueOrDefault(nameof(VOICEMSG), false);
            set => AppSettings.AddOrUpdateValue(nameof(VOICEMSG), value);
        }

        public static bool TEXTMSG
        {
            get => AppSettings.GetValueOrDefault(nameof(TEXTMSG), false);
            set => AppSettings.AddOrUpdateValue(nameof(TEXTMSG), value);
        }

        public static bool IsRememberMe
        {
            get => AppSettings.GetValueOrDefault(nameof(IsRememberMe), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsRememberMe), value);
        }

        public static bool IsAutopPostBlind
        {
            // Defaults to true, so reads return true until false is stored explicitly.
            get => AppSettings.GetValueOrDefault(nameof(IsAutopPostBlind), true);
            set => AppSettings.AddOrUpdateValue(nameof(IsAutopPostBlind), value);
        }

        /// <summary>
        /// Runs once, during type initialization, before any static member is used. At that point
        /// _appSettings is still null, so the PlayerNoteData read goes through
        /// CrossSettings.Current, even when initialization was triggered by assigning AppSettings.
        /// The ?? turns a null deserialization result into an empty dictionary. Malformed JSON
        /// instead throws from JsonConvert inside the type initializer, which surfaces as
        /// TypeInitializationException.
        /// </summary>
        public static Dictionary<long, BraroDex.Models.PlayerNoteDetails> ObjPlayerNote = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<long, Models.PlayerNoteDetails>>(PlayerNoteData) ?? new Dictionary<long, Models.PlayerNoteDetails>();
        /// <summary>
        /// Holds the JSON text that ObjPlayerNote is parsed from: an object whose property names
        /// parse as long keys and whose values map to PlayerNoteDetails. Setting this property does
        /// not refresh ObjPlayerNote. Nothing here writes ObjPlayerNote back, so edits to the
        /// dictionary persist only when it is serialized into this property.
        /// </summary>
        public static string PlayerNoteData
        {
            get => AppSettings.GetValueOrDefault(nameof(PlayerNoteData), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PlayerNoteData), value);
        }

        public static string ChatFontSize
        {
            get => AppSettings.GetValueOrDefault(nameof(ChatFontSize), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ChatFontSize), value);
        }

        
        public static bool IsRunItTwice
        {
            get => AppSettings.GetValueOrDefault(nameof(IsRunItTwice), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsRunItTwice), value);
        }

        /// <summary>
        /// Kept as a string, unlike the boolean flags around it; an unset value reads as empty.
        /// </summary>
        public static string ShowLangPopup
        {
            get => AppSettings.GetValueOrDefault(nameof(ShowLangPopup), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ShowLangPopup), value);
        }

        public static bool IsHideHandStrength
        {
            get => AppSettings.GetValueOrDefault(nameof(IsHideHandStrength), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsHideHandStrength), value);
        }

        public static bool IsShowGameTableGestures
        {
            get => AppSettings.GetValueOrDefault(nameof(IsShowGameTableGestures), true);
            set => AppSettings.AddOrUpdateValue(nameof(IsShowGameTableGestures), value);
        }

        /// <summary>
        /// Unlike the table and tourney gesture flags on either side of it, this one defaults to
        /// false.
        /// </summary>
        public static bool IsShowGameLobbyGestures
        {
            get => AppSettings.GetValueOrDefault(nameof(IsShowGameLobbyGestures), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsShowGameLobbyGestures), value);
        }

        public static bool IsShowTourneyLobbyGestures
        {
            get => AppSettings.GetValueOrDefault(nameof(IsShowTourneyLobbyGestures), true);
            set => AppSettings.AddOrUpdateValue(nameof(IsShowTourneyLobbyGestures), value);
        }

        /// <summary>
        /// The only int setting. Reads return 0 until a value is stored, so a stored 0 and a
        /// missing key cannot be told apart.
        /// </summary>
        public static int GiftVersionCode
        {
            get => AppSettings.GetValueOrDefault(nameof(GiftVersionCode), 0);
            set => AppSettings.AddOrUpdateValue(nameof(GiftVersionCode), value);
        }
        /// <summary>
        /// There are three ActionBtnBetValueInPot keys and three RaiseBtnBetValue keys, against
        /// four in each PreFlopBtn and PostFlopBtn group.
        /// </summary>
        public static string ActionBtnBetValueInPot1
        {
            get => AppSettings.GetValueOrDefault(nameof(ActionBtnBetValueInPot1), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ActionBtnBetValueInPot1), value);
        }
        public static string ActionBtnBetValueInPot2
        {
            get => AppSettings.GetValueOrDefault(nameof(ActionBtnBetValueInPot2), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ActionBtnBetValueInPot2), value);
        }
        public static string ActionBtnBetValueInPot3
        {
            get => AppSettings.GetValueOrDefault(nameof(ActionBtnBetValueInPot3), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ActionBtnBetValueInPot3), value);
        }

        public static string RaiseBtnBetValue1
        {
            get => AppSettings.GetValueOrDefault(nameof(RaiseBtnBetValue1), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(RaiseBtnBetValue1), value);
        }
        public static string RaiseBtnBetValue2
        {
            get => AppSettings.GetValueOrDefault(nameof(RaiseBtnBetValue2), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(RaiseBtnBetValue2), value);
        }
        /// <summary>
        /// As with the other string settings, reads return an empty string both when the key is
        /// unset and when an empty string was stored.
        /// </summary>
        public static string RaiseBtnBetValue3
        {
            get => AppSettings.GetValueOrDefault(nameof(RaiseBtnBetValue3), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(RaiseBtnBetValue3), value);
        }
    }
}
