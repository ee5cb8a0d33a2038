/*
 * Static store of the app's shared media and table layout. Image sources, name-to-file
 * dictionaries and a cache of sound players are created with the type. AnimationInitiliase
 * preloads the sounds, and the Play methods reuse them, muting through
 * SettingsImplementationChanges.IsMuteAll and scaling by GetVolume. Emoji players sit in twelve
 * fields filled by LoadEmojiSounds, while game sounds sit in a locked dictionary filled on demand.
 * The coordinate methods place ten positions on one oval at different scales for the control, chip
 * and dealer layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraroDex.Models;
using Plugin.SimpleAudioPlayer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public static class AnimationCLS
    {
        #region Image Sources

        /// <summary>
        /// Each ImageSource is created once when the type initialises and shared by every page that
        /// references the field.
        /// </summary>
        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("Popup_Background.png");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("Popup_Header.png");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("Popup_Footer.png");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("Popup_Close.png");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("Popup_CircleClose.png");

        public static ImageSource Icon_PlayerChip = ImageSource.FromFile("Icon_PlayerChip.png");
        public static ImageSource Icon_SideChip = ImageSource.FromFile("Icon_SideChip.png");
        public static ImageSource Icon_MainChip = ImageSource.FromFile("Icon_MainChip.png");

        public static ImageSource HomeLobbyBG = ImageSource.FromFile("HomeLobbyBG.png");
        public static ImageSource GameLobbyBG = ImageSource.FromFile("GameLobbyBG.png");
        public static ImageSource NewTourneyLobbyBG = ImageSource.FromFile("NewTourneyLobbyBG.png");
        public static ImageSource newrowbg = ImageSource.FromFile("newrowbg.png");
        public static ImageSource Tourneyrowbg = ImageSource.FromFile("Tourneyrowbg.png");

        public static ImageSource PlayerControl_Reserve = ImageSource.FromFile("PlayerControl_Reserve.png");
        public static ImageSource EmptyPositionImgSrc = ImageSource.FromFile("EmptyPosition.png");
        public static ImageSource headFrame_shadow = ImageSource.FromFile("headFrame_shadow.png");
        public static ImageSource DefaultAvatar25 = ImageSource.FromFile("DefaultAvatar25.png");

        public static ImageSource Image_Badbeat = ImageSource.FromFile("Image_Badbeat.png");
        public static ImageSource Image_Private = ImageSource.FromFile("Image_Private.png");
        public static ImageSource Image_Anonymous = ImageSource.FromFile("Image_Anonymous.png");
        public static ImageSource Image_Runittwice = ImageSource.FromFile("Image_Runittwice.png");
        public static ImageSource Image_Fast = ImageSource.FromFile("Image_Fast.png");
        public static ImageSource Image_Turbo = ImageSource.FromFile("Image_Turbo.png");
        public static ImageSource Image_Waiting = ImageSource.FromFile("Image_Waiting.png");
        public static ImageSource Image_BombPot = ImageSource.FromFile("imgBombpot.png");
        public static ImageSource Image_User = ImageSource.FromFile("icon_user.png");
        public static ImageSource Image_User1 = ImageSource.FromFile("Image_User1.png");
        public static ImageSource Image_Clock = ImageSource.FromFile("Image_Clock.png");
        public static ImageSource Image_Cup = ImageSource.FromFile("Image_Cup.png");
        public static ImageSource Image_SNG = ImageSource.FromFile("Image_SNG.png");
        public static ImageSource Image_TourneyR = ImageSource.FromFile("Image_TourneyR.png");
        public static ImageSource Image_TourneyA = ImageSource.FromFile("Image_TourneyA.png");
        public static ImageSource Image_Reentry = ImageSource.FromFile("Image_Reentry.png");
        public static ImageSource Image_LateReg = ImageSource.FromFile("Image_LateReg.png");
        public static ImageSource Image_Bounty = ImageSource.FromFile("Image_Bounty.png");
        public static ImageSource Image_DoubleUp = ImageSource.FromFile("Image_DoubleUp.png");
        /// <summary>
        /// Unlike the fields above, this is a plain file name string, not an ImageSource.
        /// </summary>
        public static string Image_Blank = "blank.png";

        /// <summary>
        /// Lookups use the default comparer, so keys must match these spellings and letter case
        /// exactly.
        /// </summary>
        public static Dictionary<string, ImageSource> PlayerCallOutDict = new Dictionary<string, ImageSource>
        {
            { "RED", ImageSource.FromFile("Callout_Red.png") },
            { "GREEN", ImageSource.FromFile("Callout_Green.png") },
            { "ORIANGE", ImageSource.FromFile("Callout_Oriange.png") },
            { "DECLARE", ImageSource.FromFile("Callout_Declare.png") }
        };

        /// <summary>
        /// Each name maps to "GameType_&lt;name&gt;.png", for example "PLO4" to
        /// "GameType_PLO4.png". A repeated name would make ToDictionary throw while the type
        /// initialises, breaking every member of this class.
        /// </summary>
        public static Dictionary<string, ImageSource> ShowGameTypeDict = new[] { "NLH", "PLO", "PLO4", "PLO5", "PLO6", "PLO7", "HILO", "COBRA", "MTT", "IconSNG" }
            .ToDictionary(k => k, k => ImageSource.FromFile("GameType_" + k + ".png"));

        #endregion

        #region Emoji And Avatars

        /// <summary>
        /// The twelve emoji names drive the three emoji dictionaries below. To be heard, a name
        /// also needs a case in PlayEmojiSoundEffect and a sound field.
        /// </summary>
        public static readonly string[] EmojiNames = { "Bomb", "Cock", "Coin", "Dog", "Ghost", "Kiss", "MoneyMaker", "Rose", "Tomato", "Turtle", "Water", "Winner" };
        /// <summary>
        /// Frames per emoji animation; with 12 names this yields 96 frame entries.
        /// </summary>
        private const int EmojiFrames = 8;

        /// <summary>
        /// Button image per emoji: "Rose" maps to "Rose_Btn.png".
        /// </summary>
        public static Dictionary<string, string> objEmojiSpriteBtn = EmojiNames.ToDictionary(k => k, k => k + "_Btn.png");

        /// <summary>
        /// Frame images: "Bomb" expands to keys "Bomb1" through "Bomb8", each mapped to the same
        /// name plus ".png".
        /// </summary>
        public static Dictionary<string, string> ObjOtherEmojiList = EmojiNames
            .SelectMany(k => Enumerable.Range(1, EmojiFrames).Select(i => k + i))
            .ToDictionary(k => k, k => k + ".png");

        /// <summary>
        /// Keys are GIF names and values their buttons: "OwnEmoji3.gif" maps to
        /// "OwnEmoji3_Btn.png", for 1 through 12.
        /// </summary>
        public static Dictionary<string, string> objOwnEmojiSpriteBtn = Enumerable.Range(1, 12)
            .ToDictionary(i => "OwnEmoji" + i + ".gif", i => "OwnEmoji" + i + "_Btn.png");

        /// <summary>
        /// Avatar keys "Avatar1" to "Avatar12" map to their PNG files.
        /// </summary>
        public static Dictionary<string, string> ObjDefaultAvatar = Enumerable.Range(1, 12)
            .ToDictionary(i => "Avatar" + i, i => "Avatar" + i + ".png");

        #endregion

        #region Sounds

        /// <summary>
        /// The alert player, set by AnimationInitiliase.
        /// </summary>
        public static ISimpleAudioPlayer alertSounds;
        /// <summary>
        /// One player per emoji, filled by LoadEmojiSounds; PlayEmojiSoundEffect picks one by name.
        /// </summary>
        public static ISimpleAudioPlayer BombEmojiSounds;
        public static ISimpleAudioPlayer CockEmojiSounds;
        public static ISimpleAudioPlayer CoinEmojiSounds;
        public static ISimpleAudioPlayer DogEmojiSounds;
        public static ISimpleAudioPlayer GhostEmojiSounds;
        public static ISimpleAudioPlayer KissEmojiSounds;
        public static ISimpleAudioPlayer MoneyMakerEmojiSounds;
        public static ISimpleAudioPlayer RoseEmojiSounds;
        public static ISimpleAudioPlayer TomatoEmojiSounds;
        public static ISimpleAudioPlayer TurtleEmojiSounds;
        public static ISimpleAudioPlayer WaterEmojiSounds;
        public static ISimpleAudioPlayer WinnerEmojiSounds;

        /// <summary>
        /// Cache of game sound players keyed by sound name; it is locked on every access, so
        /// concurrent first plays load a file only once.
        /// </summary>
        private static readonly Dictionary<string, ISimpleAudioPlayer> GameSounds = new Dictionary<string, ISimpleAudioPlayer>();

        public static bool ifBetBarThumbScrolled = false;

        #endregion

        #region Initialise

        /// <summary>
        /// Preloads the game sounds into the cache, then the alert and emoji players, so first
        /// plays have no load delay. One try block covers everything, so a failed load is logged
        /// and the loads after it are skipped. Game and emoji sounds can still load later on
        /// demand, but the alert sound loads only by calling this again.
        /// </summary>
        public static void AnimationInitiliase()
        {
            try
            {
                foreach (var SoundName in new[] { "Actionstart", "SelfActionstart", "DealCard", "DealCCard", "CARDSHUFF", "Pot", "Fold", "EndTurn", "DECLARE", "Screenshot", "WATCHERCHAT" })
                {
                    GetGameSound(SoundName);
                }
                alertSounds = LoadSound("alert.mp3");
                LoadEmojiSounds();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AnimationCLS-AnimationInitiliase " + ex.Message);
            }
        }

        /// <summary>
        /// Each call creates a new player, so callers store the result instead of calling again for
        /// each play.
        /// </summary>
        private static ISimpleAudioPlayer LoadSound(string FileName)
        {
            ISimpleAudioPlayer objPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
            objPlayer.Load(FileName);
            return objPlayer;
        }

        private static void LoadEmojiSounds()
        {
            // The ?? keeps any player already loaded, so repeated calls load only the missing
            // ones.
            BombEmojiSounds = BombEmojiSounds ?? LoadSound("Bomb.mp3");
            CockEmojiSounds = CockEmojiSounds ?? LoadSound("Cock.mp3");
            CoinEmojiSounds = CoinEmojiSounds ?? LoadSound("Coin.mp3");
            DogEmojiSounds = DogEmojiSounds ?? LoadSound("Dog.mp3");
            GhostEmojiSounds = GhostEmojiSounds ?? LoadSound("Ghost.mp3");
            KissEmojiSounds = KissEmojiSounds ?? LoadSound("Kiss.mp3");
            MoneyMakerEmojiSounds = MoneyMakerEmojiSounds ?? LoadSound("MoneyMaker.mp3");
            RoseEmojiSounds = RoseEmojiSounds ?? LoadSound("Rose.mp3");
            TomatoEmojiSounds = TomatoEmojiSounds ?? LoadSound("Tomato.mp3");
            TurtleEmojiSounds = TurtleEmojiSounds ?? LoadSound("Turtle.mp3");
            WaterEmojiSounds = WaterEmojiSounds ?? LoadSound("Water.mp3");
            WinnerEmojiSounds = WinnerEmojiSounds ?? LoadSound("Winner.mp3");
        }

        private static ISimpleAudioPlayer GetGameSound(string SoundName)
        {
            lock (GameSounds)
            {
                // The first use of a name loads "<name>.mp3". Names outside the preload list, such
                // as "Chips", are loaded the same way on their first play.
                if (!GameSounds.TryGetValue(SoundName, out ISimpleAudioPlayer objPlayer))
                {
                    objPlayer = LoadSound(SoundName + ".mp3");
                    GameSounds[SoundName] = objPlayer;
                }
                return objPlayer;
            }
        }

        private static double GetVolume()
        {
            double Volume;
            // MaxVolume is a string parsed with the invariant culture; null or unparseable text
            // gives full volume, 1.
            if (double.TryParse(SettingsImplementationChanges.MaxVolume, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out Volume))
            {
                // Values above 1 count as percentages: "75" gives 0.75, "150" caps at 1, and "1.5"
                // gives 0.015. Values up to 1 are used as given, with negatives raised to 0.
                return Volume > 1 ? Math.Min(Volume / 100, 1) : Math.Max(Volume, 0);
            }
            return 1;
        }

        #endregion

        #region Play Sounds

        public static void PlayGameSoundEffect(string SoundName)
        {
            try
            {
                // Returns before loading anything when all sound is muted or no name is given.
                if (SettingsImplementationChanges.IsMuteAll || string.IsNullOrEmpty(SoundName))
                {
                    return;
                }
                ISimpleAudioPlayer objPlayer = GetGameSound(SoundName);
                // Volume is read again before each play, so a settings change applies from the
                // next sound.
                objPlayer.Volume = GetVolume();
                objPlayer.Play();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AnimationCLS-PlayGameSoundEffect " + ex.Message);
            }
        }

        public static void PlayEmojiSoundEffect(string EmojiName)
        {
            try
            {
                if (SettingsImplementationChanges.IsMuteAll || string.IsNullOrEmpty(EmojiName))
                {
                    return;
                }
                // Fills any emoji player still missing, so emoji sounds play even if
                // AnimationInitiliase never ran or failed partway.
                LoadEmojiSounds();
                ISimpleAudioPlayer objPlayer;
                // Matching is on the trimmed name and is case-sensitive: " Rose " plays the rose
                // sound, but "rose" and unknown names play nothing.
                switch (EmojiName.Trim())
                {
                    case "Bomb": objPlayer = BombEmojiSounds; break;
                    case "Cock": objPlayer = CockEmojiSounds; break;
                    case "Coin": objPlayer = CoinEmojiSounds; break;
                    case "Dog": objPlayer = DogEmojiSounds; break;
                    case "Ghost": objPlayer = GhostEmojiSounds; break;
                    case "Kiss": objPlayer = KissEmojiSounds; break;
                    case "MoneyMaker": objPlayer = MoneyMakerEmojiSounds; break;
                    case "Rose": objPlayer = RoseEmojiSounds; break;
                    case "Tomato": objPlayer = TomatoEmojiSounds; break;
                    case "Turtle": objPlayer = TurtleEmojiSounds; break;
                    case "Water": objPlayer = WaterEmojiSounds; break;
                    case "Winner": objPlayer = WinnerEmojiSounds; break;
                    default: objPlayer = null; break;
                }
                if (objPlayer != null)
                {
                    objPlayer.Volume = GetVolume();
                    objPlayer.Play();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AnimationCLS-PlayEmojiSoundEffect " + ex.Message);
            }
        }

        public static void VibrateMobile()
        {
            try
            {
                if (SettingsImplementationChanges.IsVibrationOnturn)
                {
                    // Vibrates for half a second, only when the vibrate-on-turn setting is on;
                    // platform errors are logged instead of thrown.
                    Vibration.Vibrate(TimeSpan.FromMilliseconds(500));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AnimationCLS-VibrateMobile " + ex.Message);
            }
        }

        #endregion

        #region Table Coordinates

        /// <summary>
        /// Horizontal and vertical half-axes of the seat oval at scale 1.
        /// </summary>
        private const double SeatRadiusX = 300, SeatRadiusY = 470;

        /// <summary>Ten table positions around an oval whose centre is the table's centre; position 1 is the bottom
        /// (the local player's), then clockwise. Scale draws the point nearer the centre (1 = the seat itself).</summary>
        private static Dictionary<int, PlayerChipCoOrdinates> GetOvalCoordinates(double Scale, int Positions = 10)
        {
            Dictionary<int, PlayerChipCoOrdinates> objCoordinates = new Dictionary<int, PlayerChipCoOrdinates>();
            for (int i = 1; i <= Positions; i++)
            {
                // Angles start at pi/2 and step by a tenth of a turn. For position 2 at scale 1,
                // the angle is 0.7 pi, so X = 300 × cos = -176.3 and Y = 470 × sin = 380.2;
                // position 6 lands at (0, -470).
                double Angle = Math.PI / 2 + (i - 1) * 2 * Math.PI / Positions;
                // Each position gets a new point object on every call, so callers may shift the
                // values without affecting other results.
                objCoordinates[i] = new PlayerChipCoOrdinates
                {
                    X = Math.Round(SeatRadiusX * Scale * Math.Cos(Angle), 1),
                    Y = Math.Round(SeatRadiusY * Scale * Math.Sin(Angle), 1)
                };
            }
            return objCoordinates;
        }

        public static Dictionary<int, PlayerChipCoOrdinates> GetPlayerControlCordinateNew(int MaxPlayers)
        {
            // Seat positions lie on the oval itself, at scale 1.
            return GetOvalCoordinates(1.0);
        }

        public static Dictionary<int, PlayerChipCoOrdinates> GetPlayerChipCoordinateNew(int MaxPlayers)
        {
            // Chip points sit at 62% of the seat oval, for example position 1 at (0, 291.4).
            return GetOvalCoordinates(0.62);
        }

        public static Dictionary<int, PlayerChipCoOrdinates> GetPlayerDealerCordinateNew(int MaxPlayers)
        {
            // Dealer points sit at 75% of the oval and are then shifted 40 to the right, for
            // example position 1 at (40, 352.5).
            Dictionary<int, PlayerChipCoOrdinates> objCoordinates = GetOvalCoordinates(0.75);
            foreach (PlayerChipCoOrdinates objPoint in objCoordinates.Values)
            {
                objPoint.X += 40;
            }
            return objCoordinates;
        }

        public static Dictionary<int, PlayerChipCoOrdinates> GetPlayerControlRUMMYCordinateNew(int MaxPlayers)
        {
            // Same layout as GetPlayerControlCordinateNew.
            return GetOvalCoordinates(1.0);
        }

        public static Dictionary<int, PlayerChipCoOrdinates> GetPlayerRUMMYDealerCordinates(int MaxPlayers)
        {
            // Like the other dealer layout but at 72%: position 1 is at (40, 338.4).
            Dictionary<int, PlayerChipCoOrdinates> objCoordinates = GetOvalCoordinates(0.72);
            foreach (PlayerChipCoOrdinates objPoint in objCoordinates.Values)
            {
                objPoint.X += 40;
            }
            return objCoordinates;
        }

        #endregion
    }
}
