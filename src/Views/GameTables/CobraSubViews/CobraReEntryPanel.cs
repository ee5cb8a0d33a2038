/*
 * Builds a fixed-size re-entry confirmation popup from Xamarin.Forms grids, images and labels, and
 * turns the player's Accept or Reject tap into a one-word command raised through PopupCommand. The
 * constructor makes the panel its own binding context and lays out an outer grid with thin
 * margins. AddBaseGrid then builds the inner content grid, whose labels and buttons bind by name
 * to the panel's own bindable properties. A tap turns off IsEnabledBtns, which disables both
 * buttons, before the command is raised; ShowReenntryPanel and HideReentryPanel set IsPanelVisible
 * and turn the buttons back on. Exceptions in construction and in the handlers are written to the
 * trace log and not rethrown.
 */
using System;
using Microsoft.Win32.SafeHandles;
using TouchEffect;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    /// <summary>
    /// Implements IDisposable only to release the handle field declared at the end of the class;
    /// the visual children are not disposed here.
    /// </summary>
    public class CobraReEntryPanel : Xamarin.Forms.Grid, System.IDisposable
    {
        /// <summary>
        /// Inner content grid placed in the centre cell of the outer grid; every image, label and
        /// button is a child of it, not of the panel itself.
        /// </summary>
        Xamarin.Forms.Grid BaseGrid;

        /// <summary>
        /// Background spans the whole content grid, while the header image covers only its top row.
        /// </summary>
        Image PopupBackgroundImage;
        Image PopupHeaderImage;

        /// <summary>
        /// Each label gets its text from a binding set up in AddBaseGrid rather than by direct
        /// assignment, so setting the matching panel property updates the label.
        /// </summary>
        BraroDex.NativeControls.NativeLabel lblHeaderText;
        BraroDex.NativeControls.NativeLabel lblMessage;
        BraroDex.NativeControls.NativeLabel lblReEntryAmount;
        BraroDex.NativeControls.NativeLabel lblMinimumPoints;
        BraroDex.NativeControls.NativeLabel lblStartingPoints;

        /// <summary>
        /// Action buttons whose Completed events run the two command handlers.
        /// </summary>
        BraroDex.Views.ActionButton.SubmitImage BtnAccept;
        BraroDex.Views.ActionButton.SubmitImage BtnReject;

        // Boolean panel visibility property
        public static readonly BindableProperty IsPanelVisibleProperty =
            BindableProperty.Create(propertyName: "IsPanelVisible",
                                    returnType: typeof(bool),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: false, BindingMode.TwoWay);

        // Boolean panel's touch view enabling or disabling
        public static readonly BindableProperty IsEnabledBtnsProperty =
            BindableProperty.Create(propertyName: "IsEnabledBtns",
                                    returnType: typeof(bool),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: true, BindingMode.TwoWay);

        // Panel header text
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(propertyName: "HeaderText",
                                    returnType: typeof(string),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: "Re-Entry", BindingMode.TwoWay);

        // Re-entry message text
        public static readonly BindableProperty ReEntryMessageProperty =
            BindableProperty.Create(propertyName: "ReEntryMessage",
                                    returnType: typeof(string),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: "Do you want to Re-Enter?", BindingMode.TwoWay);

        /// <summary>
        /// Chooses which pair of command strings the buttons send: NEWPLAYERACCEPT and
        /// NEWPLAYERREJECT when true, CONFORMREENTRY and CANCLEREENTRY when false.
        /// </summary>
        public static readonly BindableProperty IsNewPlayerReentryProperty =
            BindableProperty.Create(propertyName: "IsNewPlayerReentry",
                                    returnType: typeof(bool),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: false, BindingMode.TwoWay);

        /// <summary>
        /// Free text for the amount line in row 2, shown as given with no formatting; it defaults
        /// to an empty string, so that row starts out blank.
        /// </summary>
        public static readonly BindableProperty ReEntryTextProperty =
            BindableProperty.Create(propertyName: "ReEntryText",
                                    returnType: typeof(string),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: "", BindingMode.TwoWay);

        /// <summary>
        /// Backing property for StartingPoints. Like every property here its default binding mode
        /// is TwoWay, so a value bound from outside also receives changes made on the panel.
        /// </summary>
        public static readonly BindableProperty _StartingPoints =
            BindableProperty.Create(propertyName: "StartingPoints",
                                    returnType: typeof(double),
                                    declaringType: typeof(CobraWinnerPanel),
                                    defaultValue: 0.0, BindingMode.TwoWay);

        /// <summary>
        /// Backing property for MinPoints; the row 3 label shows it formatted with N0, so
        /// fractional values appear rounded to whole numbers.
        /// </summary>
        public static readonly BindableProperty _MinPoints =
            BindableProperty.Create(propertyName: "MinPoints",
                                    returnType: typeof(double),
                                    declaringType: typeof(CobraWinnerPanel),
                                    defaultValue: 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The default text comes from the translation lookup for lblAccept and is evaluated once,
        /// when the class's static fields are initialized, not each time a panel is created.
        /// </summary>
        public static readonly BindableProperty AcceptBtnTextProperty =
            BindableProperty.Create(propertyName: "AcceptBtnText",
                                    returnType: typeof(string),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: App.translateExtension.TranslateTextValue("lblAccept"), BindingMode.TwoWay);

        /// <summary>
        /// Same one-time translation lookup as the accept text, using lblReject.
        /// </summary>
        public static readonly BindableProperty RejectBtnTextProperty =
            BindableProperty.Create(propertyName: "RejectBtnText",
                                    returnType: typeof(string),
                                    declaringType: typeof(CobraReEntryPanel),
                                    defaultValue: App.translateExtension.TranslateTextValue("lblReject"), BindingMode.TwoWay);

        /// <summary>
        /// Raised with a single-element string array naming the chosen action; when no handler is
        /// attached, nothing is sent.
        /// </summary>
        public event BraroDex.Views.PopupCommandDelegate PopupCommand;

        /// <summary>
        /// Never throws: any exception is logged and the panel is left in whatever state it had
        /// reached.
        /// </summary>
        public CobraReEntryPanel()
        {
            try
            {

                // The bindings created in AddBaseGrid use plain property names, so they resolve
                // against this panel's own bindable properties.
                BindingContext = this;
                this.RowSpacing = 0;
                this.ColumnSpacing = 0;

                // Outer layout: a 750-pixel content row between two 5-pixel rows, each converted
                // to device-independent units by App.
                this.RowDefinitions.Insert(0, new RowDefinition { Height = App.ConvertHeightPixelsToDp(5) });
                this.RowDefinitions.Insert(1, new RowDefinition { Height = App.ConvertHeightPixelsToDp(750) });
                this.RowDefinitions.Insert(2, new RowDefinition { Height = App.ConvertHeightPixelsToDp(5) });

                // Columns mirror the rows: a 620-pixel content column between two 5-pixel margins.
                this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = App.ConvertWidthPixelsToDp(5) });
                this.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = App.ConvertWidthPixelsToDp(620) });
                this.ColumnDefinitions.Insert(2, new ColumnDefinition { Width = App.ConvertWidthPixelsToDp(5) });

                AddBaseGrid();

            }
            catch (System.Exception ex)
            {
                // The message and stack trace are logged and the exception is swallowed, so the
                // caller receives a panel built only up to the failing step.
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraWattingPlayersPanel : " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Public, but the constructor already calls it once; a second call would build another
        /// content grid, attach new button handlers and add it on top of the first.
        /// </summary>
        public void AddBaseGrid()
        {
            try
            {
                BaseGrid = new Xamarin.Forms.Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Cell (1,1) of the outer grid is the content area inside the margins.
                Xamarin.Forms.Grid.SetRow(BaseGrid, 1);
                Xamarin.Forms.Grid.SetColumn(BaseGrid, 1);

                // Row use: 0 header, 1 spacer, 2 to 4 the three info lines, 5 the message, 6 the
                // buttons.
                BaseGrid.RowDefinitions.Insert(0, new RowDefinition { Height = App.ConvertHeightPixelsToDp(125) });
                BaseGrid.RowDefinitions.Insert(1, new RowDefinition { Height = App.ConvertHeightPixelsToDp(15) });
                BaseGrid.RowDefinitions.Insert(2, new RowDefinition { Height = App.ConvertHeightPixelsToDp(80) });
                BaseGrid.RowDefinitions.Insert(3, new RowDefinition { Height = App.ConvertHeightPixelsToDp(80) });
                BaseGrid.RowDefinitions.Insert(4, new RowDefinition { Height = App.ConvertHeightPixelsToDp(80) });
                // The only star-sized row, so it takes whatever height the fixed rows leave; the
                // converted 200 acts as a star weight and has no effect while no other row is
                // star-sized.
                BaseGrid.RowDefinitions.Insert(5, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(200), GridUnitType.Star) });
                BaseGrid.RowDefinitions.Insert(6, new RowDefinition { Height = App.ConvertHeightPixelsToDp(125) });

                // Star weights 1:49:49:1 split the width into hundredths; for example, a
                // 300-unit-wide grid gives columns of 3, 147, 147 and 3, and the two buttons sit
                // in the middle pair.
                BaseGrid.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(49, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(49, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(3, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Added first so it is drawn behind every child added later; Aspect.Fill stretches
                // it over all seven rows and four columns whatever its aspect ratio.
                PopupBackgroundImage = new Image()
                {
                    Source = BraroDex.UtilityClasses.AnimationCLS.Icon_PopupBackground,
                    Aspect = Xamarin.Forms.Aspect.Fill
                };
                Xamarin.Forms.Grid.SetRow(PopupBackgroundImage, 0);
                Xamarin.Forms.Grid.SetRowSpan(PopupBackgroundImage, 7);
                Xamarin.Forms.Grid.SetColumn(PopupBackgroundImage, 0);
                Xamarin.Forms.Grid.SetColumnSpan(PopupBackgroundImage, 4);
                this.BaseGrid.Children.Add(PopupBackgroundImage);

                // Stretched across the top row only, underneath the header text that is added
                // next.
                PopupHeaderImage = new Image()
                {
                    Source = BraroDex.UtilityClasses.AnimationCLS.Icon_PopupHeader,
                    Aspect = Xamarin.Forms.Aspect.Fill
                };
                Xamarin.Forms.Grid.SetRow(PopupHeaderImage, 0);
                Xamarin.Forms.Grid.SetColumn(PopupHeaderImage, 0);
                Xamarin.Forms.Grid.SetColumnSpan(PopupHeaderImage, 4);
                this.BaseGrid.Children.Add(PopupHeaderImage);

                lblHeaderText = new BraroDex.NativeControls.NativeLabel()
                {
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize18,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                // Header text follows HeaderText, which defaults to Re-Entry.
                lblHeaderText.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("HeaderText"));
                Xamarin.Forms.Grid.SetRow(lblHeaderText, 0);
                Xamarin.Forms.Grid.SetColumn(lblHeaderText, 0);
                Xamarin.Forms.Grid.SetColumnSpan(lblHeaderText, 4);
                this.BaseGrid.Children.Add(lblHeaderText);

                lblReEntryAmount = new BraroDex.NativeControls.NativeLabel()
                {
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize15,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                lblReEntryAmount.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("ReEntryText"));
                Xamarin.Forms.Grid.SetRow(lblReEntryAmount, 2);
                Xamarin.Forms.Grid.SetColumn(lblReEntryAmount, 1);
                // Rows 2 to 4 each span the two middle columns, so the text centres between the
                // thin edge columns.
                Xamarin.Forms.Grid.SetColumnSpan(lblReEntryAmount, 2);
                this.BaseGrid.Children.Add(lblReEntryAmount);

                lblMinimumPoints = new BraroDex.NativeControls.NativeLabel()
                {
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize15,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                // The N0 format turns MinPoints 1500.0 into Min Points : 1,500 in a culture that
                // groups digits with commas.
                lblMinimumPoints.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("MinPoints", stringFormat: "Min Points : {0:N0}"));
                Xamarin.Forms.Grid.SetRow(lblMinimumPoints, 3);
                Xamarin.Forms.Grid.SetColumn(lblMinimumPoints, 1);
                Xamarin.Forms.Grid.SetColumnSpan(lblMinimumPoints, 2);
                this.BaseGrid.Children.Add(lblMinimumPoints);

                lblStartingPoints = new BraroDex.NativeControls.NativeLabel()
                {
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize15,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                // Same N0 format for StartingPoints; the text refreshes whenever the property
                // changes.
                lblStartingPoints.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("StartingPoints", stringFormat: "Starting Points : {0:N0}"));
                Xamarin.Forms.Grid.SetRow(lblStartingPoints, 4);
                Xamarin.Forms.Grid.SetColumn(lblStartingPoints, 1);
                Xamarin.Forms.Grid.SetColumnSpan(lblStartingPoints, 2);
                this.BaseGrid.Children.Add(lblStartingPoints);


                // The only label with its own text colour; a value set directly on the element
                // takes precedence over any colour from the CommonLabelColor style.
                lblMessage = new BraroDex.NativeControls.NativeLabel()
                {
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize15,
                    TextColor = Xamarin.Forms.Color.FromHex("#FFFF00"),
                    LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                lblMessage.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("ReEntryMessage"));
                // Placed in the star-sized row, so a long wrapped message gets all the height the
                // fixed rows leave.
                Xamarin.Forms.Grid.SetRow(lblMessage, 5);
                Xamarin.Forms.Grid.SetColumn(lblMessage, 1);
                Xamarin.Forms.Grid.SetColumnSpan(lblMessage, 2);
                this.BaseGrid.Children.Add(lblMessage);

                // The LabelText set here is replaced by the AcceptBtnText binding below, whose
                // default is the same translated string.
                BtnAccept = new BraroDex.Views.ActionButton.SubmitImage
                {
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    RegularSource = "BtnBlank",
                    LabelFontSize = "15",
                    RegularScale = 0.9,
                    PressedScale = 0.8,
                    LabelText = App.translateExtension.TranslateTextValue("lblAccept"),
                    WidthRequest = App.ConvertWidthPixelsToDp(320),
                    HeightRequest = App.ConvertHeightPixelsToDp(90)
                };
                BtnAccept.SetBinding(BraroDex.Views.ActionButton.SubmitImage.LabelTextProperty, new Binding("AcceptBtnText"));
                // Both buttons share IsEnabledBtns, so turning it off after one tap blocks the
                // other button as well.
                BtnAccept.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, new Binding("IsEnabledBtns"));
                // Opacity comes from the same flag through the converter, so the buttons' look
                // follows the same state as IsEnabled.
                BtnAccept.SetBinding(Xamarin.Forms.VisualElement.OpacityProperty, new Binding("IsEnabledBtns", converter: new BraroDex.UtilityClasses.BoolenOpacityConverter()));
                // Attached once, here, and never detached.
                BtnAccept.Completed += OnbtnAcceptReentry;
                Xamarin.Forms.Grid.SetRow(BtnAccept, 6);
                // Accept takes column 1, the left half of the button row; Reject takes column 2.
                Xamarin.Forms.Grid.SetColumn(BtnAccept, 1);
                this.BaseGrid.Children.Add(BtnAccept);

                BtnReject = new BraroDex.Views.ActionButton.SubmitImage
                {
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    RegularSource = "BtnBlank",
                    LabelFontSize = "15",
                    RegularScale = 0.9,
                    PressedScale = 0.8,
                    LabelText = App.translateExtension.TranslateTextValue("lblReject"),
                    WidthRequest = App.ConvertWidthPixelsToDp(320),
                    HeightRequest = App.ConvertHeightPixelsToDp(90)
                };
                BtnReject.SetBinding(BraroDex.Views.ActionButton.SubmitImage.LabelTextProperty, new Binding("RejectBtnText"));
                BtnReject.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, new Binding("IsEnabledBtns"));
                BtnReject.SetBinding(Xamarin.Forms.VisualElement.OpacityProperty, new Binding("IsEnabledBtns", converter: new BraroDex.UtilityClasses.BoolenOpacityConverter()));
                // Reject mirrors Accept: same size, same shared enable flag, and its own handler.
                BtnReject.Completed += OnbtnRejectReentry;
                Xamarin.Forms.Grid.SetRow(BtnReject, 6);
                Xamarin.Forms.Grid.SetColumn(BtnReject, 2);
                this.BaseGrid.Children.Add(BtnReject);

                // The content grid joins the panel only after all its children are in place.
                this.Children.Add(BaseGrid);

            }
            catch (System.Exception ex)
            {
                // Same log-and-swallow handling as the constructor; any child added before the
                // failure stays in BaseGrid, but BaseGrid itself is not attached to the panel.
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraWinnerPanel AddBaseGrid: " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        /// <summary>
        /// Sends the accept command. Turning the buttons off first stops a second tap from sending
        /// it again; they stay disabled until ShowReenntryPanel or HideReentryPanel turns them back
        /// on, even when nothing handles PopupCommand.
        /// </summary>
        void OnbtnAcceptReentry(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Because IsEnabledBtnsProperty defaults to TwoWay, a view-model property bound to
                // it also receives this false.
                IsEnabledBtns = false;
                // IsNewPlayerReentry is read at tap time, so changing it while the panel is open
                // changes which string is sent.
                PopupCommand?.Invoke(new string[] { IsNewPlayerReentry ? "NEWPLAYERACCEPT" : "CONFORMREENTRY" });
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error DeclarePopup OnBtnFoldPopup" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Sends the reject command, disabling both buttons the same way as the accept handler.
        /// </summary>
        void OnbtnRejectReentry(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                IsEnabledBtns = false;
                // Reject strings pair with the accept ones: NEWPLAYERREJECT for a new player,
                // otherwise CANCLEREENTRY.
                PopupCommand?.Invoke(new string[] { IsNewPlayerReentry ? "NEWPLAYERREJECT" : "CANCLEREENTRY" });
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error DeclarePopup OnBtnFoldPopup" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Show Re-entry panel
        /// </summary>
        public async void ShowReenntryPanel()
        {
            try
            {
                // The show animation starts only while the panel is hidden; a call while it is
                // already visible skips straight to re-enabling the buttons.
                if (!this.IsPanelVisible)
                {
                    // The callback ignores the animated value v and sets IsPanelVisible to true on
                    // each tick of a 1-millisecond animation.
                    this.Animate("SHOWWINPANEL", v => this.IsPanelVisible = true, 0, 1, length: 1, rate: 1, easing: Easing.Linear);
                }
                // Runs whether or not the animation started, so reopening the panel turns back on
                // buttons that an earlier tap disabled.
                this.IsEnabledBtns = true;
            }
            catch (System.Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error HideWinnerControl " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        /// <summary>
        /// Unlike showing, hiding runs the animation without checking the current visibility.
        /// </summary>
        public void HideReentryPanel()
        {
            try
            {
                // The callback sets IsPanelVisible to false on each tick, again ignoring the
                // animated value.
                this.Animate("HIDEWINNERPANEL", v =>
                {
                    this.IsPanelVisible = false;

                }, 0, 1, length: 1, rate: 1, easing: Easing.Linear);
                // Buttons are re-enabled on hide as well, so the next show starts with them
                // enabled.
                this.IsEnabledBtns = true;
            }
            catch (System.Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error HideWinnerControl " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        #region Property

        /// <summary>
        /// Show/Hide re-entry panel property
        /// </summary>
        /// <value>The is panel visible.</value>
        public bool IsPanelVisible
        {
            get { return (bool)GetValue(IsPanelVisibleProperty); }
            set { SetValue(IsPanelVisibleProperty, value); }
        }

        /// <summary>
        /// Enable/Disable touchview present in this panel
        /// </summary>
        /// <value><c>true</c> if is enabled btns; otherwise, <c>false</c>.</value>
        public bool IsEnabledBtns
        {
            get { return (bool)GetValue(IsEnabledBtnsProperty); }
            set { SetValue(IsEnabledBtnsProperty, value); }
        }

        /// <summary>
        /// Header text property
        /// </summary>
        /// <value>The header text.</value>
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        /// <summary>
        /// Re-entry message property
        /// </summary>
        /// <value>The re-entry message.</value>
        public string ReEntryMessage
        {
            get { return (string)GetValue(ReEntryMessageProperty); }
            set { SetValue(ReEntryMessageProperty, value); }
        }
        /// <summary>
        /// Read only by the two tap handlers to choose which command string to send.
        /// </summary>
        public bool IsNewPlayerReentry
        {
            get { return (bool)GetValue(IsNewPlayerReentryProperty); }
            set { SetValue(IsNewPlayerReentryProperty, value); }
        }
        /// <summary>
        /// Shown verbatim in row 2 of the content grid.
        /// </summary>
        public string ReEntryText
        {
            get { return (string)GetValue(ReEntryTextProperty); }
            set { SetValue(ReEntryTextProperty, value); }
        }
        /// <summary>
        /// Reads and writes go through the _StartingPoints bindable property, so setting it here or
        /// through a binding refreshes the row 4 label.
        /// </summary>
        public double StartingPoints
        {
            get { return (double)GetValue(_StartingPoints); }
            set { SetValue(_StartingPoints, value); }
        }

        /// <summary>
        /// Goes through _MinPoints in the same way, refreshing the row 3 label.
        /// </summary>
        public double MinPoints
        {
            get { return (double)GetValue(_MinPoints); }
            set { SetValue(_MinPoints, value); }
        }


        /// <summary>
        /// Setting this at runtime changes the Accept button's label through its binding.
        /// </summary>
        public string AcceptBtnText
        {
            get { return (string)GetValue(AcceptBtnTextProperty); }
            set { SetValue(AcceptBtnTextProperty, value); }
        }
        /// <summary>
        /// Setting this at runtime changes the Reject button's label through its binding.
        /// </summary>
        public string RejectBtnText
        {
            get { return (string)GetValue(RejectBtnTextProperty); }
            set { SetValue(RejectBtnTextProperty, value); }
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it closes no operating-system
        /// handle; it is the only resource Dispose(bool) releases.
        /// </summary>
        private Microsoft.Win32.SafeHandles.SafeFileHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(
        IntPtr.Zero, false);
        /// <summary>
        /// Set by Dispose(bool) so that later calls return at once.
        /// </summary>
        bool disposed;

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~CobraReEntryPanel()
        {
            Dispose();
        }


        /// <summary>
        /// Releases the handle and suppresses the finalizer; the disposed flag makes repeated calls
        /// harmless.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose hook for subclasses: disposing is true when called from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns here, so the handle is disposed at most once.
            if (disposed)
                return;

            // Managed resources, here the handle, are released only on the disposing path.
            if (disposing)
            {
                handle.Dispose();
            }

            // Set last, so an exception from handle.Dispose leaves the flag false and a later call
            // tries again.
            disposed = true;
        }

        #endregion
    }
}
