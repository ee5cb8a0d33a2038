using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.NativeControls;
using ProgressRingControl.Forms.Plugin;
using BraroDex.UtilityClasses;
using BraroDex.Models;
using BraroDex;
using Lottie.Forms;
using static BraroDex.UtilityClasses.AnimationCLS;
using BraroDex.Resources.Languages;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    /// <summary>
    /// All seat elements sit stacked in grid cell 0,0 and are placed by translations. The seat
    /// itself is moved across the table by SetLocation, and the sign of its TranslationX later
    /// decides which way the cards and the chat bubble open.
    /// </summary>
    public class CSTCobraPlayerControl : Grid, IDisposable
    {
        /// <summary>
        /// Outer grid holding PlayerDetails together with the seat images, the tap box, the chat
        /// bubbles and the points label. None of these follow the PlayerDetails visibility binding,
        /// so they stay visible whatever the state is.
        /// </summary>
        private Grid grdPlayerControl;
        /// <summary>
        /// Inner grid for everything shown for an occupied seat. Its visibility is bound to
        /// PlayerControlState with the list SEATED, OCCUPIED, SITOUT, so any other state hides the
        /// avatar, the cards and the time bank together.
        /// </summary>
        private Grid PlayerDetails;
        /// <summary>
        /// TwoWay bindable backing store for the model, with a default of null. The constructor
        /// replaces it at once, so the "OBJPlayerModel.*" paths have an object to resolve against.
        /// </summary>
        public static readonly BindableProperty PlayerModelProperty =
        BindableProperty.Create("PlayerModel", typeof(PlayerModel), typeof(CSTCobraPlayerControl), null, BindingMode.TwoWay);

        /// <summary>
        /// Every child binding starts with "OBJPlayerModel.", and the BindingContext is this
        /// control. Assigning a new model therefore moves all displayed values over to the new
        /// object.
        /// </summary>
        public PlayerModel OBJPlayerModel
        {
            get { return (PlayerModel)GetValue(PlayerModelProperty); }
            set { SetValue(PlayerModelProperty, value); }
        }


        /// <summary>
        /// The default state is HIDE, so until a state is assigned only the elements outside the
        /// PlayerDetails, reserve and empty-seat bindings can show.
        /// </summary>
        public static readonly BindableProperty PlayerStateProperty =
           BindableProperty.Create(nameof(PlayerControlState), typeof(PlayerState), typeof(CSTCobraPlayerControl), PlayerState.HIDE, BindingMode.TwoWay);

        /// <summary>
        /// State that drives visibility through the converter bindings and the sitout callout. The
        /// extra block runs only for assignments made through this property. A binding, or a direct
        /// SetValue on PlayerStateProperty, changes the value without touching PlayerSitout.
        /// </summary>
        public PlayerState PlayerControlState
        {
            get { return (PlayerState)GetValue(PlayerStateProperty); }
            set
            {
                SetValue(PlayerStateProperty, value);
                // PlayerSitout is created by PlayerCallouts. If the state is assigned before that,
                // the null reference is caught here and the value is still stored.
                try
                {
                    // SITOUT is the only state that shows the "NEXT GAME" callout. Every other
                    // value hides it again.
                    if (value == PlayerState.SITOUT)
                    {
                        this.PlayerSitout.IsVisibleControl = true;
                    }
                    else
                    {
                        this.PlayerSitout.IsVisibleControl = false;
                    }
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Shared by every state-to-visibility binding in the tree. Each binding passes its own
        /// comma-separated list of state names as the converter parameter, for example "RESERVED"
        /// or "AVIALABLETOSEAT,FREE".
        /// </summary>
        private StringToBooleanConverter stringToBooleanConverter = new StringToBooleanConverter();
        private CobraNmaeLengthConverter StringNameLengthConverter = new CobraNmaeLengthConverter();
        /// <summary>
        /// Turns PlayerControlState into an opacity for the name and credit labels, with "SEATED"
        /// as the parameter.
        /// </summary>
        private StringToDoubleConverter stringToDoubleConverter = new StringToDoubleConverter();
        private Image ImgPlayerReserve, ImgPlayerControl;
        private BoxView TapControlBoxView;
        private Image PlayerAvatarStatic , PlayerAvatar, PlayerAvatarBG;
        private ProgressRing PlayTimeProgressBar;
        private Image PlayerCreditBoxBG;
        private NativeLabel txtPlayerName, txtPlayerCredit, lblLastPickCard, lblCardsCount;
        private CSTImageFrame DealerCard,OpenDeckCard;
        public double PlayerCardFoldPositionX = 0.0;
        public double PlayerCardFoldPositionY = 0.0;
        public static readonly BindableProperty PlayerSeatPositionProperty =
           BindableProperty.Create(nameof(PlayerSeatPosition), typeof(int), typeof(CSTCobraPlayerControl), -1, BindingMode.OneWay);

        public int PlayerSeatPosition
        {
            get { return (int)GetValue(PlayerSeatPositionProperty); }
            set { SetValue(PlayerSeatPositionProperty, value); }
        }
        /// <summary>
        /// Turn timer that calls StopPlayerAction when it fires. StartProgressBar creates it on the
        /// first active call and reuses it afterwards, changing only its Interval.
        /// </summary>
        SharedTimer TempProgresBar;
        /// <summary>
        /// One-second ticker for the time-bank countdown. UpdateTimeBankTimer assigns a new one
        /// each time, and StopTimerAnimation stops whichever one this field holds.
        /// </summary>
        SharedTimer TImeBankTimer;
        /// <summary>
        /// Face cards from left to right. FaceCards gives them their first DefaultX/DefaultY, and
        /// ShowAllPlayerCards, SETPOSITIONS and SETMYASEATNUMBER overwrite those positions. A
        /// position takes effect once SETFACECARDPOS is passed to SetCardValue.
        /// </summary>
        private CSTImageFrame Card1, Card2, Card3, Card4, Card5, Card6, Card7;
        /// <summary>
        /// PlayerSitout is toggled by the PlayerControlState setter. PlayerCallout starts at scale
        /// 0 and appears only while CallOutAnimation scales it.
        /// </summary>
        private CSTImageCallOuts PlayerSitout, PlayerCallout;
        private Image ExtraTime;
        private NativeLabel lblTimeBankCount;
        /// <summary>
        /// One recognizer is attached to both ImgPlayerControl and TapControlBoxView, so a tap on
        /// either one calls SitAtTable.
        /// </summary>
        private TapGestureRecognizer AddPlayerControlRecognizer = new TapGestureRecognizer();

        /// <summary>
        /// OwnEmojiAnimation plays a single bound image for a 3000 ms bounce.
        /// OtherPlayerEmojiAnimation steps through numbered frames from ObjOtherEmojiList.
        /// </summary>
        private Image OwnEmojiAnimation, OtherPlayerEmojiAnimation;
        private AnimationView WinningCup;
        private Image CobraImage;

        private CSTChatBubble frmChatMsg;
        private CSTBubbleChatLeft frmChatMsgLeft;
        private RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView contrlBXV;
        private Label lblHandStrength;
        /// <summary>
        /// Raised by SitAtTable with "SEATONTABLE" or "EMOJIBOX" and this seat's
        /// PlayerSeatPosition. The raise has no subscriber check, so with no handler attached the
        /// tap ends in SitAtTable's empty catch.
        /// </summary>
        public event SeatHereDelegate OnSeatHereClicked;
        /// <summary>
        /// Set by SETACTIVETAB. While false, game and emoji sounds stay silent, PlayEmoji does
        /// nothing and the WINNER callout skips the cup animation.
        /// </summary>
        public bool IsActiveTab = false;
        /// <summary>
        /// Milliseconds each frame of another player's emoji is held: 200 for "Turtle", 100 for
        /// every other emoji.
        /// </summary>
        private int EmojiDelayTime = 0;
        HandStrengthLangConvertr ObjHandStrengthLangConvertr = new HandStrengthLangConvertr();
        /// <summary>
        /// Reset to empty on every tap, and it stays empty for states that must not raise
        /// OnSeatHereClicked.
        /// </summary>
        private string ActionType = string.Empty;
        private NativeLabel lblPlayerPoint;
        GameTablePlayerAvatarFromURL SetProfileImage = new GameTablePlayerAvatarFromURL();
        /// <summary>
        /// Colour of the progress ring's moving arc. StartProgressBar writes Yellow for a normal
        /// turn and OrangeRed for a time-bank turn.
        /// </summary>
        public static readonly BindableProperty RingProgressColorProperty =
           BindableProperty.Create(nameof(RingProgressColor), typeof(Color), typeof(CSTCobraPlayerControl), Color.Yellow, BindingMode.OneWay);

        public Color RingProgressColor
        {
            get { return (Color)GetValue(RingProgressColorProperty); }
            set { SetValue(RingProgressColorProperty, value); }
        }

        public static readonly BindableProperty RingBaseColorProperty =
           BindableProperty.Create(nameof(RingBaseColor), typeof(Color), typeof(CSTCobraPlayerControl), Color.Transparent, BindingMode.OneWay);

        public Color RingBaseColor
        {
            get { return (Color)GetValue(RingBaseColorProperty); }
            set { SetValue(RingBaseColorProperty, value); }
        }

        /// <summary>
        /// Fraction of the turn used up, 0 to 1, bound to the ring. During a turn the animation in
        /// StartProgressBar writes v2 / ProgrssTimeInSec into it, and StopPlayerAction sets it back
        /// to 0.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
             BindableProperty.Create(nameof(Progress), typeof(double), typeof(CSTCobraPlayerControl), 0.0, BindingMode.OneWay);

        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        /// <summary>
        /// Ring opacity. It is 0 while idle, so the ring is invisible, and 1 for the length of a
        /// turn.
        /// </summary>
        public static readonly BindableProperty ProgressOpacityProperty =
            BindableProperty.Create(nameof(ProgressOpacity), typeof(double), typeof(CSTCobraPlayerControl), 0.0, BindingMode.OneWay);

        public double ProgressOpacity
        {
            get { return (double)GetValue(ProgressOpacityProperty); }
            set { SetValue(ProgressOpacityProperty, value); }
        }
        /// <summary>
        /// The same 42.4-pixel card step that ShowAllPlayerCards and SETPOSITIONS declare as a
        /// local before converting it to dp.
        /// </summary>
        public float overLapOffsetOtherPlayer = 42.4f;
        /// <summary>
        /// The steps run in order: a fresh model with the default note colour, the tap handler, the
        /// full visual tree, and finally the self BindingContext that makes every binding resolve.
        /// Any exception is swallowed, which leaves a partly built control.
        /// </summary>
        public CSTCobraPlayerControl()
        {
            try
            {
                OBJPlayerModel = new PlayerModel();
                OBJPlayerModel.PlayerColorNote = Color.Transparent;
                // Default credit-box background. SetColorNote falls back to the same file when a
                // player has no colour note.
                OBJPlayerModel.PlayerColorNoteSource = "playerbox_bg_cobra.png";
                AddPlayerControlRecognizer.Tapped += (sender, e) =>
                {
                    SitAtTable();
                };
                // The tree is built before the BindingContext is set, so each binding resolves
                // once, at the moment the context is assigned.
                AddPlayerControl();
                this.BindingContext = this;
            }
            catch { }
        }
        /// <summary>
        /// Builds the tree in a fixed order. Every child shares cell 0,0, and in a Grid the later
        /// children draw above the earlier ones. Inside PlayerDetails the layers run, bottom to
        /// top: blinker and hand strength, avatar and ring, credit box and its cards, face cards,
        /// callouts, cobra image, time bank, then emojis and the cup. After PlayerDetails come the
        /// chat bubbles, the points label, the seat images and finally the transparent tap box,
        /// which sits above everything.
        /// </summary>
        public void AddPlayerControl()
        {
            try
            {
                // The 270 by 230 pixel box is converted to device-independent units, so the seat
                // keeps its proportions across screens.
                grdPlayerControl = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = App.ConvertHeightPixelsToDp(270),
                    WidthRequest = App.ConvertWidthPixelsToDp(230),
                };
                // A single star row and a single star column, so every child fills the same cell
                // and is positioned only by its alignment and translations.
                grdPlayerControl.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
                grdPlayerControl.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
                PlayerDetails = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = App.ConvertHeightPixelsToDp(270),
                    WidthRequest = App.ConvertWidthPixelsToDp(230),
                };
                PlayerDetails.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
                PlayerDetails.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

                // PlayerDetails is shown only for SEATED, OCCUPIED or SITOUT.
                PlayerDetails.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerControlState", mode: BindingMode.OneWay, converter: stringToBooleanConverter, converterParameter: "SEATED,OCCUPIED,SITOUT"));
                this.BlinkerControlAndHandStrength();
                this.PlayerAvatarControls();
                this.PlayerAvatarCreditBox();
                this.FaceCards();
                this.PlayerCallouts();
                this.AddCobraAnimationImage();
                this.PlayerTimeBank();
                this.EmojiAndWinningAnimation();
                // Added after its own children but before SeatControl. That keeps the reserve
                // image, the empty-seat image and the tap box above the avatar layer.
                grdPlayerControl.Children.Add(PlayerDetails, 0, 0);
                this.BubbleChatControls();
                this.BubblePointsAnimation();
                this.SeatControl();
                // The finished outer grid becomes this control's only child.
                Children.Add(grdPlayerControl);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraPlayerControl AddPlayerControl " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Adds the seat-state images and the tap surface. The reserve badge shows only for
        /// RESERVED, and the empty-seat badge only for AVIALABLETOSEAT or FREE. Both are 94 pixels,
        /// converted to dp.
        /// </summary>
        public void SeatControl()
        {
            try
            {
                ImgPlayerReserve = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0,
                    HeightRequest = App.ConvertHeightPixelsToDp(94),
                    WidthRequest = App.ConvertWidthPixelsToDp(94),
                    Source = BraroDex.UtilityClasses.AnimationCLS.PlayerControl_Reserve
                };
                BiDi.SetHeight(ImgPlayerReserve, 94);
                BiDi.SetWidth(ImgPlayerReserve, 94);
                ImgPlayerReserve.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerControlState", mode: BindingMode.OneWay, converter: stringToBooleanConverter, converterParameter: "RESERVED"));
                grdPlayerControl.Children.Add(ImgPlayerReserve, 0, 0);

                ImgPlayerControl = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0,
                    HeightRequest = App.ConvertHeightPixelsToDp(94),
                    WidthRequest = App.ConvertWidthPixelsToDp(94),
                    Source = BraroDex.UtilityClasses.AnimationCLS.EmptyPositionImgSrc
                };
                BiDi.SetHeight(ImgPlayerControl, 94);
                BiDi.SetWidth(ImgPlayerControl, 94);
                // A tap here goes to SitAtTable. Since the image is only visible for
                // AVIALABLETOSEAT or FREE, these taps normally produce "SEATONTABLE".
                ImgPlayerControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerControlState", mode: BindingMode.OneWay, converter: stringToBooleanConverter, converterParameter: "AVIALABLETOSEAT,FREE"));
                ImgPlayerControl.GestureRecognizers.Add(AddPlayerControlRecognizer);
                grdPlayerControl.Children.Add(ImgPlayerControl, 0, 0);

                // Transparent box that fills the whole cell and is added last, so a tap anywhere
                // on the seat reaches the shared recognizer in any state. SitAtTable then uses the
                // state to decide whether anything is raised.
                TapControlBoxView = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                TapControlBoxView.GestureRecognizers.Add(AddPlayerControlRecognizer);
                grdPlayerControl.Children.Add(TapControlBoxView, 0, 0);


            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraPlayerControl SeatControl " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds the turn highlight and the hand-strength label. The yellow rounded border starts
        /// at opacity 0. GetBlinker pulses it, and StopPlayerAction, CLEARDETAILS and PLAYERBACK
        /// fade it back to 0. Offsets are DisplayScale multiples rounded to one decimal, so a
        /// DisplayScaleY of 2 gives a TranslationY of 29.0.
        /// </summary>
        public void BlinkerControlAndHandStrength()
        {
            try
            {
                contrlBXV = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
                {
                    Opacity = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 85,
                    HeightRequest = 44,
                    CornerRadius = 1,
                    BorderColor = Color.Yellow,
                    BorderThickness = 4,
                    Margin = new Thickness(0, 0, -2, 0),
                    TranslationX = Math.Round(App.DisplayScaleX * -0.8, 1),
                    TranslationY = Math.Round(App.DisplayScaleY * 14.5, 1),
                };
                this.PlayerDetails.Children.Add(contrlBXV, 0, 0);
                lblHandStrength = new Label
                {
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize12,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Opacity = .7,
                    TranslationX = 0,
                    TranslationY = TranslationY = App.ConvertHeightPixelsToDp(230) * -1,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Margin = new Thickness(App.ConvertWidthPixelsToDp(160) * -1, 0, App.ConvertWidthPixelsToDp(160) * -1, 0),
                };
                // Text comes from HandStrength through the language converter. HH fills it, unless
                // the hide setting is on, and HIDECARDS, HIDECARDSFOLD and CLEARDETAILS clear it.
                lblHandStrength.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.HandStrength", mode: BindingMode.OneWay, converter: ObjHandStrengthLangConvertr));
                this.PlayerDetails.Children.Add(lblHandStrength, 0, 0);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Layers the avatar, all raised 10 pixels: a 174-pixel shadow frame, the default avatar,
        /// the bound avatar at 164 pixels, and the 210-pixel progress ring around them, added last
        /// so it draws on top.
        /// </summary>
        public void PlayerAvatarControls()
        {
            try
            {
                PlayerAvatarBG = new Image
                {
                    Source = BraroDex.UtilityClasses.AnimationCLS.headFrame_shadow,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = App.ConvertHeightPixelsToDp(174),
                    WidthRequest = App.ConvertWidthPixelsToDp(174),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(10) * -1,
                };
                PlayerDetails.Children.Add(PlayerAvatarBG, 0, 0);
                // Sits directly under PlayerAvatar, so it shows wherever the bound profile image
                // draws nothing.
                PlayerAvatarStatic = new Image()
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = App.ConvertHeightPixelsToDp(164),
                    WidthRequest = App.ConvertWidthPixelsToDp(164),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(10) * -1,
                    Source = BraroDex.UtilityClasses.AnimationCLS.DefaultAvatar25
                };
                PlayerDetails.Children.Add(PlayerAvatarStatic, 0, 0);
                PlayerAvatar = new Image()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = App.ConvertHeightPixelsToDp(164),
                    WidthRequest = App.ConvertWidthPixelsToDp(164),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(10) * -1
                };
                // The Binding constructor's third argument is the converter. SetProfileImage turns
                // PlayerImageURL into the image source, and SETDETAILS, MYAVATAR and CLEARDETAILS
                // change that URL.
                PlayerAvatar.SetBinding(Image.SourceProperty, new Binding("OBJPlayerModel.PlayerImageURL", BindingMode.Default, SetProfileImage));
                PlayerDetails.Children.Add(PlayerAvatar, 0, 0);

                PlayTimeProgressBar = new ProgressRing
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = App.ConvertHeightPixelsToDp(210),
                    WidthRequest = App.ConvertWidthPixelsToDp(190) + App.ConvertHeightPixelsToDp(20),
                    RingThickness = App.ConvertHeightPixelsToDp(16),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(10) * -1
                };
                // The ring takes its colours, progress and opacity from this control's own
                // bindable properties, which StartProgressBar and StopPlayerAction write. Progress
                // and opacity go through the ProgressBar properties the ring inherits.
                PlayTimeProgressBar.SetBinding(ProgressRing.RingProgressColorProperty, new Binding("RingProgressColor"));
                PlayTimeProgressBar.SetBinding(ProgressRing.RingBaseColorProperty, new Binding("RingBaseColor"));
                PlayTimeProgressBar.SetBinding(Xamarin.Forms.ProgressBar.ProgressProperty, new Binding("Progress"));
                PlayTimeProgressBar.SetBinding(Xamarin.Forms.ProgressBar.OpacityProperty, new Binding("ProgressOpacity"));
                PlayerDetails.Children.Add(PlayTimeProgressBar, 0, 0);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraPlayerControl PlayerAvatarControls " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds the credit box under the avatar. It holds the name, the credit, the cards-in-hand
        /// count, the last-pick label, and two card frames at the same spot for the dealer card and
        /// the open-deck card.
        /// </summary>
        public void PlayerAvatarCreditBox()
        {
            try
            {
                PlayerCreditBoxBG = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = App.ConvertHeightPixelsToDp(150),
                    WidthRequest = App.ConvertWidthPixelsToDp(250),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(117),
                };
                // The background follows PlayerColorNoteSource, so SetColorNote can recolour the
                // box for a noted player.
                PlayerCreditBoxBG.SetBinding(Image.SourceProperty, new Binding("OBJPlayerModel.PlayerColorNoteSource", BindingMode.OneWay, converter: null));
                PlayerDetails.Children.Add(PlayerCreditBoxBG, 0, 0);
                txtPlayerName = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize12,
                    TextColor = Color.FromHex("#49BFFF"),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(77),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = "RobotoRegular"
                };
                txtPlayerName.SetBinding(Label.TextProperty, "OBJPlayerModel.PlayerDisplayName");
                // Name opacity comes from the state through the converter with parameter "SEATED".
                // The credit label below uses the same binding.
                txtPlayerName.SetBinding(Label.OpacityProperty, new Binding("PlayerControlState", mode: BindingMode.OneWay, converter: stringToDoubleConverter, converterParameter: "SEATED"));
                PlayerDetails.Children.Add(txtPlayerName, 0, 0);
                txtPlayerCredit = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize12,
                    TextColor = Color.FromHex("#259544"),
                    TranslationX = App.ConvertWidthPixelsToDp(34) * -1,
                    TranslationY = App.ConvertHeightPixelsToDp(120),
                    FontFamily = "RobotoRegular",
                    IsVisible = true,
                };
                BiDi.SetTranslationY(txtPlayerCredit, 120);
                // The standard "0,0" custom format adds group separators and needs at least two
                // digits: 1234567 shows as "1,234,567", 5 as "05" and 0 as "00".
                // TOURNAMENTSTRINGFORMAT later replaces this binding with one that has no format.
                txtPlayerCredit.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.PlayerCredit", converter: null, stringFormat: "{0:0,0}"));
                txtPlayerCredit.SetBinding(Label.OpacityProperty, new Binding("PlayerControlState", mode: BindingMode.OneWay, converter: stringToDoubleConverter, converterParameter: "SEATED"));
                PlayerDetails.Children.Add(txtPlayerCredit, 0, 0);

                lblCardsCount = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize12,
                    TextColor = Color.FromHex("#259544"),
                    TranslationX = App.ConvertWidthPixelsToDp(68), 
                    TranslationY = App.ConvertHeightPixelsToDp(120),
                    FontFamily = "RobotoRegular",
                    IsVisible = true,
                };
                BiDi.SetTranslationY(lblCardsCount, 120);
                // Count text from CARDSCOUNT or SETDETAILS. HIDECARDS and CLEARDETAILS set it to
                // an empty string.
                lblCardsCount.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.CardsInHandCount"));
                PlayerDetails.Children.Add(lblCardsCount, 0, 0);

                lblLastPickCard = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize12,
                    TextColor = Color.FromHex("#FED55F"),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(165),
                    FontFamily = "RobotoRegular",
                    IsVisible = true,
                };
                BiDi.SetTranslationY(lblLastPickCard, 157);
                // Shows "UP" or "DOWN", set by LASTCARDPICKEDFROM and cleared by HIDECARDS.
                lblLastPickCard.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.PlayerLastCardPickFrom", converter: null));
                PlayerDetails.Children.Add(lblLastPickCard, 0, 0);
                // Dealer card frame. It starts cleared, FIRSTCARD fills it, and HIDECARDS,
                // CLEARDETAILS and ALLPLAYERCARDS clear it.
                DealerCard = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = 0,
                    DefaultY = App.ConvertHeightPixelsToDp(25) * -1,
                };
                PlayerDetails.Children.Add(DealerCard, 0, 0);
                DealerCard.SetCardValue(GameCardValues.CLEARIMAGE);
                // Shares the dealer card's position but is added later, so a card picked from the
                // open deck draws over the dealer card.
                OpenDeckCard = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = 0,
                    DefaultY = App.ConvertHeightPixelsToDp(25) * -1,
                };
                PlayerDetails.Children.Add(OpenDeckCard, 0, 0);
                OpenDeckCard.SetCardValue(GameCardValues.CLEARIMAGE);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraPlayerControl PlayerAvatarCreditBox " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Sets the seven first card positions in one row at DisplayScaleY * -16. With a
        /// DisplayScaleX of 2 the X values come out as -32, -10, 14, 36, 58, 80 and 102. Later
        /// commands replace these values.
        /// </summary>
        public void FaceCards()
        {
            try
            {
                Card1 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX =  Math.Round(App.DisplayScaleX * -16f,1),
                    DefaultY = Math.Round(App.DisplayScaleY * -16, 1),
                };
                PlayerDetails.Children.Add(Card1, 0, 0);
                Card2 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * -5f, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * -16, 1),
                };
                PlayerDetails.Children.Add(Card2, 0, 0);
                Card3 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * 7f, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * -16, 1),
                };
                PlayerDetails.Children.Add(Card3, 0, 0);
                Card4 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * 18f, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * -16, 1),
                };
                PlayerDetails.Children.Add(Card4, 0, 0);
                Card5 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * 29f, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * -16, 1),
                };
                PlayerDetails.Children.Add(Card5, 0, 0);
                Card6 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * 40f, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * -16, 1),
                };
                PlayerDetails.Children.Add(Card6, 0, 0);
                Card7 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * 51f, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * -16, 1),
                };
                PlayerDetails.Children.Add(Card7, 0, 0);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraPlayerControl FaceCards " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Creates the two callouts. The sitout callout has fixed text and the orange background.
        /// The action callout starts at scale 0 with no text, and SetCallOutImage and
        /// CallOutAnimation fill and show it.
        /// </summary>
        public void PlayerCallouts()
        {
            try
            {
                PlayerSitout = new CSTImageCallOuts
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BGImageSource = BraroDex.UtilityClasses.AnimationCLS.PlayerCallOutDict["ORIANGE"],
                    CallOutText = "NEXT GAME",
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(20)
                };
                PlayerDetails.Children.Add(PlayerSitout, 0, 0);
                PlayerCallout = new CSTImageCallOuts
                {
                    Scale = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(80),

                };
                PlayerDetails.Children.Add(PlayerCallout, 0, 0);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraPlayerControl PlayerCallouts " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Adds the 256-pixel cobra image, 140 pixels below centre, at opacity 0.
        /// StartCobraAnimationWithSound fades it in and out when the COBRA command arrives.
        /// </summary>
        public void AddCobraAnimationImage()
        {
            try
            {
                CobraImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Opacity = 0,
                    Source = "cobra_anime.png",
                    HeightRequest = App.ConvertHeightPixelsToDp(256),
                    WidthRequest = App.ConvertWidthPixelsToDp(256),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(140)

                };
                this.PlayerDetails.Children.Add(CobraImage, 0, 0);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTPlayerControl PlayerTimeBank " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds the time-bank badge and its countdown label, both transparent at first. Their
        /// image source and size come from the model, which SETMYASEATNUMBER sets. The label shows
        /// TimeBankTimerCount, which UpdateTimeBankTimer decrements once a second.
        /// </summary>
        public void PlayerTimeBank()
        {
            try
            {
                ExtraTime = new Image()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(10) * -1,
                };
                ExtraTime.SetBinding(Image.SourceProperty, new Binding("OBJPlayerModel.TimeBankImageSource"));
                ExtraTime.SetBinding(Image.HeightRequestProperty, new Binding("OBJPlayerModel.ImgExtratimeHeight"));
                ExtraTime.SetBinding(Image.WidthRequestProperty, new Binding("OBJPlayerModel.ImgExtratimeWidth"));
                this.PlayerDetails.Children.Add(ExtraTime, 0, 0);

                lblTimeBankCount = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "digital-7",
                    FontSize = App.DefaultFontSize18,
                    FontAttributes = FontAttributes.Bold,
                    Opacity = 0,
                    TextColor = Color.FromHex("#00deff"),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(10) * -1,
                };
                lblTimeBankCount.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.TimeBankTimerCount"));
                this.PlayerDetails.Children.Add(lblTimeBankCount, 0, 0);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTPlayerControl PlayerTimeBank " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Adds the two emoji images, hidden and at scale 0.8 at first, and the Lottie winning cup.
        /// The cup loops but does not start on its own. Its visibility is bound to
        /// IsVisibleWinningAnimation. SPLIT and WINNER start it with Play, and the hide and clear
        /// commands stop it with Pause.
        /// </summary>
        public void EmojiAndWinningAnimation()
        {
            try
            {
                OwnEmojiAnimation = new Image()
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Scale = .8,
                    WidthRequest = 65,
                    HeightRequest = 66,
                    TranslationX = Math.Round(App.DisplayScaleX * -.5, 1),
                    TranslationY = Math.Round(App.DisplayScaleY * -12f, 1),
                };
                OwnEmojiAnimation.SetBinding(Image.SourceProperty, new Binding("OBJPlayerModel.OwnPlayerEmoji"));
                this.PlayerDetails.Children.Add(OwnEmojiAnimation, 0, 0);
                OtherPlayerEmojiAnimation = new Image()
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Scale = .8,
                    WidthRequest = 65,
                    HeightRequest = 66,
                    TranslationX = Math.Round(App.DisplayScaleX * -.5, 1),
                    TranslationY = Math.Round(App.DisplayScaleY * -12f, 1),
                };
                OtherPlayerEmojiAnimation.SetBinding(Image.SourceProperty, new Binding("OBJPlayerModel.OtherPlayerEmoji"));
                this.PlayerDetails.Children.Add(OtherPlayerEmojiAnimation, 0, 0);
                WinningCup = new AnimationView()
                {
                    Animation = "winneranim.json",
                    Margin = new Thickness(App.ConvertWidthPixelsToDp(56) * -1, App.ConvertHeightPixelsToDp(56) * -1),
                    Loop = true,
                    AutoPlay = false,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = App.ConvertWidthPixelsToDp(300),
                    HeightRequest = App.ConvertHeightPixelsToDp(300)
                };
                WinningCup.SetBinding(VisualElement.IsVisibleProperty, new Binding("OBJPlayerModel.IsVisibleWinningAnimation"));
                this.PlayerDetails.Children.Add(WinningCup, 0, 0);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraPlayerControl EmojiAndWinningAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Creates the right and left chat bubbles, both hidden at scale 0, inside the outer grid
        /// so they show even when PlayerDetails is hidden. SETPOSITIONS makes one of them visible
        /// according to the seat's side, and PlayerChatAnimation scales whichever one is visible.
        /// </summary>
        public void BubbleChatControls()
        {
            try
            {
                frmChatMsg = new CSTChatBubble()
                {
                    Scale = 0,
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(-70, 0, 0, 0),
                    TranslationX = 0,
                    TranslationY = Math.Round(App.DisplayScaleY * -55f, 1),
                };
                this.grdPlayerControl.Children.Add(frmChatMsg, 0, 0);
                frmChatMsgLeft = new CSTBubbleChatLeft()
                {
                    Scale = 0,
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, -70, 0),
                    TranslationX = 0,
                    TranslationY = Math.Round(App.DisplayScaleY * -55f, 1),
                };
                this.grdPlayerControl.Children.Add(frmChatMsgLeft, 0, 0);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Creates the points label, transparent and 100 pixels below centre. WinnerPointAnimation
        /// moves it up and fades it in, and HIDECARDS and CLEARDETAILS put it back.
        /// </summary>
        public void BubblePointsAnimation()
        {
            try
            {
                lblPlayerPoint = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize30,
                    FontAttributes = FontAttributes.Bold,
                    Opacity = 0,
                    TextColor = Color.FromHex("#FFFF00"),
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(100),
                };
                lblPlayerPoint.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.PlayerPoints"));
                lblPlayerPoint.SetBinding(Label.IsVisibleProperty, new Binding("OBJPlayerModel.IsVisiblePlayerPoints"));
                this.grdPlayerControl.Children.Add(lblPlayerPoint, 0, 0);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Maps the current state to a tap action. AVIALABLETOSEAT and FREE give "SEATONTABLE".
        /// HIDE and NOTAVIALABLETOSEAT give nothing. Any other state, such as SEATED or SITOUT,
        /// gives "EMOJIBOX".
        /// </summary>
        public void SitAtTable()
        {
            try
            {
                ActionType = "";
                if (PlayerControlState == PlayerState.AVIALABLETOSEAT || PlayerControlState == PlayerState.FREE)
                {
                    ActionType = "SEATONTABLE";
                }
                else if (PlayerControlState != PlayerState.HIDE && PlayerControlState != PlayerState.NOTAVIALABLETOSEAT)
                {
                    ActionType = "EMOJIBOX";
                }
                // An empty action means the tap is ignored, and no event is raised.
                if (ActionType != "")
                {
                    this.OnSeatHereClicked(ActionType, PlayerSeatPosition);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Scales PlayerCallout over a 3000 ms run with 60 ms ticks. It grows from 0 to 1 during
        /// 0–450 ms, holds, and shrinks back to 0 during 2400–2700 ms. Starting again under the
        /// same name replaces a running callout. The model text is overwritten with the value
        /// passed in, which in the CALLOUT path is the callout type in objCommandDetails[0].
        /// </summary>
        public async Task CallOutAnimation(string value)
        {
            try
            {
                OBJPlayerModel.PlayerCalloutText = value;
                Animation CallOutScaleAnimation = new Animation();
                CallOutScaleAnimation.Add(0, 0.15, new Animation((v) => PlayerCallout.Scale = v, 0, 1.0, Easing.CubicOut) { });
                CallOutScaleAnimation.Add(0.8, 0.9, new Animation((v) => PlayerCallout.Scale = v, 1.0, 0.0, Easing.CubicIn) { });
                PlayerCallout.Animate("CALLOUTANIMATION", CallOutScaleAnimation, 60, 3000);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer CallOutAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// value[0] picks the callout style, compared trimmed and in upper case, and value[3]
        /// carries the text for the points styles. For example, ["DECLAREDPOINTS", x, y, "12"]
        /// gives "SHOW - 12" on the DECLARE background. A missing index throws and is logged by the
        /// catch.
        /// </summary>
        public async Task SetCallOutImage(string[] value)
        {
            try
            {
                // The height is set before the switch, so even an unknown callout type changes it
                // while keeping the previous text and background.
                PlayerCallout.CallOutHeight = App.ConvertWidthPixelsToDp(74);
                switch (value[0].Trim().ToUpper())
                {
                    case "COBRAPOINTS":
                        PlayerCallout.CallOutText = OBJPlayerModel.PlayerCalloutText = value[3];
                        PlayerCallout.BGImageSource = OBJPlayerModel.PlayerCallout = AnimationCLS.PlayerCallOutDict["GREEN"];
                        break;
                    case "DECLAREDPOINTS":
                        PlayerCallout.CallOutText = OBJPlayerModel.PlayerCalloutText = "SHOW - " + value[3];
                        PlayerCallout.BGImageSource = OBJPlayerModel.PlayerCallout = AnimationCLS.PlayerCallOutDict["DECLARE"];
                        break;
                    case "DECLARE":
                        PlayerCallout.CallOutText = OBJPlayerModel.PlayerCalloutText = "DECLARE";
                        PlayerCallout.BGImageSource = OBJPlayerModel.PlayerCallout = AnimationCLS.PlayerCallOutDict["ORIANGE"];
                        // The declare sound plays only when game sound is not muted, the table is
                        // open and this tab is active.
                        if (!SettingsImplementationChanges.IsMuteGameSound && ModCommon.IsGameTableOpen && this.IsActiveTab)
                        {
                            AnimationCLS.PlayGameSoundEffect("DECLARE");
                        }
                        break;
                    case "SPLIT":
                        // SPLIT and WINNER widen the model's callout to 250 pixels and take their
                        // text from the translation resources.
                        OBJPlayerModel.CallOutWidth = App.ConvertWidthPixelsToDp(250);
                        PlayerCallout.CallOutText = OBJPlayerModel.PlayerCalloutText = App.translateExtension.TranslateTextValue("PlayerCalloutSPLIT");
                        PlayerCallout.BGImageSource = OBJPlayerModel.PlayerCallout = AnimationCLS.PlayerCallOutDict["GREEN"];
                        // value[1] is optional. When present, its trimmed text becomes
                        // WinnerHandStrength.
                        if (value.Length > 1)
                        {
                            OBJPlayerModel.WinnerHandStrength = value[1].Trim();
                        }
                        // The cup is started on the main thread. SPLIT starts it whatever
                        // IsActiveTab is, while WINNER checks IsActiveTab first.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                OBJPlayerModel.IsVisibleWinningAnimation = true;
                                WinningCup.Play();
                            }
                            catch (Exception e)
                            {

                            }
                        });

                        break;
                    case "WINNER":
                        OBJPlayerModel.CallOutWidth = App.ConvertWidthPixelsToDp(250);
                            PlayerCallout.CallOutText = OBJPlayerModel.PlayerCalloutText = App.translateExtension.TranslateTextValue("PlayerCalloutWINNER");
                            PlayerCallout.BGImageSource = OBJPlayerModel.PlayerCallout = AnimationCLS.PlayerCallOutDict["GREEN"];
                        if (this.IsActiveTab)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    OBJPlayerModel.IsVisibleWinningAnimation = true;
                                    WinningCup.Play();
                                }
                                catch (Exception e)
                                {

                                }
                            });
                        }
                        break;
                    default:
                        // Any other callout type is only logged.
                        ModCommon.TraceLog("OtherCallOuts= " + value[0].Trim().ToUpper());
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer SetCallOutImage " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// With isActive false, resets the turn display through StopPlayerAction. With isActive
        /// true, starts a turn of progressValue milliseconds: the ring colour is set, the ring
        /// becomes visible, and Progress runs from 0 to 1. For example, 15000 gives
        /// ProgrssTimeInSec 15, and the animated value goes linearly from 0 to 15, so Progress
        /// reaches 1 after 15000 ms. The same 15000 ms is set on TempProgresBar, which then calls
        /// StopPlayerAction. Callers reset with (0, false, false) before starting a new turn.
        /// </summary>
        public async Task StartProgressBar(long progressValue, bool isActive, bool isTimebank)
        {
            try
            {
                if (isActive)
                {
                    if (isTimebank)
                    {
                        RingProgressColor = Color.OrangeRed;
                    }
                    else
                    {
                        RingProgressColor = Color.Yellow;
                    }
                    ProgressOpacity = 1;
                    Progress = 0;
                    ProgrssTimeInSec = Convert.ToDouble(progressValue) / 1000;
                    // Convert.ToUInt32 throws for negative values. The catch then logs, and only
                    // the colour, opacity, progress reset and ProgrssTimeInSec have been applied.
                    uint progIn = Convert.ToUInt32(progressValue);
                    PlayTimeProgressBar.Animate("PlayerProgressBarAnimation",
                                 new Animation((v2) => this.Progress = v2 / ProgrssTimeInSec, 0, ProgrssTimeInSec, Easing.Linear)
                                 , 16, Convert.ToUInt32(progressValue), null);
                    // After the first turn the same SharedTimer instance is kept. It gets only a
                    // new Interval and another Start, even after StopPlayerAction has called Stop
                    // and ReleaseMemory on it.
                    if (this.TempProgresBar == null)
                    {
                        TempProgresBar = new SharedTimer(TimeSpan.FromMilliseconds(progressValue), () =>
                        {
                            try
                            {
                                StopPlayerAction();
                            }
                            catch (Exception ex) { }
                        }).Start();
                    }
                    TempProgresBar.Interval = TimeSpan.FromMilliseconds(progressValue);
                    TempProgresBar.Start();
                    // Marks a running turn, so GetBlinker pulses the border instead of clearing
                    // it.
                    isPlayerAction = true;
                }
                else
                {
                    // The inactive branch is the common reset path used by every command handler.
                    this.currentProgressRunning = false;
                    this.StopPlayerAction();
                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error StartProgressBar1 " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// True while a turn is running. StartProgressBar sets it and StopPlayerAction clears it,
        /// and GetBlinker reads it.
        /// </summary>
        private bool isPlayerAction = true;
        /// <summary>
        /// Turn length in seconds, which divides the animation value into Progress. The 20 is
        /// overwritten before each animation runs.
        /// </summary>
        private double ProgrssTimeInSec = 20;
        private bool currentProgressRunning = true;
        /// <summary>
        /// During a turn, pulses the yellow border's opacity from .8 down to .2 and back every 1000
        /// ms. The repeat callback always returns true, so the pulse runs until "BLINKER" is
        /// aborted by StopPlayerAction, CLEARDETAILS or PLAYERBACK. When no turn is running, a 5 ms
        /// animation sets the opacity to 0 instead.
        /// </summary>
        public async Task GetBlinker()
        {
            try
            {
                if (isPlayerAction)
                {
                    Animation blinker = new Animation();
                    blinker.Add(0, .5, new Animation((v) => this.contrlBXV.Opacity = v, .8, 0.2, Easing.CubicIn));
                    blinker.Add(.5, 1, new Animation((v) => contrlBXV.Opacity = v, 0.2, .8, Easing.CubicIn));
                    this.contrlBXV.Animate("BLINKER", blinker, 60, 1000, null, null, () => true);
                }
                else
                {
                    // The lambda ignores its value, so every tick of this short animation writes
                    // opacity 0.
                    this.contrlBXV.Animate("BLINK", new Animation(v => this.contrlBXV.Opacity = 0, 0, 1), 16, 5, null, (v, c) => { });
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Ends the turn visuals: progress goes to 0, the turn timer stops, the blinker and ring
        /// animations are aborted, isPlayerAction is cleared, the border fades and the ring is
        /// hidden. TempProgresBar calls it on expiry, and StartProgressBar calls it for every
        /// inactive reset.
        /// </summary>
        public void StopPlayerAction()
        {
            try
            {
                Progress = 0;
                if (this.TempProgresBar != null)
                {
                    TempProgresBar.Stop();
                    TempProgresBar.ReleaseMemory();
                }
                this.contrlBXV.AbortAnimation("BLINKER");
                this.PlayTimeProgressBar.AbortAnimation("PlayerProgressBarAnimation");
                isPlayerAction = false;
                // A 5 ms animation whose every tick writes opacity 0. CLEARDETAILS and PLAYERBACK
                // use the same pattern to hide the border.
                this.contrlBXV.Animate("CONTROLBXVOPACITY", new Animation(vo => contrlBXV.Opacity = 0, 0, 1), rate: 16, length: 5, finished: (vo, cont) => { });
                ProgressOpacity = 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StopPlayerAction " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Plays an emoji only when this tab is active. For another player it steps through the
        /// frames in ObjOtherEmojiList. For the local player it bounces a single image, the one
        /// named in objCommandDetails[3], for 3000 ms. The EMOJI command starts it on the main
        /// thread, so the awaited delays resume there.
        /// </summary>
        private async Task PlayEmoji(string EmojiAction, bool IsOwnEmoji, string[] objCommandDetails)
        {
            try
            {
                if (this.IsActiveTab)
                {
                    if (!IsOwnEmoji)
                    {
                        // An animation of length 1 is used only to run its callback once, which
                        // makes the image visible. Its value is ignored.
                        this.OtherPlayerEmojiAnimation.Animate("SHOWOTHEREMOJI", new Animation((v) => this.OtherPlayerEmojiAnimation.IsVisible = true, 0, 1.0), 1, 1);

                        if (!SettingsImplementationChanges.IsMuteEmojiSound && ModCommon.IsGameTableOpen && this.IsActiveTab)
                        {
                            // objCommandDetails[3] names both the emoji frames and the sound to
                            // play.
                            AnimationCLS.PlayEmojiSoundEffect(objCommandDetails[3]);
                        }
                        EmojiDelayTime = EmojiAction == "Turtle" ? 200 : 100;
                        // The frame count is the number of keys that contain EmojiAction anywhere,
                        // and frames are read as EmojiAction plus 1, 2 and so on. With keys
                        // "Smile1" to "Smile5" there are five frames at 100 ms each, so the emoji
                        // plays for 500 ms before it is blanked.
                        for (int i = 1; i <= ObjOtherEmojiList.Keys.Count(c => c.Contains(EmojiAction)); i++)
                        {
                            OBJPlayerModel.OtherPlayerEmoji = ObjOtherEmojiList[EmojiAction + i];
                            await Task.Delay(EmojiDelayTime);
                        }
                        OBJPlayerModel.OtherPlayerEmoji = Image_Blank;
                        // After the frames, the blank image is held for 400 ms before the image is
                        // hidden.
                        await Task.Delay(400);
                        this.OtherPlayerEmojiAnimation.Animate("HIDEOTHEREMOJI", new Animation((v) => this.OtherPlayerEmojiAnimation.IsVisible = false, 0, 1.0), 1, 1);
                    }
                    else
                    {
                        OBJPlayerModel.OwnPlayerEmoji = objCommandDetails[3];
                        Animation emojiAnimation = new Animation();
                        emojiAnimation.Add(0.00, 0.01, new Animation((v) => this.OwnEmojiAnimation.IsVisible = true, 0, 1.0));
                        // Of the 3000 ms run, the image appears at 0–30 ms, bounces from 0.8 to
                        // 1.0 by 330 ms, shrinks back during 2670–2970 ms, and is then hidden and
                        // set to "blank.png".
                        emojiAnimation.Add(0.01, 0.11, new Animation((v) => this.OwnEmojiAnimation.Scale = v, 0.8, 1.0, Easing.BounceOut) { });
                        emojiAnimation.Add(0.89, 0.99, new Animation((v) => this.OwnEmojiAnimation.Scale = v, 1.0, 0.8, Easing.BounceIn));
                        emojiAnimation.Add(0.99, 1.00, new Animation((v) => this.OwnEmojiAnimation.IsVisible = false, 0, 1.0));
                        emojiAnimation.Add(0.99, 1.00, new Animation((v) => OBJPlayerModel.OwnPlayerEmoji = "blank.png", 0, 1.0));
                        this.OwnEmojiAnimation.Animate("EMOJIANIMATION", emojiAnimation, 60, 3000);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer PlayEmoji " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Stable partition: every entry other than "-1" comes first in its original order,
        /// followed by all "-1" entries. For example, ["5","-1","7","-1","9"] becomes
        /// ["5","7","9","-1","-1"].
        /// </summary>
        public static string[] RearrangeNegatives(string[] CardArray)
        {
            var listOfNegatives = CardArray.Where(x => x != "-1").ToArray();
            var listOfPositives = CardArray.Where(x => x == "-1").ToArray();
            return listOfNegatives.Concat(listOfPositives).ToArray();
        }

        /// <summary>
        /// Shows a full hand from a command array, where indices 2 to 8 hold the seven cards. The
        /// array is first partitioned so that "-1" entries go to the end. Positions are then set,
        /// all cards are cleared, and each card whose entry contains neither "-2" nor "-1" is
        /// drawn. An array shorter than nine entries throws at the first missing index, and the
        /// cards set before that index keep their values.
        /// </summary>
        public void ShowAllPlayerCards(int i, string[] CardArray)
        {
            try
            {
                // The partition covers the whole array, the command's leading fields included, so
                // indices 2 to 8 are read after every "-1" anywhere has been moved to the end.
                CardArray = CardArray.Where(x => x != "-1").Concat(CardArray.Where(x => x == "-1")).ToArray();
                float overLapOffset = 42.4f;
                // A seat right of centre (positive TranslationX) fans its cards to the left, from
                // -5 steps to +1. Any other seat fans right, from -1 to +5. One step is 42.4
                // pixels converted to dp, so with a step of 20 dp Card1 sits at -100 on the right
                // side and at -20 on the left side.
                if (this.TranslationX > 0)
                {
                    Card1.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -5;
                    Card2.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -4;
                    Card3.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -3;
                    Card4.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -2;
                    Card5.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -1;
                    Card6.DefaultX = 0;
                    Card7.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 1;
                }
                else
                {
                    Card1.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -1;
                    Card2.DefaultX = 0;
                    Card3.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 1;
                    Card4.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 2;
                    Card5.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 3;
                    Card6.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 4;
                    Card7.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 5;
                }
                // SETFACECARDPOS applies the DefaultX values just set. Clearing afterwards makes
                // sure cards without a new value end up empty.
                Card1.SetCardValue(GameCardValues.SETFACECARDPOS);
                Card2.SetCardValue(GameCardValues.SETFACECARDPOS);
                Card3.SetCardValue(GameCardValues.SETFACECARDPOS);
                Card4.SetCardValue(GameCardValues.SETFACECARDPOS);
                Card5.SetCardValue(GameCardValues.SETFACECARDPOS);
                Card6.SetCardValue(GameCardValues.SETFACECARDPOS);
                Card7.SetCardValue(GameCardValues.SETFACECARDPOS);

                Card1.SetCardValue(GameCardValues.CLEARIMAGE);
                Card2.SetCardValue(GameCardValues.CLEARIMAGE);
                Card3.SetCardValue(GameCardValues.CLEARIMAGE);
                Card4.SetCardValue(GameCardValues.CLEARIMAGE);
                Card5.SetCardValue(GameCardValues.CLEARIMAGE);
                Card6.SetCardValue(GameCardValues.CLEARIMAGE);
                Card7.SetCardValue(GameCardValues.CLEARIMAGE);
                if (!CardArray.GetValue(2).ToString().Contains("-2") && !CardArray.GetValue(2).ToString().Contains("-1"))
                { Card1.SetCardValue(CardArray.GetValue(2).ToString()); }
                if (!CardArray.GetValue(3).ToString().Contains("-2") && !CardArray.GetValue(3).ToString().Contains("-1"))
                { Card2.SetCardValue(CardArray.GetValue(3).ToString()); }
                if (!CardArray.GetValue(4).ToString().Contains("-2") && !CardArray.GetValue(4).ToString().Contains("-1"))
                { Card3.SetCardValue(CardArray.GetValue(4).ToString()); }
                if (!CardArray.GetValue(5).ToString().Contains("-2") && !CardArray.GetValue(5).ToString().Contains("-1"))
                { Card4.SetCardValue(CardArray.GetValue(5).ToString()); }
                if (!CardArray.GetValue(6).ToString().Contains("-2") && !CardArray.GetValue(6).ToString().Contains("-1"))
                { Card5.SetCardValue(CardArray.GetValue(6).ToString()); }
                if (!CardArray.GetValue(7).ToString().Contains("-2") && !CardArray.GetValue(7).ToString().Contains("-1"))
                { Card6.SetCardValue(CardArray.GetValue(7).ToString()); }
                if (!CardArray.GetValue(8).ToString().Contains("-2") && !CardArray.GetValue(8).ToString().Contains("-1"))
                { Card7.SetCardValue(CardArray.GetValue(8).ToString()); }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer ShowAllPlayerCards " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Shows or hides the time-bank badge and its countdown together, through 5 ms animations
        /// that write opacity 1 or 0. The timer itself is not touched.
        /// </summary>
        public void ShowHideExtraTime(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    this.ExtraTime.Animate("SHOWEXTRATIMEOPACITY", new Animation(vo => this.ExtraTime.Opacity = 1, 0, 1), 16, 5, null, (v, c) => { });
                    this.lblTimeBankCount.Animate("SHOWLBLTIMEBANKOPACITY", new Animation(vo => this.lblTimeBankCount.Opacity = 1, 0, 1), 16, 5, null, (v, c) => { });
                }
                else
                {
                    this.ExtraTime.Animate("HIDEEXTRATIMEOPACITY", new Animation(vo => this.ExtraTime.Opacity = 0, 0, 1), 16, 5, null, (v, c) => { });
                    this.lblTimeBankCount.Animate("HIDELBLTIMEBANKOPACITY", new Animation(vo => this.lblTimeBankCount.Opacity = 0, 0, 1), 16, 5, null, (v, c) => { });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowHideExtraTime " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Ends the time bank: the ticker stops, the count goes to 0, the badge and label fade to
        /// 0, and "TIMEBANKANIMATION" is aborted. It runs when the count reaches 0, and on CALLOUT,
        /// PLAYERSTATUS, CLEARDETAILS and PLAYERBACK.
        /// </summary>
        public void StopTimerAnimation()
        {
            try
            {
                if (this.TImeBankTimer != null)
                {
                    TImeBankTimer.Stop();
                }
                this.OBJPlayerModel.TimeBankTimerCount = 0;
                this.ExtraTime.Animate("EXTRATIMEOPACITY", new Animation(vo => this.ExtraTime.Opacity = 0, 0, 1), 16, 5, null, (v, c) => { });
                this.lblTimeBankCount.Animate("LBLTIMEBANKOPACITY", new Animation(vo => this.lblTimeBankCount.Opacity = 0, 0, 1), 16, 5, null, (v, c) => { });
                this.ExtraTime.AbortAnimation("TIMEBANKANIMATION");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StopTimerAnimation " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Shows the badge and label, then starts the per-second countdown. TimeBankTimerCount must
        /// already hold the starting seconds, as ACTIVATETIMEBANK sets it just before this call.
        /// </summary>
        public void ExtraTimeAnimation()
        {
            try
            {
                this.ExtraTime.Animate("EXTRATIMEOPACITY", new Animation(vo => this.ExtraTime.Opacity = 1, 0, 1), 16, 5, null, (v, c) => { });
                this.lblTimeBankCount.Animate("LBLTIMEBANKOPACITY", new Animation(vo => this.lblTimeBankCount.Opacity = 1, 0, 1), 16, 5, null, (v, c) => { });
                UpdateTimeBankTimer();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ExtraTimeAnimation " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Starts a one-second ticker that decrements TimeBankTimerCount and calls
        /// StopTimerAnimation once the count is 0 or below. A count of 10 stops after ten ticks,
        /// and a count of 0 stops on the first tick, at -1. An exception inside a tick also stops
        /// the countdown.
        /// </summary>
        private void UpdateTimeBankTimer()
        {
            try
            {
                TImeBankTimer = new SharedTimer(TimeSpan.FromSeconds(1), () =>
                {
                    try
                    {
                        OBJPlayerModel.TimeBankTimerCount--;
                        if (OBJPlayerModel.TimeBankTimerCount <= 0)
                        {
                            StopTimerAnimation();
                        }
                    }
                    catch (Exception ex)
                    {
                        StopTimerAnimation();
                    }
                }).Start();
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error ClubHomePage-UpdateTableTime " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Uses the back-card name from the settings, or "backcard1" when that setting is an empty
        /// string.
        /// </summary>
        private void SetBackCardTheme()
        {
            try
            {
                if (SettingsImplementationChanges.BACKCARDNAME != "")
                {
                    OBJPlayerModel.BackCardTheme = SettingsImplementationChanges.BACKCARDNAME;
                }
                else
                {
                    OBJPlayerModel.BackCardTheme = "backcard1";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetBackCardTheme " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Only cards that currently show something receive "CHANGETHEME". Blank frames are left
        /// alone, so they stay empty.
        /// </summary>
        private void SetFaceCardTheme()
        {
            try
            {
                if (Card1.CardSource != GameTableCard.BLANKIMAGE) { Card1.SetCardValue("CHANGETHEME"); }
                if (Card2.CardSource != GameTableCard.BLANKIMAGE) { Card2.SetCardValue("CHANGETHEME"); }
                if (Card3.CardSource != GameTableCard.BLANKIMAGE) { Card3.SetCardValue("CHANGETHEME"); }
                if (Card4.CardSource != GameTableCard.BLANKIMAGE) { Card4.SetCardValue("CHANGETHEME"); }
                if (Card5.CardSource != GameTableCard.BLANKIMAGE) { Card5.SetCardValue("CHANGETHEME"); }
                if (Card6.CardSource != GameTableCard.BLANKIMAGE) { Card6.SetCardValue("CHANGETHEME"); }
                if (Card7.CardSource != GameTableCard.BLANKIMAGE) { Card7.SetCardValue("CHANGETHEME"); }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetFaceCardTheme " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// The note most recently looked up by SetColorNote.
        /// </summary>
        PlayerNoteDetails ObjPlayersNote = new PlayerNoteDetails();
        /// <summary>
        /// Picks the credit-box colour for a player from the saved notes. A note with a colour code
        /// gives that colour and its background image. A missing note, or one with an empty code,
        /// gives Transparent and "playerbox_bg_cobra.png". CLEARDETAILS passes 0 to reset the box
        /// unless a note is stored under id 0.
        /// </summary>
        private void SetColorNote(long PlayerUserId)
        {
            try
            {
                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(PlayerUserId))
                {
                    ObjPlayersNote = SettingsImplementationChanges.ObjPlayerNote[PlayerUserId];
                    if (ObjPlayersNote.PlayerColorCode != "")
                    {
                        OBJPlayerModel.PlayerColorNote = Color.FromHex(ObjPlayersNote.PlayerColorCode);
                        OBJPlayerModel.PlayerColorNoteSource = ModCommon.GetColorImageBG(ObjPlayersNote.PlayerColorCode, "CGT");
                    }
                    else
                    {
                        OBJPlayerModel.PlayerColorNote = Color.Transparent;
                        OBJPlayerModel.PlayerColorNoteSource = "playerbox_bg_cobra.png";
                    }
                }
                else
                {
                    OBJPlayerModel.PlayerColorNote = Color.Transparent;
                    OBJPlayerModel.PlayerColorNoteSource = "playerbox_bg_cobra.png";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetColorNote " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Runs the cobra image through 6000 ms with 16 ms ticks: opacity and scale rise from 0 to
        /// 1 during 0–1800 ms, it holds, and then it fades out during 4200–6000 ms. The repeat
        /// callback returns false, so it plays once, and OnAnimationComplete runs at the end.
        /// </summary>
        private void StartCobraAnimationWithSound()
        {
            try
            {
                Animation bubbleScaleAnimation = new Animation();
                bubbleScaleAnimation.Add(0, 0.3, new Animation((value) => this.CobraImage.Opacity = value, 0, 1, Easing.CubicInOut));
                bubbleScaleAnimation.Add(0, 0.3, new Animation((value) => this.CobraImage.Scale = value, 0, 1, Easing.CubicInOut));
                bubbleScaleAnimation.Add(0.70, 1, new Animation((value) => this.CobraImage.Opacity = value, 1, 0, Easing.CubicInOut));
                bubbleScaleAnimation.Commit(this, "PlayerCobraAnimation", 16, 6000, null, (arg1, arg2) => { OnAnimationComplete(); }, () => false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerCobraAnimation StartCobraAnimationWithSound " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Leaves the cobra image transparent with no Y rotation. The scale stays at the 1 reached
        /// by the animation.
        /// </summary>
        private void OnAnimationComplete()
        {
            try
            {
                this.CobraImage.RotationY = 0;
                this.CobraImage.Opacity = 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerCobraAnimation OnAnimationComplete " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows a points value rising over the seat. The label is placed at +100 pixels, but the
        /// animation's first tick moves it to 0. It then climbs to -135 pixels during the first
        /// half of the 5000 ms run and fades in during the first 30%. The finish handler makes it
        /// transparent again. The returned task completes at once, while the animation keeps
        /// running.
        /// </summary>
        public Task WinnerPointAnimation(int Points)
        {
            try
            {
                this.OBJPlayerModel.PlayerPoints = Points;
                this.OBJPlayerModel.IsVisiblePlayerPoints = true;
                this.lblPlayerPoint.TranslationY = App.ConvertHeightPixelsToDp(100);
                Animation PlayerPointAnimation = new Animation();
                PlayerPointAnimation.Add(0, 0.30, new Animation((v) => this.lblPlayerPoint.Opacity = v, 0, 1.0, Easing.SinOut));

                PlayerPointAnimation.Add(0, 0.50, new Animation((v) => this.lblPlayerPoint.TranslationY = v, 0, App.ConvertHeightPixelsToDp(135) * -1, Easing.SinOut));
                PlayerPointAnimation.Commit(this, "PLAYERSpOINTMOVEUP", 16, 5000, Easing.CubicOut, (v, c) => {
                    this.lblPlayerPoint.Opacity = 0;
                }, null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer PlayerChatAnimation " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Takes the message after the first '&gt;' in values[1], so "name&gt;hello" gives "hello".
        /// It then scales whichever bubble SETPOSITIONS made visible: up during 0–750 ms and back
        /// down during 4000–4500 ms of a 5000 ms run. Text with no '&gt;' throws, and the error is
        /// logged.
        /// </summary>
        public Task PlayerChatAnimation(string[] values)
        {
            try
            {
                var arr = values[1].Split('>');
                this.OBJPlayerModel.PlayerMessage = arr[1];
                Animation PlayerchatAnimation = new Animation();
                if (frmChatMsg.IsVisible)
                {
                    PlayerchatAnimation.Add(0, 0.15, new Animation((v) => this.frmChatMsg.Scale = v, 0, 1.0, Easing.CubicOut));
                    PlayerchatAnimation.Add(0.8, 0.9, new Animation((v) => this.frmChatMsg.Scale = v, 1.0, 0.0, Easing.CubicIn));
                    PlayerchatAnimation.Commit(this, "PLAYERCHATANIMATION", 16, 5000, Easing.Linear);
                }
                else
                {
                    PlayerchatAnimation.Add(0, 0.15, new Animation((v) => this.frmChatMsgLeft.Scale = v, 0, 1.0, Easing.CubicOut));
                    PlayerchatAnimation.Add(0.8, 0.9, new Animation((v) => this.frmChatMsgLeft.Scale = v, 1.0, 0.0, Easing.CubicIn));
                    PlayerchatAnimation.Commit(this, "PLAYERCHATANIMATION1", 16, 5000, Easing.Linear);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer PlayerChatAnimation " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Fills empty card frames during a hand from indices 0 to 6. Only frames still showing
        /// BLANKIMAGE are set, and values -1 and -2 are skipped, so cards already shown are never
        /// replaced or cleared here. All seven values are parsed before any card is set, so one
        /// non-numeric entry leaves every card unchanged.
        /// </summary>
        public void DrawPlayerCards(string[] PlayerCards)
        {
            try
            {
                int cardVal1 = Convert.ToInt32(PlayerCards[0]);
                int cardVal2 = Convert.ToInt32(PlayerCards[1]);
                int cardVal3 = Convert.ToInt32(PlayerCards[2]);
                int cardVal4 = Convert.ToInt32(PlayerCards[3]);
                int cardVal5 = Convert.ToInt32(PlayerCards[4]);
                int cardVal6 = Convert.ToInt32(PlayerCards[5]);
                int cardVal7 = Convert.ToInt32(PlayerCards[6]);
                if ((this.Card1.CardSource == GameTableCard.BLANKIMAGE) && cardVal1 != -1 && cardVal1 != -2)
                {

                    Card1.SetCardValue(cardVal1.ToString());
                }
                if ((this.Card2.CardSource == GameTableCard.BLANKIMAGE) && cardVal2 != -1 && cardVal2 != -2)
                {
                    Card2.SetCardValue(cardVal2.ToString());
                }
                if ((this.Card3.CardSource == GameTableCard.BLANKIMAGE) && cardVal3 != -1 && cardVal3 != -2)
                {
                    Card3.SetCardValue(cardVal3.ToString());
                }
                if ((this.Card4.CardSource == GameTableCard.BLANKIMAGE) && cardVal4 != -1 && cardVal4 != -2)
                {
                    Card4.SetCardValue(cardVal4.ToString());
                }
                if ((this.Card5.CardSource == GameTableCard.BLANKIMAGE) && cardVal5 != -1 && cardVal5 != -2)
                {
                    Card5.SetCardValue(cardVal5.ToString());
                }
                if ((this.Card6.CardSource == GameTableCard.BLANKIMAGE) && cardVal6 != -1 && cardVal6 != -2)
                {
                    Card6.SetCardValue(cardVal6.ToString());
                }
                if ((this.Card7.CardSource == GameTableCard.BLANKIMAGE) && cardVal7 != -1 && cardVal7 != -2)
                {
                    Card7.SetCardValue(cardVal7.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer DrawPlayerCards " + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Each call adds another handler that cannot be removed, so subscribing twice makes every
        /// command run twice on this seat.
        /// </summary>
        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            baseGameTable.UpdatePlayerControl += async (CmdEventArgs obj) => await BaseGameTable_UpdatePlayerControl(obj);
        }

        /// <summary>
        /// Moves the seat on the table. SETPOSITIONS and ShowAllPlayerCards read the resulting
        /// TranslationX to choose a side, so the location must be set before them.
        /// </summary>
        public void SetLocation(PlayerChipCoOrdinates Location)
        {
            try
            {
                this.TranslationX = Location.X;
                this.TranslationY = Location.Y;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCobraPlayerControl-SetLocation " + ex.Message);
            }
        }

        /// <summary>
        /// Dispatches one table command. It is handled when its seat number equals
        /// PlayerSeatPosition or is 0, the broadcast. The only command handled for other seats is
        /// SETMYASEATNUMBER, in the else branch below. Async helpers are called without awaiting
        /// them. Any exception is logged with the command name, and a completed task is returned.
        /// </summary>
        Task BaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                if (PlayerSeatPosition == e.playerSeatNo || e.playerSeatNo == 0)
                {
                    switch (e.command)
                    {
                        case "PLAYERSPOINTS":
                            // objCommandDetails[1] carries the points to show.
                            this.WinnerPointAnimation(Convert.ToInt32(e.objCommandDetails[1]));
                            break;
                        case "CLEAROPENCARDS":
                            OpenDeckCard.SetCardValue(GameCardValues.CLEARIMAGE);
                            break;

                        case "LASTCARDPICKEDFROM":
                            // A pick from the open deck shows "DOWN" and puts the card from index
                            // 2 on the open-deck frame. Any other source shows "UP".
                            if (e.objCommandDetails[0] == "OPENDECK")
                            {
                                OBJPlayerModel.PlayerLastCardPickFrom = "DOWN";
                                OpenDeckCard.SetCardValue(GameCardValues.CLEARIMAGE);
                                OpenDeckCard.SetCardValue(e.objCommandDetails[2]);
                            }
                            else { OBJPlayerModel.PlayerLastCardPickFrom = "UP"; }
                            break;

                        case "SITBACK":
                            // Only an empty, non-hidden seat is locked. A seat with a player name,
                            // or in HIDE, keeps its state.
                            if (!string.IsNullOrWhiteSpace(OBJPlayerModel.PlayerName) || PlayerControlState == PlayerState.HIDE) { break; }
                            PlayerControlState = PlayerState.NOTAVIALABLETOSEAT;
                            break;

                        case "STANDUP":
                            // Only an empty seat that is currently NOTAVIALABLETOSEAT becomes
                            // available again.
                            if (!string.IsNullOrWhiteSpace(OBJPlayerModel.PlayerName) || PlayerControlState != PlayerState.NOTAVIALABLETOSEAT) { break; }
                            PlayerControlState = PlayerState.AVIALABLETOSEAT;
                            break;

                        // Fold: plays the fold sound, subject to the same mute, open-table and
                        // active-tab checks, clears the seven face cards and the hand strength,
                        // and hides the cup. The dealer card, open-deck card, card count and
                        // points label are left as they are.
                        case "HIDECARDSFOLD":
                            try
                            {
                                if (!SettingsImplementationChanges.IsMuteGameSound && ModCommon.IsGameTableOpen && this.IsActiveTab)
                                {
                                    AnimationCLS.PlayGameSoundEffect("Fold");
                                }
                                Card1.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card2.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card3.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card4.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card5.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card6.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card7.SetCardValue(GameCardValues.CLEARIMAGE);
                            }
                            catch (Exception ex) { ModCommon.TraceLog("Error CMD HIDECARDSFOLD " + ex.Message.ToString() + ex.StackTrace); }

                            OBJPlayerModel.HandStrength = string.Empty;
                            Device.BeginInvokeOnMainThread(() => 
                            {
                                try
                                {
                                    this.OBJPlayerModel.WinnerHandStrength = string.Empty;
                                    this.OBJPlayerModel.IsVisibleWinningAnimation = false;
                                    WinningCup.Pause();
                                }
                                catch (Exception es) { }
                            });
                            break;

                        // Full end-of-hand reset: all card frames, the hand text, card count and
                        // last-pick label, the cup and the points label, and then the turn ring
                        // and timer through StartProgressBar.
                        case "HIDECARDS":
                            try
                            {
                                Card1.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card2.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card3.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card4.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card5.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card6.SetCardValue(GameCardValues.CLEARIMAGE);
                                Card7.SetCardValue(GameCardValues.CLEARIMAGE);
                                OpenDeckCard.SetCardValue(GameCardValues.CLEARIMAGE);
                                DealerCard.SetCardValue(GameCardValues.CLEARIMAGE);
                                OBJPlayerModel.HandStrength = string.Empty;
                                OBJPlayerModel.CardsInHandCount = "";
                                OBJPlayerModel.PlayerLastCardPickFrom = string.Empty;
                                Device.BeginInvokeOnMainThread(() => 
                                { 
                                    try
                                    {
                                        this.OBJPlayerModel.WinnerHandStrength = string.Empty;
                                        this.OBJPlayerModel.IsVisibleWinningAnimation = false;
                                        WinningCup.Pause();
                                        this.OBJPlayerModel.IsVisiblePlayerPoints = false;
                                        this.lblPlayerPoint.Opacity = 0;
                                        this.lblPlayerPoint.TranslationY = App.ConvertHeightPixelsToDp(100);
                                    }
                                    catch (Exception es) { }
                                });
                                this.StartProgressBar(0, false, false);
                            }
                            catch (Exception ex) { ModCommon.TraceLog("Error CMD HIDECARDS " + ex.Message.ToString() + ex.StackTrace); }
                            break;

                        case "HH":
                            // Hand strength from objCommandDetails[1] is shown only while the
                            // hide-hand-strength setting is off.
                            if (!SettingsImplementationChanges.IsHideHandStrength)
                            {
                                OBJPlayerModel.HandStrength = e.objCommandDetails[1];
                            }
                            break;

                        case "EMOJI":
                            // Index 3 names the emoji. It counts as the local player's own emoji
                            // when indices 2 and 4 parse to the same number, so "7" and "7" play
                            // the own-emoji bounce.
                            Device.BeginInvokeOnMainThread(() => PlayEmoji(e.objCommandDetails[3], Convert.ToInt32(e.objCommandDetails[2]) == Convert.ToInt32(e.objCommandDetails[4]), e.objCommandDetails));
                            break;

                        case "CLEARDETAILS":
                            // Empties the seat unless it is hidden. objCommandDetails[0] equal to
                            // "1" leaves it NOTAVIALABLETOSEAT, and any other value makes it
                            // AVIALABLETOSEAT. After that the player fields, the turn and
                            // time-bank displays, the cards, the border, the avatar, the id, the
                            // card count, the colour note and the cup are reset.
                            if (PlayerControlState == PlayerState.HIDE) { break; }
                            PlayerControlState = e.objCommandDetails[0] == "1" ? PlayerState.NOTAVIALABLETOSEAT : PlayerState.AVIALABLETOSEAT;
                            OBJPlayerModel.PlayerName = string.Empty;
                            OBJPlayerModel.PlayerDisplayName = string.Empty;
                            OBJPlayerModel.PlayerCredit = 0;
                            OBJPlayerModel.IsDealer = false;
                            OBJPlayerModel.HandStrength = string.Empty;
                            this.StartProgressBar(0, false, false);
                            this.StopTimerAnimation();
                            OpenDeckCard.SetCardValue(GameCardValues.CLEARIMAGE);
                            DealerCard.SetCardValue(GameCardValues.CLEARIMAGE);
                            this.contrlBXV.AbortAnimation("BLINKER");
                            this.contrlBXV.Animate("CONTROLBXVOPACITY", new Animation(vo => contrlBXV.Opacity = 0, 0, 1), rate: 16, length: 5, finished: (vo, cont) => { });
                            OBJPlayerModel.PlayerImageURL = GameTableCard.BLANKIMAGE;
                            OBJPlayerModel.PlayerId = 0;
                            OBJPlayerModel.CardsInHandCount = "";
                            SetColorNote(0);
                            Device.BeginInvokeOnMainThread(() => 
                            {
                                try
                                {
                                    this.OBJPlayerModel.WinnerHandStrength = string.Empty;
                                    this.OBJPlayerModel.IsVisibleWinningAnimation = false;
                                    WinningCup.Pause();
                                    this.OBJPlayerModel.IsVisiblePlayerPoints = false;
                                    this.lblPlayerPoint.Opacity = 0;
                                    this.lblPlayerPoint.TranslationY = App.ConvertHeightPixelsToDp(100);
                                }
                                catch (Exception es) { }
                            });
                            break;

                        // Fills the seat from a player record. Index 3 is the seat, 4 the name, 5
                        // the dealer flag, 6 the credit, 8 the occupied flag (true gives OCCUPIED,
                        // otherwise SEATED), 11 the VIP level, 16 the id, 17 the avatar URL and 18
                        // the card count.
                        case "SETDETAILS":
                            {
                                try
                                {
                                    PlayerControlState = Convert.ToBoolean(e.objCommandDetails[8]) ? PlayerState.OCCUPIED : PlayerState.SEATED;
                                    OBJPlayerModel.PlayerName = e.objCommandDetails[4];
                                    // When the name equals the signed-in user's email, the seat
                                    // number is also stored as MySeatNo.
                                    if (App.objMainUserViewModel.UserEmail == OBJPlayerModel.PlayerName)
                                    {
                                        OBJPlayerModel.MySeatNo = this.PlayerSeatPosition = Convert.ToInt32(e.objCommandDetails[3]);
                                    }
                                    else
                                    {
                                        this.PlayerSeatPosition = Convert.ToInt32(e.objCommandDetails[3]);
                                    }
                                    OBJPlayerModel.IsDealer = Convert.ToBoolean(e.objCommandDetails[5]);
                                    OBJPlayerModel.PlayerCredit = Convert.ToDouble(e.objCommandDetails[6]);
                                    OBJPlayerModel.PlayerVIPLevel = e.objCommandDetails[11];

                                    OBJPlayerModel.PlayerId = Convert.ToInt32(e.objCommandDetails[16]);
                                    // Other players on an anonymous table show as "ANONYM" plus
                                    // the seat, for example "ANONYM3", with the anonymous avatar.
                                    // The colour note is applied only to other players.
                                    if (OBJPlayerModel.MySeatNo != Convert.ToInt32(e.objCommandDetails[3]))
                                    {
                                        OBJPlayerModel.PlayerDisplayName = this.OBJPlayerModel.IsAnonymousTable ? "ANONYM" + e.objCommandDetails[3] : e.objCommandDetails[4];
                                        OBJPlayerModel.PlayerImageURL = this.OBJPlayerModel.IsAnonymousTable ? "Annonymus_Avatar.png" : e.objCommandDetails[17];
                                        SetColorNote(OBJPlayerModel.PlayerId);
                                    }
                                    else
                                    {
                                        OBJPlayerModel.PlayerDisplayName = e.objCommandDetails[4];
                                        OBJPlayerModel.PlayerImageURL = e.objCommandDetails[17];
                                    }
                                    // For play-money users the avatar rule is applied again
                                    // whoever sits in the seat, so on an anonymous table the
                                    // anonymous image replaces the URL set above.
                                    if (ModCommon.IsPlayMoneyUser)
                                    {
                                        OBJPlayerModel.PlayerImageURL = this.OBJPlayerModel.IsAnonymousTable ? "Annonymus_Avatar.png" : e.objCommandDetails[17];
                                    }
                                    OBJPlayerModel.CardsInHandCount = e.objCommandDetails[18];
                                }
                                catch (Exception ex)
                                {
                                    string CmdDetails = "";
                                    foreach (string s in e.objCommandDetails)
                                    {
                                        CmdDetails = CmdDetails + s + "/";
                                    }
                                    ModCommon.TraceLog($"Error PlayerControl CASH SETDETAILS CmdDetails={CmdDetails} Message={ex.Message.ToString()} StackTrace={ex.StackTrace}");
                                }
                                // A record that leaves the name or display name empty is logged in
                                // full, even when no exception occurred.
                                if (string.IsNullOrEmpty(OBJPlayerModel.PlayerDisplayName) || string.IsNullOrEmpty(OBJPlayerModel.PlayerName))
                                {
                                    string CmdDetails = "";
                                    foreach (string s in e.objCommandDetails)
                                    {
                                        CmdDetails = CmdDetails + s + "/";
                                    }
                                    ModCommon.TraceLog($"CMD PlayerControl PLAYERS SETDETAILS CmdDetails= {CmdDetails}");
                                }
                            }
                            break;
                        case "PLAYERCREDIT":
                            OBJPlayerModel.PlayerCredit = Convert.ToDouble(e.objCommandDetails[1]);
                            break;

                        case "COBRA":
                            this.StartCobraAnimationWithSound();
                            break;

                        case "FIRSTCARD":
                            try
                            {
                                // The dealer card value comes from objCommandDetails[1].
                                if (DealerCard != null)
                                {
                                    DealerCard.SetCardValue(e.objCommandDetails[1]);
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog($"CMD PlayerControl FIRSTCARD MESSAGE = {ex.Message}  , STACKSTRAC {ex.StackTrace}");
                            }
                            break;

                        // Sets the callout text and background first, then stops the turn ring,
                        // scales the callout in and out, and ends the time bank.
                        case "CALLOUT":
                            this.SetCallOutImage(e.objCommandDetails);
                            this.StartProgressBar(0, false, false);
                            this.CallOutAnimation(e.objCommandDetails[0]);
                            this.StopTimerAnimation();
                            
                            break;

                        // End of turn: the ring and time bank stop, and the end-turn sound plays
                        // under the usual mute, open-table and active-tab checks.
                        case "PLAYERSTATUS":
                            this.StartProgressBar(0, false, false);
                            this.StopTimerAnimation();
                            if (!SettingsImplementationChanges.IsMuteGameSound && ModCommon.IsGameTableOpen && this.IsActiveTab)
                            {
                                AnimationCLS.PlayGameSoundEffect("EndTurn");
                            }
                            break;

                        case "SETMYASEATNUMBER":
                            {
                                // Index 2 becomes both PlayerSeatPosition and MySeatNo on every
                                // seat control that receives the command.
                                OBJPlayerModel.MySeatNo = this.PlayerSeatPosition = Convert.ToInt32(e.objCommandDetails[2]);
                                double ScaleFactor = 108.12;
                                double Spacing = 5;
                                double spaceBetweenDeck = 50;
                                double CobraBoardWidth = 230;
                                // A positive seat number lays the seven cards out in one row, left
                                // of the board and 50 pixels apart. The start is 230/2 + 108.12/2
                                // + 5 = 174.06 pixels, so Card7 sits at -174.06, Card6 at -224.06,
                                // and so on to Card1 at -474.06, each converted to dp. The
                                // time-bank badge goes to 230/2 + 65 + 5 = 185 pixels right and 94
                                // pixels down, with the count label at 90.
                                if (OBJPlayerModel.MySeatNo > 0)
                                {
                                    var y = Math.Round(App.DisplayScaleY * 8.5, 1);
                                    Card1.DefaultY = Card2.DefaultY = Card3.DefaultY = Card4.DefaultY = Card5.DefaultY = Card6.DefaultY = Card7.DefaultY = y;

                                    Card1.DefaultX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + (ScaleFactor / 2) + Spacing) + (spaceBetweenDeck * 6))) * -1;
                                    Card2.DefaultX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + (ScaleFactor / 2) + Spacing) + (spaceBetweenDeck * 5))) * -1;
                                    Card3.DefaultX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + (ScaleFactor / 2) + Spacing) + (spaceBetweenDeck * 4))) * -1;
                                    Card4.DefaultX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + (ScaleFactor / 2) + Spacing) + (spaceBetweenDeck * 3))) * -1;
                                    Card5.DefaultX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + (ScaleFactor / 2) + Spacing) + (spaceBetweenDeck * 2))) * -1;
                                    Card6.DefaultX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + (ScaleFactor / 2) + Spacing) + (spaceBetweenDeck * 1))) * -1;
                                    Card7.DefaultX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + (ScaleFactor / 2) + Spacing) + (spaceBetweenDeck * 0)))*-1;

                                    OBJPlayerModel.TimeBankImageSource = "timer_BG.png";
                                    OBJPlayerModel.ImgExtratimeHeight = App.ConvertHeightPixelsToDp(91);
                                    OBJPlayerModel.ImgExtratimeWidth = App.ConvertWidthPixelsToDp(130);
                                    double extraTimeX = App.ConvertWidthPixelsToDp((float)(((CobraBoardWidth / 2) + 65) + Spacing));
                                    double extraTineY = App.ConvertHeightPixelsToDp(94);

                                    // TranslateTo moves the badge and the label with its default
                                    // animation rather than jumping them there.
                                    ExtraTime.TranslateTo(extraTimeX, extraTineY);
                                    lblTimeBankCount.TranslateTo(extraTimeX, App.ConvertHeightPixelsToDp(90));
                                }
                            }
                            break;
                        case "PLAYERBACK":
                            // A false flag stops the turn, the time bank and the blinker and
                            // leaves the player OCCUPIED. A true flag makes the player SEATED.
                            if (!Convert.ToBoolean(e.objCommandDetails[0]))
                            {
                                StartProgressBar(0, false, false);
                                StopTimerAnimation();
                                this.contrlBXV.AbortAnimation("BLINKER");
                                this.contrlBXV.Animate("CONTROLBXVOPACITY", new Animation(vo => contrlBXV.Opacity = 0, 0, 1), rate: 16, length: 5, finished: (vo, cont) => { });
                            }
                            PlayerControlState = Convert.ToBoolean(e.objCommandDetails[0]) ? PlayerState.SEATED : PlayerState.OCCUPIED;
                            break;

                        case "MOVEPLAYERACTION":
                            // Resets the turn, then starts a new one of objCommandDetails[5]
                            // milliseconds. The time bank count from index 4 is clamped to at
                            // least 0, so "-3" stores 0, and its display is hidden.
                            StartProgressBar(0, false, false);

                            StartProgressBar(Convert.ToInt64(e.objCommandDetails[5]), true, false);
                            OBJPlayerModel.TimeBankTimerCount = Convert.ToInt64(e.objCommandDetails[4])<0 ? 0: Convert.ToInt64(e.objCommandDetails[4]);
                            ShowHideExtraTime(false);
                            break;

                        case "PLAYERACTION":
                            // Resets, then starts a normal turn of objCommandDetails[3]
                            // milliseconds.
                            StartProgressBar(0, false, false);
                            StartProgressBar(Convert.ToInt64(e.objCommandDetails[3]), true, false);
                            break;

                        case "STOPPLAYERACTION":
                            StartProgressBar(0, false, false);
                            break;
                        case "ALLPLAYERCARDS":
                            // Clears the dealer and open-deck frames before all seven cards are
                            // laid out by ShowAllPlayerCards.
                            DealerCard.SetCardValue(GameCardValues.CLEARIMAGE);
                            OpenDeckCard.SetCardValue(GameCardValues.CLEARIMAGE);
                            ShowAllPlayerCards(Convert.ToInt32(e.objCommandDetails[1]), e.objCommandDetails);
                            break;

                        case "ACTIVATETIMEBANK":
                            // Starts the time bank. Index 1 gives the seconds, the countdown
                            // starts, and the ring runs for the same time in orange-red. For
                            // example, 10 gives a 10000 ms ring and a label counting from 10 to 0.
                            try
                            {
                            StartProgressBar(0, false, false);
                            OBJPlayerModel.TimeBankTimerCount = Convert.ToInt64(e.objCommandDetails[1]);
                            ExtraTimeAnimation();
                            StartProgressBar(OBJPlayerModel.TimeBankTimerCount * 1000, true, true);
                            }
                            catch(Exception ex)
                            {
                                ModCommon.TraceLog("Error ACTIVATETIMEBANK " + ex.Message.ToString() + ex.StackTrace);
                            }
                            break;
                        case "CHANGETHEME":
                            SetBackCardTheme();
                            break;

                        case "CHANGEFACECARDTHEME":
                            SetFaceCardTheme();
                            break;

                        case "TOURNAMENTSTRINGFORMAT":
                            try
                            {
                                // Rebinds the credit without the "0,0" format, so 1500 then shows
                                // as "1500" rather than "1,500".
                                txtPlayerCredit.SetBinding(Label.TextProperty, new Binding("OBJPlayerModel.PlayerCredit", converter: null));
                            }
                            catch (Exception mx)
                            {
                            }
                            break;
                        case "CHAT":
                            try
                            {
                                // A muted player's messages are dropped. The break leaves the
                                // switch before the message is read.
                                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(OBJPlayerModel.PlayerId))
                                {
                                    if (SettingsImplementationChanges.ObjPlayerNote[(long)OBJPlayerModel.PlayerId].IsMutePlayer)
                                        break;
                                }
                            }
                            catch(Exception ex) { }
                            var arr1 = e.objCommandDetails[1].Split('>');
                            // The text after '>' is shown unless it is the all-in notice. "//n"
                            // becomes a real line break, and both bubbles get the text before the
                            // visible one is animated.
                            if (arr1[1].Trim() != "Chat is disabled in allin")
                            {
                                OBJPlayerModel.PlayerMessage = ((String)arr1[1]).Contains("//n") ? ((String)arr1[1]).Replace("//n", "\n") : ((String)arr1[1]);
                                this.frmChatMsg.PlayerChatText = OBJPlayerModel.PlayerMessage;
                                this.frmChatMsgLeft.LeftPlayerChatText = OBJPlayerModel.PlayerMessage;

                                PlayerChatAnimation(e.objCommandDetails);
                            }
                            break;
                        case "SETPOSITIONS":
                            // Picks the chat bubble and the card fan from the seat's side. A seat
                            // at or left of centre uses the left bubble, shifted 20 when not
                            // exactly centred, and fans cards right. A seat right of centre uses
                            // the right bubble shifted -20 and fans cards left. The local player's
                            // own seat keeps the card row from SETMYASEATNUMBER.
                            float overLapOffset = 42.4f;
                            if (this.TranslationX <= 0)
                            {
                                // Single-tick animations are used here only to apply the
                                // visibility changes.
                                this.frmChatMsg.Animate("CHATRIGHTVISIBLE", new Animation((v1) => this.frmChatMsg.IsVisible = false, 0, 1), 1, 1);
                                this.frmChatMsgLeft.Animate("CHATLEFTVISIBLE", new Animation((v1) => this.frmChatMsgLeft.IsVisible = true, 0, 1), 1, 1);
                                if (this.TranslationX != 0)
                                {
                                    this.frmChatMsgLeft.Animate("CHATLEFTTRANSLATE", new Animation((v1) => this.frmChatMsgLeft.TranslationX = 20, 0, 1), 1, 1);
                                }
                                if (this.PlayerSeatPosition != OBJPlayerModel.MySeatNo)
                                {
                                    Card1.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -1;
                                    Card2.DefaultX = 0;
                                    Card3.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 1;
                                    Card4.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 2;
                                    Card5.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 3;
                                    Card6.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 4;
                                    Card7.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 5;
                                }
                            }
                            else
                            {
                                this.frmChatMsgLeft.Animate("CHATLEFTVISIBLE1", new Animation((v1) => this.frmChatMsgLeft.IsVisible = false, 0, 1), 1, 1);
                                this.frmChatMsg.Animate("CHATRIGHTVISIBLE1", new Animation((v1) => this.frmChatMsg.IsVisible = true, 0, 1), 1, 1);
                                this.frmChatMsg.Animate("CHATLEFTTRANSLATE", new Animation((v1) => this.frmChatMsg.TranslationX = -20, 0, 1), 1, 1);
                                if (this.PlayerSeatPosition != OBJPlayerModel.MySeatNo)
                                {

                                    Card1.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -5;
                                    Card2.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -4;
                                    Card3.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -3;
                                    Card4.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -2;
                                    Card5.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * -1;
                                    Card6.DefaultX = 0;
                                    Card7.DefaultX = App.ConvertWidthPixelsToDp(overLapOffset) * 1;
                                }
                            }
                            // Applies the DefaultX values on all seven cards, including the local
                            // seat whose values were left unchanged.
                            Card1.SetCardValue(GameCardValues.SETFACECARDPOS);
                            Card2.SetCardValue(GameCardValues.SETFACECARDPOS);
                            Card3.SetCardValue(GameCardValues.SETFACECARDPOS);
                            Card4.SetCardValue(GameCardValues.SETFACECARDPOS);
                            Card5.SetCardValue(GameCardValues.SETFACECARDPOS);
                            Card6.SetCardValue(GameCardValues.SETFACECARDPOS);
                            Card7.SetCardValue(GameCardValues.SETFACECARDPOS);
                            break;
                        case "MYAVATAR":
                            {
                                // objCommandDetails[2] becomes the avatar URL.
                                this.OBJPlayerModel.PlayerImageURL = ((string)e.objCommandDetails[2]).ToString();
                            }
                            break;

                        case "PLAYERCARDSINGAME":
                            // Passes the whole array, and DrawPlayerCards reads indices 0 to 6.
                            this.DrawPlayerCards(e.objCommandDetails);
                            break;
                        case "SETACTIVETAB":
                            // "1" activates the tab, and any other value deactivates it.
                            this.IsActiveTab = e.objCommandDetails[0] == "1" ? true : false;
                            break;
                        case "CARDSCOUNT":
                            // objCommandDetails[2] becomes the card-count text.
                            this.OBJPlayerModel.CardsInHandCount = e.objCommandDetails[2];
                            break;
                    }
                }
                else if (string.IsNullOrWhiteSpace(this.OBJPlayerModel.PlayerName) && e.command == "SETMYASEATNUMBER" && PlayerControlState != PlayerState.HIDE)
                {
                    PlayerControlState = PlayerState.NOTAVIALABLETOSEAT;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerControl BaseGameTable_UpdatePlayerControl CMD= "+e.command+ ex.Message.ToString() + ex.StackTrace);
            }
            return Task.CompletedTask;
        }





        #region Dispose
        /// <summary>
        /// The finalizer goes through the public Dispose, so Dispose(true) runs even during
        /// finalization.
        /// </summary>
        ~CSTCobraPlayerControl()
        {
            Dispose();  // CRITICAL - this is required to free your native resources
        }
        /// <summary>
        /// Set on the first Dispose, so later calls return at once.
        /// </summary>
        private bool disposed = false;
        // Create an unmanaged handle to your resources
        // SafeHandle is best here because CriticalFinalizerObject protects you from AppDomain unloads
        // and the CLR will no longer 'handle' your safe handle.
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);           // CRITICAL - this tells the garbage collector to not invoke finalizer (destructor); optional if there is no destructor
        }

        /// <summary>
        /// Releases only the handle. The card frames and chat bubbles are released separately by
        /// ClearMemory.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose(); // CRITICAL - But you should be checking for nulls, catch exceptions, log what you're doing, etc).  
            }

            disposed = true;
        }
        /// <summary>
        /// Disposes and drops the seven card frames and both chat bubbles, and drops the ring and
        /// the cup. After this, commands that touch those fields throw, and the catch blocks log
        /// the errors.
        /// </summary>
        public void ClearMemory()
        {
            try
            {
                this.PlayTimeProgressBar = null;
                if (this.Card1 != null)
                {
                    Card1.Dispose();
                    Card1 = null;
                }
                if (this.Card2 != null)
                {
                    Card2.Dispose();
                    Card2 = null;
                }
                if (this.Card3 != null)
                {
                    Card3.Dispose();
                    Card3 = null;
                }
                if (this.Card4 != null)
                {
                    Card4.Dispose();
                    Card4 = null;
                }
                if (this.Card5 != null)
                {
                    Card5.Dispose();
                    Card5 = null;
                }
                if (this.Card6 != null)
                {
                    Card6.Dispose();
                    Card6 = null;
                }
                if (this.Card7 != null)
                {
                    Card7.Dispose();
                    Card7 = null;
                }
                this.WinningCup = null;
                if (this.frmChatMsg != null)
                {
                    this.frmChatMsg.Dispose();
                    this.frmChatMsg = null;
                }
                if (this.frmChatMsgLeft != null)
                {
                    this.frmChatMsgLeft.Dispose();
                    this.frmChatMsgLeft = null;
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer ClearMemory " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion Dispose
    }
}
