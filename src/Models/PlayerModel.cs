/*
 * Holds the display state of one player at a table. It covers identity, credit, status, dealer and
 * game-variant flags, chat callouts, hand strength, points, emojis and time bank. Every public
 * property writes its backing field through the inherited SetProperty. Two members use
 * Xamarin.Forms types, Color and ImageSource, so this model depends on that library. The class
 * contains no logic tying one property to another, so keeping related values consistent is left to
 * the callers.
 */
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Models
{
    public class PlayerModel : ChangePropertyClass
    {
        /// <summary>
        /// The Omaha variants are separate booleans, not one value. Nothing here stops more than
        /// one of them from being true at once.
        /// </summary>
        bool _IsDealer, _IsOmaha, _IsOmaha5Card, _IsOmaha6Card, _IsOmaha7Card, _IsAnonymousTable, _IsTourney, _IsVisibleWinningAnimation, _IsVisiblePlayerPoints;
        /// <summary>
        /// The seat number and the point, emoji and time-bank counters are ints and start at zero.
        /// </summary>
        int _MySeatNo, _PlayerPoints, _PlayerEmojiCount, _PlayerTimeBankCount;
        /// <summary>
        /// PlayerId and TimeBankTimerCount are longs, unlike the int counters above.
        /// </summary>
        long _PlayerId, _TimeBankTimerCount;
        /// <summary>
        /// CardsInHandCount is kept as a string even though its name suggests a count, so callers
        /// must format or parse it.
        /// </summary>
        string _PlayerName, _PlayerDisplayName, _PlayerImageURL, _PlayerVIPLevel, _PlayerColorNoteSource, _PlayerMessage, _PlayerCalloutText, _HandStrength, _WinnerHandStrength, _CardsInHandCount, _PlayerLastCardPickFrom, _BackCardTheme, _OwnPlayerEmoji, _OtherPlayerEmoji, _TimeBankImageSource;
        /// <summary>
        /// PlayerCredit holds the player's credit as a double. The other three are sizes for the
        /// callout and the extra-time image.
        /// </summary>
        double _PlayerCredit, _CallOutWidth, _ImgExtratimeWidth, _ImgExtratimeHeight;
        PlayerState _PlayerStatus;
        Color _PlayerColorNote;
        /// <summary>
        /// PlayerCallout stays null until an image is assigned.
        /// </summary>
        ImageSource _PlayerCallout;

        public bool IsDealer { get { return _IsDealer; } set { SetProperty(ref _IsDealer, value); } }
        public bool IsOmaha { get { return _IsOmaha; } set { SetProperty(ref _IsOmaha, value); } }
        public bool IsOmaha5Card { get { return _IsOmaha5Card; } set { SetProperty(ref _IsOmaha5Card, value); } }
        public bool IsOmaha6Card { get { return _IsOmaha6Card; } set { SetProperty(ref _IsOmaha6Card, value); } }
        public bool IsOmaha7Card { get { return _IsOmaha7Card; } set { SetProperty(ref _IsOmaha7Card, value); } }
        public bool IsAnonymousTable { get { return _IsAnonymousTable; } set { SetProperty(ref _IsAnonymousTable, value); } }
        public bool IsTourney { get { return _IsTourney; } set { SetProperty(ref _IsTourney, value); } }
        public int MySeatNo { get { return _MySeatNo; } set { SetProperty(ref _MySeatNo, value); } }
        public long PlayerId { get { return _PlayerId; } set { SetProperty(ref _PlayerId, value); } }
        public string PlayerName { get { return _PlayerName; } set { SetProperty(ref _PlayerName, value); } }
        public string PlayerDisplayName { get { return _PlayerDisplayName; } set { SetProperty(ref _PlayerDisplayName, value); } }
        public string PlayerImageURL { get { return _PlayerImageURL; } set { SetProperty(ref _PlayerImageURL, value); } }
        public string PlayerVIPLevel { get { return _PlayerVIPLevel; } set { SetProperty(ref _PlayerVIPLevel, value); } }
        public double PlayerCredit { get { return _PlayerCredit; } set { SetProperty(ref _PlayerCredit, value); } }
        public PlayerState PlayerStatus { get { return _PlayerStatus; } set { SetProperty(ref _PlayerStatus, value); } }
        /// <summary>
        /// PlayerColorNote holds a Xamarin.Forms Color, while PlayerColorNoteSource keeps a
        /// separate string. Setting one does not update the other.
        /// </summary>
        public Color PlayerColorNote { get { return _PlayerColorNote; } set { SetProperty(ref _PlayerColorNote, value); } }
        public string PlayerColorNoteSource { get { return _PlayerColorNoteSource; } set { SetProperty(ref _PlayerColorNoteSource, value); } }
        public string PlayerMessage { get { return _PlayerMessage; } set { SetProperty(ref _PlayerMessage, value); } }
        /// <summary>
        /// The callout text, the callout image and CallOutWidth are three independent values.
        /// </summary>
        public string PlayerCalloutText { get { return _PlayerCalloutText; } set { SetProperty(ref _PlayerCalloutText, value); } }
        public ImageSource PlayerCallout { get { return _PlayerCallout; } set { SetProperty(ref _PlayerCallout, value); } }
        public double CallOutWidth { get { return _CallOutWidth; } set { SetProperty(ref _CallOutWidth, value); } }
        public string HandStrength { get { return _HandStrength; } set { SetProperty(ref _HandStrength, value); } }
        public string WinnerHandStrength { get { return _WinnerHandStrength; } set { SetProperty(ref _WinnerHandStrength, value); } }
        public string CardsInHandCount { get { return _CardsInHandCount; } set { SetProperty(ref _CardsInHandCount, value); } }
        public string PlayerLastCardPickFrom { get { return _PlayerLastCardPickFrom; } set { SetProperty(ref _PlayerLastCardPickFrom, value); } }
        public string BackCardTheme { get { return _BackCardTheme; } set { SetProperty(ref _BackCardTheme, value); } }
        /// <summary>
        /// These flags only toggle the winning animation and the points display. PlayerPoints keeps
        /// its value whichever way IsVisiblePlayerPoints is set.
        /// </summary>
        public bool IsVisibleWinningAnimation { get { return _IsVisibleWinningAnimation; } set { SetProperty(ref _IsVisibleWinningAnimation, value); } }
        public bool IsVisiblePlayerPoints { get { return _IsVisiblePlayerPoints; } set { SetProperty(ref _IsVisiblePlayerPoints, value); } }
        public int PlayerPoints { get { return _PlayerPoints; } set { SetProperty(ref _PlayerPoints, value); } }
        /// <summary>
        /// The own and other emoji are separate strings, and PlayerEmojiCount is an independent
        /// counter.
        /// </summary>
        public string OwnPlayerEmoji { get { return _OwnPlayerEmoji; } set { SetProperty(ref _OwnPlayerEmoji, value); } }
        public string OtherPlayerEmoji { get { return _OtherPlayerEmoji; } set { SetProperty(ref _OtherPlayerEmoji, value); } }
        public int PlayerEmojiCount { get { return _PlayerEmojiCount; } set { SetProperty(ref _PlayerEmojiCount, value); } }
        /// <summary>
        /// The time bank is spread over a count, a long timer value, an image source string and the
        /// extra-time image width and height. Each one is set on its own.
        /// </summary>
        public int PlayerTimeBankCount { get { return _PlayerTimeBankCount; } set { SetProperty(ref _PlayerTimeBankCount, value); } }
        public long TimeBankTimerCount { get { return _TimeBankTimerCount; } set { SetProperty(ref _TimeBankTimerCount, value); } }
        public string TimeBankImageSource { get { return _TimeBankImageSource; } set { SetProperty(ref _TimeBankImageSource, value); } }
        public double ImgExtratimeWidth { get { return _ImgExtratimeWidth; } set { SetProperty(ref _ImgExtratimeWidth, value); } }
        public double ImgExtratimeHeight { get { return _ImgExtratimeHeight; } set { SetProperty(ref _ImgExtratimeHeight, value); } }
    }
}
