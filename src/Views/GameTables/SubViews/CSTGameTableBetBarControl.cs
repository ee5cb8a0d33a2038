/*
 * Builds a bet-sizing control: a horizontal layout holding a column of buttons (a keypad toggle
 * icon, a plus/minus pair and a hidden numeric keypad) beside a rotated range slider whose lower
 * thumb holds the bet amount. ChangeBetBarValues loads the allowed minimum, maximum, pot, big
 * blind and street for the current action. After that, the thumb drag, plus/minus taps, keypad
 * keys, preset buttons handled by CalculateBetAmount and the all-in call all move the lower thumb.
 * Each of them reports the new amount through OnBetbarValueChange, together with the stored action
 * string. The keypad keeps its typed characters in KeyPadValues and reparses the whole string on
 * every key, while ValidateAmountAndSendToRaise clamps the result into the slider range. Slider
 * limits change on the UI thread via Device.BeginInvokeOnMainThread, so the cached minValue and
 * maxValue only catch up once that queued work has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    /// <summary>
    /// Derives from StackLayout so the button column and the slider sit side by side; the
    /// IDisposable part only covers the SafeHandle field in the Disposable region, not the child
    /// views or event subscriptions.
    /// </summary>
    class CSTGameTableBetBarControl : StackLayout, IDisposable
    {
        /// <summary>
        /// The range slider whose LowerValue is the bet amount that every input path writes and
        /// reports; it is created in AddBetBar, so every method that touches it relies on the
        /// constructor having run.
        /// </summary>
        CSTRangeSliderCommon betbar;
        /// <summary>
        /// Two-way bindable flag, false by default, that ChangeBetBarValues sets from its ispreflop
        /// argument; CalculateBetAmount reads it to choose between big-blind multiples (true) and
        /// pot fractions (false).
        /// </summary>
        static public readonly BindableProperty Betbar_IsPreFlopProperty = BindableProperty.Create("Betbar_IsPreFlop", typeof(bool), typeof(CSTGameTableBetBarControl), false, BindingMode.TwoWay);
        public bool Betbar_IsPreFlop
        {
            get => (bool)GetValue(Betbar_IsPreFlopProperty);
            set => SetValue(Betbar_IsPreFlopProperty, value);
        }

        /// <summary>
        /// Two-way bindable flag that drives IconKeyPad.IsVisible through the binding made in
        /// AddKeyBoardIcon; while it keeps its default of false the toggle icon is hidden, so the
        /// two button grids cannot be swapped.
        /// </summary>
        static public readonly BindableProperty IsVisibleKeypadProperty = BindableProperty.Create("IsVisibleKeypad", typeof(bool), typeof(CSTGameTableBetBarControl), false, BindingMode.TwoWay);
        public bool IsVisibleKeypad
        {
            get => (bool)GetValue(IsVisibleKeypadProperty);
            set => SetValue(IsVisibleKeypadProperty, value);
        }

        /// <summary>
        /// One recognizer per keypad key and per plus/minus image, created with the object so the
        /// Add methods can subscribe to them; each keypad recognizer passes a fixed key string that
        /// must match a case in KeyPadButtonPressed.
        /// </summary>
        TapGestureRecognizer Key1Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key2Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key3Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key4Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key5Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key6Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key7Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key8Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key9Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer KeyDotBtnRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer Key0Recognizer = new TapGestureRecognizer();
        TapGestureRecognizer KeyCancelBtnRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer MinusBtnRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer PlusBtnRecognizer = new TapGestureRecognizer();

        /// <summary>
        /// Vertical column built in AddBetBar that holds the keypad icon, the plus/minus grid and
        /// the keypad grid, in that order; it becomes the first child of this control and the
        /// slider the second.
        /// </summary>
        StackLayout ChildStackLayout;
        /// <summary>
        /// Visible at start; OnKeyBoardIconTapped keeps it and GridKeyBoardButtons mutually
        /// exclusive, so exactly one of the two is shown after each toggle.
        /// </summary>
        public Grid GridMinusPlusButtons;
        Image MinusButton, PlusButton, MinusPlusButtonBg;
        Label AllInLabel;

        /// <summary>
        /// Tapped handler is attached in AddKeyBoardIcon and forwards to OnKeyBoardIconTapped,
        /// which swaps the two button grids.
        /// </summary>
        private TapGestureRecognizer IconKeyBoardRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// GridKeyBoardButtons is created hidden in AddKeyBoardPanel and shown in place of the
        /// plus/minus grid when the keypad icon is tapped.
        /// </summary>
        public Grid GridKeyBoardButtons, GridAllInButton;
        Image IconKeyPad, ImgKeyBoardPanelBg, AllINImage;
        Image Img1Button, Img2Button, Img3Button, Img4Button, Img5Button;
        Image Img6Button, Img7Button, Img8Button, Img9Button, ImgDotButton;
        Image Img0Button, ImgCancelNumberButton;

        /// <summary>
        /// Characters typed on the keypad, one entry per key, joined and reparsed on each press. In
        /// this class only backspace on the last remaining entry empties it; ChangeBetBarValues
        /// leaves it untouched, so characters from an earlier action carry over unless a caller
        /// clears this public list.
        /// </summary>
        public List<String> KeyPadValues = new List<String>();
        /// <summary>
        /// minValue and maxValue are reset to 0 synchronously by ChangeBetBarValues and refilled
        /// from the slider only when its queued UI work runs; minValue is CalculateBetAmount's
        /// starting amount. PotVal is the parsed pot that postflop fractions multiply.
        /// </summary>
        float minValue = 0, maxValue = 0, playerCredit = 0, PotVal = 0;
        /// <summary>
        /// Big blind from ChangeBetBarValues; it becomes the slider StepValue, so each plus/minus
        /// tap moves one big blind, and it is the base for preflop presets.
        /// </summary>
        double BB = 0;
        /// <summary>
        /// Action string from the latest ChangeBetBarValues call, passed unchanged as the first
        /// argument of every OnBetbarValueChange raise; it stays empty until that call.
        /// </summary>
        String action = string.Empty;
        /// <summary>
        /// Converter used by the AllInLabel visibility binding, always with the converter parameter
        /// ALLINBUTTONSHOW.
        /// </summary>
        StringToBooleanConverter ObjStringToBoolConverter = new StringToBooleanConverter();
        /// <summary>
        /// Raised with the current action and the thumb's LowerValue by every input path. It is
        /// invoked without a null check, so a handler must be attached before the user interacts;
        /// otherwise the invoke throws, which is logged in most paths, dropped silently in
        /// KeyPadButtonPressed and passed to the caller from SetbetBarValues.
        /// </summary>
        public event OnBetbarValueChangeDelegate OnBetbarValueChange;

        /// <summary>
        /// The view tree is built before BindingContext is assigned; the bindings created inside
        /// AddBetBar have no context until that assignment and resolve once it runs.
        /// </summary>
        public CSTGameTableBetBarControl()
        {
            // Add BetBar Control
            AddBetBar();
            // Being its own BindingContext means a binding a page places on this control's
            // properties resolves against the control itself unless it sets an explicit Source.
            BindingContext = this;
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
            HeightRequest = App.ConvertHeightPixelsToDp(741);
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.End;
            Padding = new Thickness(0);
        }

        /// <summary>
        /// 
        /// Add bet bar
        /// </summary>
        public void AddBetBar()
        {
            // Builds the whole view tree, button column first and slider second. A second call
            // builds another column and slider and adds them beside the existing ones, and
            // subscribes the shared recognizers again, so each tap would run its handler twice.
            ChildStackLayout = new StackLayout
            {
                WidthRequest = App.ConvertWidthPixelsToDp(543),
                HeightRequest = App.ConvertHeightPixelsToDp(741),
                VerticalOptions = LayoutOptions.End,
                Spacing = 20,
            };

            // The call order fixes the column's top-to-bottom layout: icon, plus/minus grid,
            // keypad grid. AddKeyBoardIcon also adds the column to this control, which is why the
            // next two methods check Contains before adding it.
            AddKeyBoardIcon();
            AddMinusPlusButtons();
            AddKeyBoardPanel();

            // Rotated 180 degrees and showing both thumbs with their text; StepValue is not set
            // here but later, from the big blind, in ChangeBetBarValues.
            betbar = new CSTRangeSliderCommon
            {
                Rotation = 180,
                HeightRequest = App.ConvertHeightPixelsToDp(745),
                WidthRequest = App.ConvertWidthPixelsToDp(231),
                BarHeight = 13,
                MaxThumbHidden = false,
                MinThumbHidden = false,
                MaxThumbTextHidden = false,
                MinThumbTextHidden = false,
                ShowTextAboveThumbs = true,
                StepValueContinuously = true,
            };

            // Gesture to check betbar thumb scroll
            betbar.LowerValueChanged += async (sender, e) =>
            {
                // The handler is marked async but has no await, so it runs synchronously on the
                // thread that raised LowerValueChanged; any exception, including one thrown by a
                // listener, is logged rather than rethrown.
                try
                {
                    var slider = (CSTRangeSliderCommon)sender;
                    // Marks the change as a thumb drag; the plus/minus, keypad, preset and all-in
                    // paths set this shared flag to false before they move the thumb.
                    AnimationCLS.ifBetBarThumbScrolled = true;
                    var currentStepValue = betbar.StepValue;
                    var currentNormalizedLowerValue = betbar.LowerValue;
                    var normalizedUpperValue = betbar.UpperValue;
                    var currentupperValue = betbar.MaximumValue;
                    var currentlowerValue = betbar.MinimumValue;

                    // Reports the sender's LowerValue with the action string from the last
                    // ChangeBetBarValues call.
                    OnBetbarValueChange(action, slider.LowerValue);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("betbar CSTRangeSliderCommon_LowerValueChanged : " + ex.Message);
                }
            };
            // Added after ChildStackLayout, so in this horizontal layout the slider sits after the
            // button column.
            Children.Add(betbar);
        }

        /// <summary>
        /// Add All In Label
        /// </summary>
        private void AddAllInLabel()
        {
            // Label whose visibility follows AllINButtonDisplay through StringToBooleanConverter;
            // the translations and negative margins shift it outside its normal slot in the
            // column.
            AllInLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = 22,
                TranslationY = -15,
                Text = "ALLIN",
                FontSize = 20,
                Scale = 1,
                TextColor = Color.White,
                Margin = new Thickness(25, -30, -45, 20)
            };

            AllInLabel.SetBinding(IsVisibleProperty, new Binding(nameof(AllINButtonDisplay), BindingMode.Default, converter: ObjStringToBoolConverter, converterParameter: "ALLINBUTTONSHOW"));
            ChildStackLayout.Children.Add(AllInLabel);
        }

        /// <summary>
        /// Bindable wrapper over AllINButtonDisplayType, two-way and defaulting to
        /// GameActionPanel.HIDEPANEL; in this class only the AllInLabel binding reads it.
        /// </summary>
        public GameActionPanel AllINButtonDisplay
        {
            get { return (GameActionPanel)GetValue(AllINButtonDisplayType); }
            set { SetValue(AllINButtonDisplayType, value); }
        }

        public static readonly BindableProperty AllINButtonDisplayType = BindableProperty.Create("AllINButtonDisplay", typeof(GameActionPanel), typeof(CSTActionControl), GameActionPanel.HIDEPANEL, BindingMode.TwoWay, null, OnPropertyChanged);

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        /// <summary>
        /// Add Keyboard Icon
        /// </summary>
        private void AddKeyBoardIcon()
        {
            IconKeyBoardRecognizer.Tapped += (sender, e) => { OnKeyBoardIconTapped(sender, e); };

            IconKeyPad = new Image
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Source = "iconbetbarkeypad",
                Aspect = Aspect.AspectFit
            };
            // Pushed down by the same converted amount as its own height, so it sits one icon
            // height below the top of the column.
            IconKeyPad.TranslationY = App.ConvertHeightPixelsToDp(80);
            IconKeyPad.HeightRequest = App.ConvertHeightPixelsToDp(80);
            IconKeyPad.WidthRequest = App.ConvertWidthPixelsToDp(80);
            IconKeyPad.GestureRecognizers.Add(IconKeyBoardRecognizer);
            // Path-only binding, so it reads IsVisibleKeypad from the control itself once the
            // constructor sets BindingContext.
            IconKeyPad.SetBinding(IsVisibleProperty, new Binding(nameof(IsVisibleKeypad)));
            ChildStackLayout.Children.Add(IconKeyPad);
            // Adds the column to this control; AddMinusPlusButtons and AddKeyBoardPanel find it
            // already present and skip adding it again.
            Children.Add(ChildStackLayout);
        }

        /// <summary>
        /// 
        /// Add MinusPlusButtons
        /// </summary>
        private void AddMinusPlusButtons()
        {
            // Visible at start; OnKeyBoardIconTapped swaps it with GridKeyBoardButtons.
            GridMinusPlusButtons = new Grid
            {
                IsVisible = true,
                TranslationX = App.ConvertWidthPixelsToDp(20),
                TranslationY = App.ConvertHeightPixelsToDp(25),
                HeightRequest = App.ConvertHeightPixelsToDp(236),
                WidthRequest = App.ConvertWidthPixelsToDp(107),
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End

            };

            // Rows in a 45:10:45 star ratio, with plus in the top row, minus in the bottom and the
            // middle row left as a gap. Example: if the grid ends up 100 units tall the rows are
            // 45, 10 and 45.
            GridMinusPlusButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45, GridUnitType.Star) });
            GridMinusPlusButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            GridMinusPlusButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45, GridUnitType.Star) });

            GridMinusPlusButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            MinusPlusButtonBg = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = App.ConvertHeightPixelsToDp(236),
                WidthRequest = App.ConvertWidthPixelsToDp(107),
                Source = "MinusPlusBtnBg",
                Aspect = Aspect.AspectFit
            };
            // The background spans all three rows and is added first, so the buttons added after
            // it draw on top.
            Grid.SetRow(MinusPlusButtonBg, 0);
            Grid.SetRowSpan(MinusPlusButtonBg, 3);
            Grid.SetColumn(MinusPlusButtonBg, 0);
            GridMinusPlusButtons.Children.Add(MinusPlusButtonBg);

            PlusBtnRecognizer.Tapped += (sender, e) => { OnPlusBtnTapped(sender, e); };
            PlusButton = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Source = "plusdown",
                Aspect = Aspect.AspectFit
            };
            PlusButton.HeightRequest = App.ConvertHeightPixelsToDp(61);
            PlusButton.WidthRequest = App.ConvertWidthPixelsToDp(78);
            // Negative translations nudge the button up and left from its bottom-right alignment
            // in the top row.
            PlusButton.TranslationY = App.ConvertHeightPixelsToDp(5) * -1;
            PlusButton.TranslationX = App.ConvertWidthPixelsToDp(10) * -1;
            PlusButton.GestureRecognizers.Add(PlusBtnRecognizer);
            Grid.SetRow(PlusButton, 0);
            Grid.SetColumn(PlusButton, 0);
            GridMinusPlusButtons.Children.Add(PlusButton);

            MinusBtnRecognizer.Tapped += (sender, e) => { OnMinusBtnTapped(sender, e); };
            MinusButton = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "minusdown",
                Aspect = Aspect.AspectFit
            };
            MinusButton.HeightRequest = App.ConvertHeightPixelsToDp(61);
            MinusButton.WidthRequest = App.ConvertWidthPixelsToDp(78);
            // Same nudge as the plus button, applied to the vertically centred bottom row.
            MinusButton.TranslationY = App.ConvertHeightPixelsToDp(5) * -1;
            MinusButton.TranslationX = App.ConvertWidthPixelsToDp(10) * -1;
            MinusButton.GestureRecognizers.Add(MinusBtnRecognizer);
            Grid.SetRow(MinusButton, 2);
            Grid.SetColumn(MinusButton, 0);
            GridMinusPlusButtons.Children.Add(MinusButton);

            ChildStackLayout.Children.Add(GridMinusPlusButtons);
            // Only added if AddKeyBoardIcon has not already added the column.
            if (!Children.Contains(ChildStackLayout))
                Children.Add(ChildStackLayout);
        }

        /// <summary>
        /// 
        /// 
        /// Add KeyBoard Panel
        /// </summary>
        private void AddKeyBoardPanel()
        {
            // Starts hidden; the grid puts fixed 5-unit border rows and columns around a 4 by 3
            // block of equal star cells for the keys.
            GridKeyBoardButtons = new Grid
            {
                IsVisible = false,
                TranslationX = App.ConvertWidthPixelsToDp(20),
                TranslationY = App.ConvertHeightPixelsToDp(25),
                HeightRequest = App.ConvertHeightPixelsToDp(352),
                WidthRequest = App.ConvertWidthPixelsToDp(312),
                RowSpacing = 5,
                ColumnSpacing = 5,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End

            };

            // Rows 0 and 5 and columns 0 and 4 are the 5-unit borders; keys use rows 1 to 4 and
            // columns 1 to 3, giving the layout 1 2 3 / 4 5 6 / 7 8 9 / point 0 back.
            GridKeyBoardButtons.RowDefinitions.Add(new RowDefinition { Height = 5 });
            GridKeyBoardButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.3, GridUnitType.Star) });
            GridKeyBoardButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.3, GridUnitType.Star) });
            GridKeyBoardButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.3, GridUnitType.Star) });
            GridKeyBoardButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.3, GridUnitType.Star) });
            GridKeyBoardButtons.RowDefinitions.Add(new RowDefinition { Height = 5 });

            GridKeyBoardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });
            GridKeyBoardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.1, GridUnitType.Star) });
            GridKeyBoardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.1, GridUnitType.Star) });
            GridKeyBoardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.1, GridUnitType.Star) });
            GridKeyBoardButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = 5 });

            ImgKeyBoardPanelBg = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Source = "keyboardBg",
                Aspect = Aspect.Fill
            };
            // The background covers all six rows and five columns, borders included, and is added
            // first so the key images draw above it.
            Grid.SetRow(ImgKeyBoardPanelBg, 0);
            Grid.SetRowSpan(ImgKeyBoardPanelBg, 6);
            Grid.SetColumn(ImgKeyBoardPanelBg, 0);
            Grid.SetColumnSpan(ImgKeyBoardPanelBg, 5);
            GridKeyBoardButtons.Children.Add(ImgKeyBoardPanelBg);

            // Each key passes its image source name as the key code; KeyPadButtonPressed switches
            // on these exact strings, so renaming an image source means changing the matching case
            // too.
            Key1Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down1"); };
            Img1Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down1",
                Aspect = Aspect.AspectFit
            };
            Img1Button.GestureRecognizers.Add(Key1Recognizer);
            Grid.SetRow(Img1Button, 1);
            Grid.SetColumn(Img1Button, 1);
            GridKeyBoardButtons.Children.Add(Img1Button);

            Key2Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down2"); };
            Img2Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down2",
                Aspect = Aspect.AspectFit
            };
            Img2Button.GestureRecognizers.Add(Key2Recognizer);
            Grid.SetRow(Img2Button, 1);
            Grid.SetColumn(Img2Button, 2);
            GridKeyBoardButtons.Children.Add(Img2Button);

            Key3Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down3"); };
            Img3Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down3",
                Aspect = Aspect.AspectFit
            };
            Img3Button.GestureRecognizers.Add(Key3Recognizer);
            Grid.SetRow(Img3Button, 1);
            Grid.SetColumn(Img3Button, 3);
            GridKeyBoardButtons.Children.Add(Img3Button);

            Key4Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down4"); };
            Img4Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down4",
                Aspect = Aspect.AspectFit
            };
            Img4Button.GestureRecognizers.Add(Key4Recognizer);
            Grid.SetRow(Img4Button, 2);
            Grid.SetColumn(Img4Button, 1);
            GridKeyBoardButtons.Children.Add(Img4Button);

            Key5Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down5"); };
            Img5Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down5",
                Aspect = Aspect.AspectFit
            };
            Img5Button.GestureRecognizers.Add(Key5Recognizer);
            Grid.SetRow(Img5Button, 2);
            Grid.SetColumn(Img5Button, 2);
            GridKeyBoardButtons.Children.Add(Img5Button);

            Key6Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down6"); };
            Img6Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down6",
                Aspect = Aspect.AspectFit
            };
            Img6Button.GestureRecognizers.Add(Key6Recognizer);
            Grid.SetRow(Img6Button, 2);
            Grid.SetColumn(Img6Button, 3);
            GridKeyBoardButtons.Children.Add(Img6Button);

            Key7Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down7"); };
            Img7Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down7",
                Aspect = Aspect.AspectFit
            };
            Img7Button.GestureRecognizers.Add(Key7Recognizer);
            Grid.SetRow(Img7Button, 3);
            Grid.SetColumn(Img7Button, 1);
            GridKeyBoardButtons.Children.Add(Img7Button);

            Key8Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down8"); };
            Img8Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down8",
                Aspect = Aspect.AspectFit
            };
            Img8Button.GestureRecognizers.Add(Key8Recognizer);
            Grid.SetRow(Img8Button, 3);
            Grid.SetColumn(Img8Button, 2);
            GridKeyBoardButtons.Children.Add(Img8Button);

            Key9Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down9"); };
            Img9Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down9",
                Aspect = Aspect.AspectFit
            };
            Img9Button.GestureRecognizers.Add(Key9Recognizer);
            Grid.SetRow(Img9Button, 3);
            Grid.SetColumn(Img9Button, 3);
            GridKeyBoardButtons.Children.Add(Img9Button);

            // The point key adds a '.' character to the typed text.
            KeyDotBtnRecognizer.Tapped += (sender, e) => { KeyPadButtonPressed("pointdown"); };
            ImgDotButton = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "pointdown",
                Aspect = Aspect.AspectFit
            };
            ImgDotButton.GestureRecognizers.Add(KeyDotBtnRecognizer);
            Grid.SetRow(ImgDotButton, 4);
            Grid.SetColumn(ImgDotButton, 1);
            GridKeyBoardButtons.Children.Add(ImgDotButton);

            Key0Recognizer.Tapped += (sender, e) => { KeyPadButtonPressed("down0"); };
            Img0Button = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "down0",
                Aspect = Aspect.AspectFit
            };
            Img0Button.GestureRecognizers.Add(Key0Recognizer);
            Grid.SetRow(Img0Button, 4);
            Grid.SetColumn(Img0Button, 2);
            GridKeyBoardButtons.Children.Add(Img0Button);

            // Backspace key; KeyPadButtonPressed removes the last typed character for it.
            KeyCancelBtnRecognizer.Tapped += (sender, e) => { KeyPadButtonPressed("backdown"); };
            ImgCancelNumberButton = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "backdown",
                Aspect = Aspect.AspectFit
            };
            ImgCancelNumberButton.GestureRecognizers.Add(KeyCancelBtnRecognizer);
            Grid.SetRow(ImgCancelNumberButton, 4);
            Grid.SetColumn(ImgCancelNumberButton, 3);
            GridKeyBoardButtons.Children.Add(ImgCancelNumberButton);

            ChildStackLayout.Children.Add(GridKeyBoardButtons);
            if (!Children.Contains(ChildStackLayout))
                Children.Add(ChildStackLayout);
        }

        /// <summary>
        /// On KeyBoard Icon Tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnKeyBoardIconTapped(object sender, EventArgs e)
        {
            try
            {
                // Swaps which grid is shown; the keypad's typed characters are kept while it is
                // hidden. Exceptions are swallowed without logging.
                if (GridMinusPlusButtons.IsVisible == true)
                {
                    GridMinusPlusButtons.IsVisible = false;
                    GridKeyBoardButtons.IsVisible = true;
                }
                else
                {
                    GridMinusPlusButtons.IsVisible = true;
                    GridKeyBoardButtons.IsVisible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// On Minus Btn Tapped
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        async void OnMinusBtnTapped(object s, EventArgs e)
        {
            try 
            {
                // Being async void, an exception here cannot reach the caller, so the whole body
                // sits in the try. The two awaited 100 ms scale steps make a press effect, and the
                // bet changes only after both finish, about 200 ms after the tap.
                await MinusButton.ScaleTo(0.95, 100);
                await MinusButton.ScaleTo(1, 100);
                // Marks the change as not coming from a thumb drag.
                AnimationCLS.ifBetBarThumbScrolled = false;
                // At or below the minimum nothing changes and no event is raised.
                if (betbar.LowerValue > betbar.MinimumValue)
                {
                    // Steps down by one StepValue, the big blind, and clamps to the minimum.
                    // Example: min 2, step 1, thumb at 2.5 gives 1.5, which is below 2, so the
                    // thumb goes to 2.
                    float presentLowerValue = (float)betbar.LowerValue - (float)betbar.StepValue;
                    if (presentLowerValue < betbar.MinimumValue)
                    {
                        betbar.LowerValue = betbar.MinimumValue;
                    }
                    else
                    {
                        betbar.LowerValue = presentLowerValue;
                    }
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace; the animation awaits are inside the try, so a
                // failure there is logged too.
                ModCommon.TraceLog("Error CSTBetBarControl OnMinusBtnClicked " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// On Plus Btn Tapped
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        async void OnPlusBtnTapped(object s, EventArgs e)
        {
            try
            {
                // Same press effect as the minus button: the amount moves only after both 100 ms
                // scale steps finish.
                await PlusButton.ScaleTo(0.95, 100);
                await PlusButton.ScaleTo(1, 100);
                AnimationCLS.ifBetBarThumbScrolled = false;
                // At or above the maximum nothing changes and no event is raised.
                if (betbar.LowerValue < betbar.MaximumValue)
                {
                    // Steps up by one StepValue and clamps to the maximum. Example: max 50, step
                    // 1, thumb at 49.5 gives 50.5, so the thumb goes to 50.
                    float presentLowerValue = (float)betbar.LowerValue + (float)betbar.StepValue;
                    if (presentLowerValue > betbar.MaximumValue)
                    {
                        betbar.LowerValue = betbar.MaximumValue;
                    }
                    else
                    {
                        betbar.LowerValue = presentLowerValue;
                    }
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTBetBarControl OnMinusBtnClicked " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// ResetBetbar
        /// </summary>
        public void ResetBetbar()
        {
            try
            {
                // Clears only recognizers attached to this control itself; those on the icon,
                // plus/minus and key images stay attached.
                GestureRecognizers.Clear();
                // Then sets the slider's NormalizedValue to 0; KeyPadValues, the cached limits and
                // the action string are left as they are.
                betbar.NormalizedValue = 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(" Error Betbarcontrol ResetBetbar" + ex.Message);
            }
        }

        /// <summary>
        /// Change Bet bar values
        /// </summary>
        /// <param name="ActionType"></param>
        /// <param name="objActionValues"></param>
        public void ChangeBetBarValues(string ActionType, string objActionValues, string potValue, bool ispreflop, double BigBlind, string stakeType, string PlayerCredit)
        {
            try
            {
                // Cached values are reset first, so if parsing below throws, the outer catch logs
                // it and they stay 0; minValue and maxValue stay 0 in any case until the queued UI
                // work runs.
                minValue = 0;
                playerCredit = 0;
                PotVal = 0;
                maxValue = 0;
                Betbar_IsPreFlop = ispreflop;
                action = ActionType;
                PotVal = (float)Convert.ToDouble(potValue);
                BB = BigBlind;
                playerCredit = (float)Convert.ToDouble(PlayerCredit);

                // Slider updates are queued on the main thread and run after this method returns,
                // so a caller that reads minValue, maxValue or the slider right after this call
                // may still see earlier values. Exceptions inside the queued work go to the inner
                // catch, not the outer one.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Stake type BL hides the whole control and skips every slider update,
                        // StepValue included; this method only ever sets IsVisible to false.
                        if (stakeType == "BL")
                        {
                            this.IsVisible = false;
                        }
                        else
                        {
                            // objActionValues is a comma-separated list; a null list skips the
                            // switch but still sets StepValue and refreshes minValue and maxValue
                            // from the slider's current limits.
                            if (objActionValues != null)
                            {
                                var values = objActionValues.Split(',');
                                float val;
                                // Action types not listed here leave the slider limits as they
                                // were.
                                switch (ActionType)
                                {
                                    // The first entry becomes both the minimum and the thumb
                                    // position, the second the maximum and upper value. Example:
                                    // '2,50' gives a range of 2 to 50 with the thumb at 2.
                                    case "F,K,R":
                                        //F,K,R
                                        if (values.Length > 0)
                                        {
                                            if (float.TryParse(values[0], NumberStyles.Any, App.CustCultureInfo, out val))
                                            {
                                                betbar.MinimumValue = val;
                                                betbar.LowerValue = val;
                                            }
                                            else
                                            {
                                                betbar.MinimumValue = (float)Convert.ToDouble(values[0]);
                                                betbar.LowerValue = (float)Convert.ToDouble(values[0]);
                                            }
                                            if (float.TryParse(values[1], NumberStyles.Any, App.CustCultureInfo, out val))
                                            {
                                                // In the chained assignment MaximumValue is set
                                                // first and the same value then goes to UpperValue.
                                                betbar.UpperValue = betbar.MaximumValue = val;
                                            }
                                            else
                                            {
                                                betbar.UpperValue = betbar.MaximumValue = (float)Convert.ToDouble(values[1]);
                                            }
                                        }
                                        break;
                                    // The first entry is skipped here; the second supplies minimum
                                    // and thumb, the third the maximum. Example: 'x,4,80' gives a
                                    // range of 4 to 80 with the thumb at 4.
                                    case "F,L,R":
                                        //F,L,R
                                        if (values.Length > 1)
                                        {
                                            if (float.TryParse(values[1], NumberStyles.Any, App.CustCultureInfo, out val))
                                            {
                                                betbar.MinimumValue = val;
                                                betbar.LowerValue = val;
                                            }
                                            else
                                            {
                                                betbar.MinimumValue = (float)Convert.ToDouble(values[1]);
                                                betbar.LowerValue = (float)Convert.ToDouble(values[1]);
                                            }
                                            if (float.TryParse(values[2], NumberStyles.Any, App.CustCultureInfo, out val))
                                            {
                                                betbar.UpperValue = betbar.MaximumValue = val;
                                            }
                                            else
                                            {
                                                betbar.UpperValue = betbar.MaximumValue = (float)Convert.ToDouble(values[2]);
                                            }
                                        }
                                        break;
                                    // This action type hides the control instead of changing the
                                    // range.
                                    case "F,L":
                                        // F,L
                                        this.IsVisible = false;
                                        break;
                                    // Same mapping as F,K,R: first entry is the minimum and thumb,
                                    // second is the maximum.
                                    case "F,K,B":
                                        // F,K,B
                                        if (values.Length > 0)
                                        {
                                            if (float.TryParse(values[0], NumberStyles.Any, App.CustCultureInfo, out val))
                                            {
                                                betbar.MinimumValue = val;
                                                betbar.LowerValue = val;
                                            }
                                            else
                                            {
                                                betbar.MinimumValue = (float)Convert.ToDouble(values[0]);
                                                betbar.LowerValue = (float)Convert.ToDouble(values[0]);
                                            }
                                            if (float.TryParse(values[1], NumberStyles.Any, App.CustCultureInfo, out val))
                                            {
                                                betbar.UpperValue = betbar.MaximumValue = val;
                                            }
                                            else
                                            {
                                                betbar.UpperValue = betbar.MaximumValue = (float)Convert.ToDouble(values[1]);
                                            }
                                        }
                                        break;
                                }

                            }
                            // The step is the big blind for every action type; with a BigBlind of
                            // 0 the plus and minus buttons leave the thumb where it is but still
                            // raise the event.
                            betbar.StepValue = (float)BB;
                            // Caches the limits for CalculateBetAmount; skipped when the switch
                            // throws, leaving them at 0.
                            minValue = betbar.MinimumValue;
                            maxValue = betbar.MaximumValue;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The inner log includes the action type and raw values, so the failing
                        // input can be traced.
                        ModCommon.TraceLog("BetBarControl ChangeBetBarValues" + "[INNER] :  ActionType = '" + ActionType + "'  ActionValues= '" + objActionValues
                                                    + "'  :" + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("BetBarControl ChangeBetBarValues" + " : " + ex.Message);
            }
        }

        /// <summary>
        /// ButtonType is 'index,kind'. The amount starts at minValue, so a kind or index that
        /// matches nothing usually leaves the thumb in place and still reports the current
        /// LowerValue at the end.
        /// </summary>
        public void CalculateBetAmount(string ButtonType, double ButtonValue)
        {
            try
            {
                AnimationCLS.ifBetBarThumbScrolled = false;
                double BetAmount = minValue;
                // Preflop presets are big-blind multiples; postflop presets are pot fractions.
                if (Betbar_IsPreFlop)
                {
                    // A ButtonType without a comma makes ValueType[1] throw; the catch logs it and
                    // no event is raised.
                    string[] ValueType = ButtonType.Split(',');
                    if (ValueType[1] == "BB")
                    {
                        // Multiplies the big blind by the configured preflop setting for the index
                        // and rounds to two decimals. Example: BB 0.5 with PreRange3 set to '3'
                        // gives 1.5.
                        if (ValueType[0] == "4")
                        {
                            BetAmount = Math.Round(Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange4)), 2);
                            betbar.LowerValue = (float)BetAmount;
                        }
                        else if (ValueType[0] == "3")
                        {
                            BetAmount = Math.Round(Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange3)), 2);
                            betbar.LowerValue = (float)BetAmount;
                        }
                        else if (ValueType[0] == "2")
                        {
                            BetAmount = Math.Round(Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange2)), 2);
                            betbar.LowerValue = (float)BetAmount;
                        }
                        else if (ValueType[0] == "1")
                        {
                            BetAmount = Math.Round(Convert.ToDouble(BB * (float)Convert.ToDouble(SettingsImplementationChanges.PreRange1)), 2);
                            betbar.LowerValue = (float)BetAmount;
                        }
                    }
                    else if (ValueType[1] == "Min")
                    {
                        // 'Min' puts the thumb on the slider minimum.
                        BetAmount = betbar.MinimumValue;
                        betbar.LowerValue = (float)BetAmount;
                    }
                }
                else
                {
                    string[] ValueType = ButtonType.Split(',');
                    // Postflop kinds are checked by separate ifs on distinct strings, so at most
                    // one applies. Example for 2/3: a pot of 30 gives 30 × 0.66 = 19.8.
                    if (ValueType[1] == "1/2")
                    {
                        BetAmount = Math.Round(Convert.ToDouble(PotVal * 0.50), 2);
                        betbar.LowerValue = (float)BetAmount;
                    }
                    if (ValueType[1] == "2/3")
                    {
                        BetAmount = Math.Round(Convert.ToDouble(PotVal * 0.66), 2);
                        betbar.LowerValue = (float)BetAmount;
                    }
                    if (ValueType[1] == "3/4")
                    {
                        BetAmount = Math.Round(Convert.ToDouble(PotVal * 0.75), 2);
                        betbar.LowerValue = (float)BetAmount;
                    }
                    // '%' uses the configured postflop percentage for the index; an index outside
                    // 1 to 4 leaves it at 0, giving an amount of 0 that the clamp below raises to
                    // the minimum when that is above 0.
                    if (ValueType[1] == "%")
                    {
                        float Percentage = 0;

                        if (ValueType[0] == "4")
                        {
                            Percentage = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange4);
                        }
                        else if (ValueType[0] == "3")
                        {
                            Percentage = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange3);
                        }
                        else if (ValueType[0] == "2")
                        {
                            Percentage = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange2);
                        }
                        else if (ValueType[0] == "1")
                        {
                            Percentage = (float)Convert.ToDouble(SettingsImplementationChanges.PostRange1);
                        }

                        // Example: a pot of 40 with PostRange2 set to '50' gives 40 × 0.5 = 20.
                        BetAmount = Math.Round(Convert.ToDouble(PotVal * (Percentage / 100)), 2);
                        betbar.LowerValue = (float)BetAmount;
                    }
                    if (ValueType[1] == "Min")
                    {
                        BetAmount = betbar.MinimumValue;
                        betbar.LowerValue = (float)BetAmount;
                    }
                }

                // Final clamp into the slider range; each branch raises OnBetbarValueChange, the
                // first two with the clamped value and the last with the thumb's current
                // LowerValue. Example: min 2, max 50 and a pot of 120 with 1/2 gives 60, so the
                // thumb goes to 50.
                if (BetAmount < betbar.MinimumValue)
                {
                    BetAmount = betbar.MinimumValue;
                    betbar.LowerValue = (float)BetAmount;
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
                else if (BetAmount > betbar.MaximumValue)
                {
                    BetAmount = betbar.MaximumValue;
                    betbar.LowerValue = (float)BetAmount;
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
                else
                {
                    OnBetbarValueChange(action, betbar.LowerValue);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("BetBarControl CalculateBetAmount : " + ex.Message);
            }
        }

        /// <summary>
        /// Ignores its arguments and moves the thumb to the slider maximum rounded to two decimals,
        /// then reports it. Example: a float maximum of 87.256 is reported as about 87.26.
        /// </summary>
        public void CalculateBetAmountForAllIn(string ButtonType, double ButtonValue)
        {
            try
            {
                AnimationCLS.ifBetBarThumbScrolled = false;
                float BetAmount = (float)Math.Round(Convert.ToDouble(betbar.MaximumValue), 2);
                betbar.LowerValue = BetAmount;
                OnBetbarValueChange(action, betbar.LowerValue);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("BetBarControl CalculateBetAmountForAllIn : " + ex.Message);
            }
        }
        /// <summary>
        /// Parses with float.Parse in the current culture and no catch, so a malformed string
        /// throws to the caller; a valid one is clamped and reported by
        /// ValidateAmountAndSendToRaise, after the thumb first takes the raw value.
        /// </summary>
        public void SetbetBarValues(string value)
        {
            betbar.LowerValue = float.Parse(value);
            ValidateAmountAndSendToRaise(betbar.LowerValue);
        }

        /// <summary>
        /// Every key rebuilds the whole number from KeyPadValues instead of adjusting the last
        /// value. Example with min 2 and max 50: typing 1 gives '1', shown clamped to 2; then 5
        /// gives '15', reported as 15. The list keeps the raw characters even while the slider
        /// shows a clamped value.
        /// </summary>
        private void KeyPadButtonPressed(string KeyPadBtnValue)
        {
            try
            {
                // Marks the change as not coming from a thumb drag.
                AnimationCLS.ifBetBarThumbScrolled = false;
                float parsedDecimalVal;
                switch (KeyPadBtnValue)
                {
                    case "down1":
                        KeyPadValues.Add("1");
                        // Tries App.CustCultureInfo with NumberStyles.Any first, then float.Parse
                        // in the current culture; if both fail, the exception lands in the empty
                        // catch, so the character stays in the list and nothing is reported.
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down2":
                        KeyPadValues.Add("2");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down3":
                        KeyPadValues.Add("3");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down4":
                        KeyPadValues.Add("4");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down5":
                        KeyPadValues.Add("5");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down6":
                        KeyPadValues.Add("6");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down7":
                        KeyPadValues.Add("7");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down8":
                        KeyPadValues.Add("8");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down9":
                        KeyPadValues.Add("9");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "down0":
                        KeyPadValues.Add("0");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "pointdown":
                        KeyPadValues.Add(".");
                        if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                        {
                            betbar.LowerValue = parsedDecimalVal;
                        }
                        else
                        {
                            betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                        }
                        ValidateAmountAndSendToRaise(betbar.LowerValue);
                        break;
                    case "backdown":
                        // Backspace with two or more characters removes the last one and reparses;
                        // with exactly one it empties the list but leaves the thumb and raises no
                        // event; with none it does nothing.
                        if (KeyPadValues.Count > 1)
                        {
                            KeyPadValues.RemoveAt(KeyPadValues.Count - 1);
                            if (float.TryParse(string.Join("", KeyPadValues), NumberStyles.Any, App.CustCultureInfo,
                            out parsedDecimalVal))
                            {
                                betbar.LowerValue = parsedDecimalVal;
                            }
                            else
                            {
                                betbar.LowerValue = float.Parse(string.Join("", KeyPadValues));
                            }
                            ValidateAmountAndSendToRaise(betbar.LowerValue);
                        }
                        else if (KeyPadValues.Count == 1)
                        {
                            KeyPadValues.Clear();
                        }
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clamps an amount into the slider range and raises OnBetbarValueChange exactly once. It
        /// has no catch of its own, so exceptions reach the caller. Example with min 2 and max 50:
        /// 60 becomes 50, 1 becomes 2, 20 stays 20.
        /// </summary>
        private void ValidateAmountAndSendToRaise(float enteredBetAmount)
        {

            // Strictly inside the range keeps the amount as entered.
            if (enteredBetAmount > betbar.MinimumValue && enteredBetAmount < betbar.MaximumValue)
            {
                betbar.LowerValue = enteredBetAmount;
                OnBetbarValueChange(action, betbar.LowerValue);
            }
            else if (enteredBetAmount >= betbar.MaximumValue)
            {
                // The maximum itself lands here as well as anything above it.
                betbar.LowerValue = betbar.MaximumValue;
                OnBetbarValueChange(action, betbar.LowerValue);
            }
            else if (enteredBetAmount < betbar.MinimumValue)
            {
                betbar.LowerValue = betbar.MinimumValue;
                OnBetbarValueChange(action, betbar.LowerValue);
            }
            else
            {
                // Reached when the amount equals the minimum exactly, since every other ordered
                // case is handled above.
                betbar.LowerValue = enteredBetAmount;
                OnBetbarValueChange(action, betbar.LowerValue);
            }
        }

        #region Disposable
        /// <summary>
        /// Runs the same Dispose path as an explicit call; after an explicit Dispose,
        /// SuppressFinalize stops this finalizer from running.
        /// </summary>
        ~CSTGameTableBetBarControl()
        {
            Dispose();
        }
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle set to false, so disposing it closes no
        /// operating-system handle.
        /// </summary>
        private SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// Set once Dispose(bool) has run, making later calls return at once.
        /// </summary>
        private bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes only the handle field; the slider, child views, recognizers and event
        /// subscribers are not touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion
    }
}
