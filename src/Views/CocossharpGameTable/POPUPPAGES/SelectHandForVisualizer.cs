/*
 * Builds, entirely in code, a popup for choosing a past hand to replay: the user sets a date
 * range, a game type and a won/lost/all filter, presses search, and picks a row from a list. The
 * constructor runs InitializeComponent, which registers converters, sets the popup's behaviour and
 * slide animation, and then nests grids inside a RelativeLayout that fills the page. Most shown
 * text, images, the loader and the filters' enabled state come from bindings to properties such as
 * V_StartDate, SelectedGameName, EnableVisualizerFilters and IsShowLoader on the page's
 * BindingContext. Taps and control events go to handlers such as OnShowCalendar,
 * OnSearch_TouchCompleted, StartDate_DateClicked and Handle_ItemTapped. The game type list and the
 * calendar start hidden and, when visible, draw over the filter and list rows beneath them.
 */
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using BraroDex.Utility;
using Newtonsoft.Json;
using System.Net.Http;
using BraroDex.UtilityClasses;
using XamForms.Controls;
using BraroDex.LanguageHelpers;
using BraroDex.Views.ActionButton;
using BraroDex.Views.Menu;
using RoundedBoxView.Forms.Plugin.Abstractions;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
	public partial class SelectHandForVisualizer : PopupPage
	{	

		#region --------Variable Decalarations--------		
		/// <summary>
		/// The three labels get their text only from bindings (V_StartDate, V_EndDate,
		/// SelectedGameName), so updating the displayed filters means changing those bound
		/// properties rather than setting Text here.
		/// </summary>
		private Label lblFromDate;
		private Label lblToDate;
		private Label lblGameType;
		private SubmitImage btnSearch;
		/// <summary>
		/// Shows one row per hand through HandDetailTemplate; taps on a row go to
		/// Handle_ItemTapped.
		/// </summary>
		private Xamarin.Forms.ListView HandDetailList;
		/// <summary>
		/// Starts hidden and covers rows 2 to 5 of the content grid when shown; a choice is
		/// reported through its OnSelectGameType event.
		/// </summary>
		private GameTypeList ObjGameTypeList;
		/// <summary>
		/// A single calendar serves both date fields: both tap areas open it, and it has only the
		/// one DateClicked handler.
		/// </summary>
		private Calendar CalendarCtrl;
		private ActivityIndicator ActPageLoder;
		#endregion

		/// <summary>
		/// All layout is built synchronously here, so the page has its full visual tree before it
		/// is pushed as a popup.
		/// </summary>
		public SelectHandForVisualizer ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Children added later to the same grid cell draw on top of earlier ones, so the order of
		/// the Children.Add calls below sets which view is visible and which one receives a tap.
		/// </summary>
		private void InitializeComponent ()
		{
			// The converters are registered under string keys; nothing in this method looks them
			// up, so anything resolving them by key depends on these exact names.
			Resources = new ResourceDictionary
			{
				{ "HHFaceCards", new HandVisualizerWinCards () },
				{ "HHFaceCardsVisibility", new HandVisualizerWinCardsVisibility () },
				{ "BigNumberToKMBConverter", new BigNumberToKMBConverter () }
			};

			// With HasKeyboardOffset off, Rg.Plugins.Popup does not shift the popup when a
			// keyboard appears; the iOS safe-area setting keeps content out of the screen's unsafe
			// edges.
			HasKeyboardOffset = false;
			On<Xamarin.Forms.PlatformConfiguration.iOS> ().SetUseSafeArea (true);
			BackgroundColor = Color.Black;

			// ScaleIn and ScaleOut are both 1, so there is no zoom: the popup only slides in from
			// the left and back out to the left, each over 200 ms, while the background animates.
			Animation = new ScaleAnimation
			{
				PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
				PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
				ScaleIn = 1,
				ScaleOut = 1,
				DurationIn = 200,
				DurationOut = 200,
				EasingIn = Easing.CubicIn,
				EasingOut = Easing.SinIn,
				HasBackgroundAnimation = true
			};

			// The RelativeLayout exists only to host mainGrid, which the constraints at the end
			// stretch to the full width and height of the page.
			var rootLayout = new RelativeLayout ();

			// Star widths 80 and 20 split the width 80% to 20%: on a 1000-unit-wide page the panel
			// gets 800 units and the close strip on the right gets 200.
			var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			mainGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (80, GridUnitType.Star) });
			mainGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (20, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (100, GridUnitType.Star) });

			// The close strip is transparent but still takes taps, so tapping to the right of the
			// panel closes the popup.
			var closeArea = new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent,
				CornerRadius = new CornerRadius (0)
			};
			Grid.SetRow (closeArea, 0);
			Grid.SetColumn (closeArea, 1);
			var closeTap = new TapGestureRecognizer ();
			closeTap.Tapped += OnBtnClosePopup;
			closeArea.GestureRecognizers.Add (closeTap);
			mainGrid.Children.Add (closeArea);

			// Added to the same cell before panelGrid, so this dark fill sits behind the panel's
			// content.
			var panelBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex ("#1D1D1D"),
				CornerRadius = 0,
				BorderColor = Color.Transparent,
				BorderThickness = 0
			};
			Grid.SetRow (panelBackground, 0);
			Grid.SetColumn (panelBackground, 0);
			mainGrid.Children.Add (panelBackground);

			// The header takes 6% of the panel height and the content grid takes the other 94%.
			var panelGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			Grid.SetRow (panelGrid, 0);
			Grid.SetColumn (panelGrid, 0);
			panelGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (6, GridUnitType.Star) });
			panelGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (94, GridUnitType.Star) });
			panelGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (100, GridUnitType.Star) });

			var headerBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex ("#111111"),
				CornerRadius = 0,
				BorderColor = Color.Transparent,
				BorderThickness = 0
			};
			Grid.SetRow (headerBackground, 0);
			Grid.SetColumn (headerBackground, 0);
			panelGrid.Children.Add (headerBackground);

			var headerLabel = new Label
			{
				Text = "HAND REPLAYER",
				TextColor = Color.White,
				FontSize = 19,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow (headerLabel, 0);
			Grid.SetColumn (headerLabel, 0);
			panelGrid.Children.Add (headerLabel);

			// Both weight sets add up to 100. The columns leave a 3% gutter on each side, with
			// four inner columns of 24, 23, 23 and 24. The rows, top to bottom, are dates (6),
			// game type (6), hand filter (6), search button (8), list header (5) and list (69).
			var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			Grid.SetRow (contentGrid, 1);
			Grid.SetColumn (contentGrid, 0);
			foreach (var width in new double[] { 3, 24, 23, 23, 24, 3 })
				contentGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (width, GridUnitType.Star) });
			foreach (var height in new double[] { 6, 6, 6, 8, 5, 69 })
				contentGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (height, GridUnitType.Star) });

			// Each date background spans two inner columns. The margins of 3 and -3 shift it 3
			// units toward the page centre without changing its width, and the to-date image does
			// the mirror image.
			var fromDateBackground = new Image
			{
				Source = ImageSource.FromFile ("VisualizerDateBg.png"),
				HeightRequest = 33,
				WidthRequest = 127,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness (3, 0, -3, 0)
			};
			Grid.SetRow (fromDateBackground, 0);
			Grid.SetColumn (fromDateBackground, 1);
			Grid.SetColumnSpan (fromDateBackground, 2);
			contentGrid.Children.Add (fromDateBackground);

			lblFromDate = new Label
			{
				StyleId = "lblFromDate",
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (13, 0, 0, 0)
			};
			Grid.SetRow (lblFromDate, 0);
			Grid.SetColumn (lblFromDate, 1);
			Grid.SetColumnSpan (lblFromDate, 2);
			lblFromDate.SetBinding (Label.TextProperty, "V_StartDate");
			contentGrid.Children.Add (lblFromDate);

			// This label spans all six columns and is centred, so it sits in the gap between the
			// two date fields.
			var dateToLabel = new Label
			{
				Text = (string)new TranslateExtension { Text = "lblVisDateTo" }.ProvideValue (null),
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow (dateToLabel, 0);
			Grid.SetColumn (dateToLabel, 0);
			Grid.SetColumnSpan (dateToLabel, 6);
			contentGrid.Children.Add (dateToLabel);

			var toDateBackground = new Image
			{
				Source = ImageSource.FromFile ("VisualizerDateBg.png"),
				HeightRequest = 33,
				WidthRequest = 127,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness (-3, 0, 3, 0)
			};
			Grid.SetRow (toDateBackground, 0);
			Grid.SetColumn (toDateBackground, 3);
			Grid.SetColumnSpan (toDateBackground, 2);
			contentGrid.Children.Add (toDateBackground);

			lblToDate = new Label
			{
				StyleId = "lblToDate",
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (0, 0, 40, 0)
			};
			Grid.SetRow (lblToDate, 0);
			Grid.SetColumn (lblToDate, 3);
			Grid.SetColumnSpan (lblToDate, 2);
			lblToDate.SetBinding (Label.TextProperty, "V_EndDate");
			contentGrid.Children.Add (lblToDate);

			// These transparent tap areas are added after the date labels and images, so they lie
			// on top and catch taps over the whole left or right half, gutters included. Binding
			// IsEnabled to EnableVisualizerFilters disables them whenever that property is false.
			var startDateArea = new BoxView
			{
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (startDateArea, 0);
			Grid.SetColumn (startDateArea, 0);
			Grid.SetColumnSpan (startDateArea, 3);
			startDateArea.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");
			var startDateTap = new TapGestureRecognizer ();
			startDateTap.Tapped += OnShowCalendar;
			startDateArea.GestureRecognizers.Add (startDateTap);
			contentGrid.Children.Add (startDateArea);

			// The right-half area goes to a separate handler, OnShowCalendarForEndDate, so the
			// same calendar can be opened for either end of the range.
			var endDateArea = new BoxView
			{
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (endDateArea, 0);
			Grid.SetColumn (endDateArea, 3);
			Grid.SetColumnSpan (endDateArea, 3);
			endDateArea.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");
			var endDateTap = new TapGestureRecognizer ();
			endDateTap.Tapped += OnShowCalendarForEndDate;
			endDateArea.GestureRecognizers.Add (endDateTap);
			contentGrid.Children.Add (endDateArea);

			// Both the background image and the label above it open the game type list, so a tap
			// on either one opens it.
			var gameTypeBackground = new Image
			{
				Source = ImageSource.FromFile ("VisualizerCmbBg.png"),
				WidthRequest = 420,
				HeightRequest = 50,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow (gameTypeBackground, 1);
			Grid.SetColumn (gameTypeBackground, 1);
			Grid.SetColumnSpan (gameTypeBackground, 4);
			gameTypeBackground.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");
			var gameTypeBackgroundTap = new TapGestureRecognizer ();
			gameTypeBackgroundTap.Tapped += OnShowGameTypeList;
			gameTypeBackground.GestureRecognizers.Add (gameTypeBackgroundTap);
			contentGrid.Children.Add (gameTypeBackground);

			lblGameType = new Label
			{
				StyleId = "lblGameType",
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow (lblGameType, 1);
			Grid.SetColumn (lblGameType, 1);
			Grid.SetColumnSpan (lblGameType, 4);
			lblGameType.SetBinding (Label.TextProperty, "SelectedGameName");
			lblGameType.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");
			var gameTypeLabelTap = new TapGestureRecognizer ();
			gameTypeLabelTap.Tapped += OnShowGameTypeList;
			lblGameType.GestureRecognizers.Add (gameTypeLabelTap);
			contentGrid.Children.Add (lblGameType);

			// The three equal star weights give each filter image a third of the width. The margin
			// of 2 at the top and -2 at the bottom moves the row down 2 units while keeping its
			// height.
			var handFilterGrid = new Grid
			{
				Padding = new Thickness (0),
				RowSpacing = 0,
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness (0, 2, 0, -2)
			};
			Grid.SetRow (handFilterGrid, 2);
			Grid.SetColumn (handFilterGrid, 1);
			Grid.SetColumnSpan (handFilterGrid, 4);
			handFilterGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33.33, GridUnitType.Star) });
			handFilterGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33.33, GridUnitType.Star) });
			handFilterGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33.33, GridUnitType.Star) });
			handFilterGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (100, GridUnitType.Star) });

			// The image sources for won, lost and all hands come only from bindings, so any
			// selected or unselected look is controlled by the bound properties that the tap
			// handlers work with.
			var wonHandsImage = new Image
			{
				Aspect = Aspect.Fill,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (wonHandsImage, 0);
			Grid.SetColumn (wonHandsImage, 0);
			wonHandsImage.SetBinding (Image.SourceProperty, "MyWonHandImageSource");
			wonHandsImage.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");
			var wonHandsTap = new TapGestureRecognizer ();
			wonHandsTap.Tapped += OnWonHandsTap;
			wonHandsImage.GestureRecognizers.Add (wonHandsTap);
			handFilterGrid.Children.Add (wonHandsImage);

			var lostHandsImage = new Image
			{
				Aspect = Aspect.Fill,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (lostHandsImage, 0);
			Grid.SetColumn (lostHandsImage, 1);
			lostHandsImage.SetBinding (Image.SourceProperty, "MyLostHandImageSource");
			lostHandsImage.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");
			var lostHandsTap = new TapGestureRecognizer ();
			lostHandsTap.Tapped += OnLostHandsTap;
			lostHandsImage.GestureRecognizers.Add (lostHandsTap);
			handFilterGrid.Children.Add (lostHandsImage);

			var allHandsImage = new Image
			{
				Aspect = Aspect.Fill,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (allHandsImage, 0);
			Grid.SetColumn (allHandsImage, 2);
			allHandsImage.SetBinding (Image.SourceProperty, "AllHandsImageSource");
			allHandsImage.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");
			var allHandsTap = new TapGestureRecognizer ();
			allHandsTap.Tapped += OnAllHandsTap;
			allHandsImage.GestureRecognizers.Add (allHandsTap);
			handFilterGrid.Children.Add (allHandsImage);

			contentGrid.Children.Add (handFilterGrid);

			// SubmitImage shrinks to 0.9 scale while pressed and raises Completed once the touch
			// finishes, which starts the search handler.
			btnSearch = new SubmitImage
			{
				StyleId = "btnSearch",
				WidthRequest = 420,
				HeightRequest = 50,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (btnSearch, 3);
			Grid.SetColumn (btnSearch, 1);
			Grid.SetColumnSpan (btnSearch, 4);
			btnSearch.SetValue (SubmitImage.RegularSourceProperty, ImageSource.FromFile ("VisualizerBtnSearch.png"));
			btnSearch.SetValue (SubmitImage.RegularScaleProperty, 1d);
			btnSearch.SetValue (SubmitImage.PressedScaleProperty, 0.9);
			btnSearch.Completed += OnSearch_TouchCompleted;
			btnSearch.SetBinding (IsEnabledProperty, "EnableVisualizerFilters");

			// Each trigger compares SettingsImplementationChanges.Lang itself (path ".") with a
			// language code. "en" gives the English image and "es" the Spanish one; for any other
			// value neither trigger applies and the image set above stays.
			var englishTrigger = new DataTrigger (typeof (SubmitImage))
			{
				Binding = new Binding (".", source: SettingsImplementationChanges.Lang),
				Value = "en"
			};
			englishTrigger.Setters.Add (new Setter { Property = SubmitImage.RegularSourceProperty, Value = ImageSource.FromFile ("VisualizerBtnSearch.png") });
			btnSearch.Triggers.Add (englishTrigger);

			var spanishTrigger = new DataTrigger (typeof (SubmitImage))
			{
				Binding = new Binding (".", source: SettingsImplementationChanges.Lang),
				Value = "es"
			};
			spanishTrigger.Setters.Add (new Setter { Property = SubmitImage.RegularSourceProperty, Value = ImageSource.FromFile ("VisualizerBtnSearch_es.png") });
			btnSearch.Triggers.Add (spanishTrigger);

			contentGrid.Children.Add (btnSearch);

			// A black strip behind the four column titles; the titles sit in the same inner
			// columns as the list below.
			var listHeaderBackground = new BoxView
			{
				BackgroundColor = Color.FromHex ("#000000"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow (listHeaderBackground, 4);
			Grid.SetColumn (listHeaderBackground, 1);
			Grid.SetColumnSpan (listHeaderBackground, 4);
			contentGrid.Children.Add (listHeaderBackground);

			// Each header text is looked up once, at construction, by calling
			// TranslateExtension.ProvideValue with a null service provider and the resource key
			// given in Text.
			var handHeaderLabel = new Label
			{
				TextColor = Color.White,
				Text = (string)new TranslateExtension { Text = "lblVisHand" }.ProvideValue (null),
				FontSize = App.DefaultFontSize13,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				Margin = new Thickness (4, 0, 0, 0)
			};
			Grid.SetRow (handHeaderLabel, 4);
			Grid.SetColumn (handHeaderLabel, 1);
			contentGrid.Children.Add (handHeaderLabel);

			var winnersHeaderLabel = new Label
			{
				TextColor = Color.White,
				Text = (string)new TranslateExtension { Text = "lblVisWinners" }.ProvideValue (null),
				FontSize = App.DefaultFontSize13,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap
			};
			Grid.SetRow (winnersHeaderLabel, 4);
			Grid.SetColumn (winnersHeaderLabel, 2);
			contentGrid.Children.Add (winnersHeaderLabel);

			var potHeaderLabel = new Label
			{
				TextColor = Color.White,
				Text = (string)new TranslateExtension { Text = "lblVisPot" }.ProvideValue (null),
				FontSize = App.DefaultFontSize13,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap
			};
			Grid.SetRow (potHeaderLabel, 4);
			Grid.SetColumn (potHeaderLabel, 3);
			contentGrid.Children.Add (potHeaderLabel);

			var cardsHeaderLabel = new Label
			{
				TextColor = Color.White,
				Text = (string)new TranslateExtension { Text = "lblVisCards" }.ProvideValue (null),
				FontSize = App.DefaultFontSize13,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (-2, 0, 2, 0),
				LineBreakMode = LineBreakMode.NoWrap
			};
			Grid.SetRow (cardsHeaderLabel, 4);
			Grid.SetColumn (cardsHeaderLabel, 4);
			contentGrid.Children.Add (cardsHeaderLabel);

			// HasUnevenRows lets each row take the height of its template content rather than one
			// fixed row height.
			HandDetailList = new Xamarin.Forms.ListView
			{
				StyleId = "HandDetailList",
				BackgroundColor = Color.FromHex ("#292D33"),
				Margin = new Thickness (0, 0, 0, 10),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Start,
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.None
			};
			Grid.SetRow (HandDetailList, 5);
			Grid.SetColumn (HandDetailList, 1);
			Grid.SetColumnSpan (HandDetailList, 4);
			HandDetailList.ItemTapped += Handle_ItemTapped;
			// The DataTemplate calls LoadDataTemplate to create each cell. parentValues gives the
			// template, in a fixed order, the template itself, the list, the three grids, the root
			// layout and this page, so any code that indexes that array depends on this order.
			var handDetailTemplate = new HandDetailTemplate ();
			var itemTemplate = new DataTemplate (handDetailTemplate.LoadDataTemplate);
			handDetailTemplate.parentValues = new object[] { itemTemplate, HandDetailList, contentGrid, panelGrid, mainGrid, rootLayout, this };
			handDetailTemplate.root = this;
			HandDetailList.ItemTemplate = itemTemplate;
			contentGrid.Children.Add (HandDetailList);

			// Spans the hand filter, search, header and list rows, and is added after them so it
			// draws over them when visible; the date and game type rows stay uncovered.
			ObjGameTypeList = new GameTypeList
			{
				StyleId = "ObjGameTypeList",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				IsVisible = false
			};
			Grid.SetRow (ObjGameTypeList, 2);
			Grid.SetRowSpan (ObjGameTypeList, 4);
			Grid.SetColumn (ObjGameTypeList, 1);
			Grid.SetColumnSpan (ObjGameTypeList, 4);
			ObjGameTypeList.OnSelectGameType += ObjGameTypeList_OnSelectGameType;
			contentGrid.Children.Add (ObjGameTypeList);

			// These three colours are reused so the calendar's background, border, weekday strip
			// and out-of-month cells blend into one surface.
			var calendarBackground = Color.FromHex ("#212029");
			var calendarAccent = Color.FromHex ("#10528F");
			var calendarDimmedText = Color.FromHex ("#636563");
			// Spans rows 1 to 5, so the date row stays visible and tappable above it. Being added
			// after the game type list, it draws over that list if both are visible.
			CalendarCtrl = new Calendar
			{
				StyleId = "CalendarCtrl",
				IsVisible = false,
				BackgroundColor = calendarBackground,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Padding = new Thickness (0)
			};
			Grid.SetRow (CalendarCtrl, 1);
			Grid.SetRowSpan (CalendarCtrl, 5);
			Grid.SetColumn (CalendarCtrl, 1);
			Grid.SetColumnSpan (CalendarCtrl, 4);
			CalendarCtrl.SetValue (Calendar.DatesBackgroundColorProperty, calendarBackground);
			CalendarCtrl.SetValue (Calendar.DatesTextColorProperty, Color.White);
			CalendarCtrl.SetValue (Calendar.DatesFontSizeProperty, 10d);
			CalendarCtrl.SetValue (Calendar.BorderWidthProperty, 0);
			CalendarCtrl.SetValue (Calendar.BorderColorProperty, calendarBackground);
			CalendarCtrl.SetValue (Calendar.WeekdaysTextColorProperty, Color.White);
			CalendarCtrl.SetValue (Calendar.WeekdaysBackgroundColorProperty, calendarBackground);
			CalendarCtrl.SetValue (Calendar.WeekdaysFontSizeProperty, 12d);
			CalendarCtrl.SetValue (Calendar.DatesBackgroundColorOutsideMonthProperty, calendarBackground);
			CalendarCtrl.SetValue (Calendar.TitleLabelTextColorProperty, Color.White);
			CalendarCtrl.SetValue (Calendar.TitleLabelFontSizeProperty, 14d);
			CalendarCtrl.SetValue (Calendar.SelectedFontSizeProperty, 14d);
			CalendarCtrl.SetValue (Calendar.SelectedBorderWidthProperty, 2);
			CalendarCtrl.SetValue (Calendar.SelectedBorderColorProperty, calendarAccent);
			CalendarCtrl.SetValue (Calendar.SelectedTextColorProperty, Color.FromHex ("#CEBE63"));
			CalendarCtrl.SetValue (Calendar.TitleLeftArrowTextColorProperty, calendarAccent);
			CalendarCtrl.SetValue (Calendar.TitleRightArrowTextColorProperty, calendarAccent);
			// Dates outside the calendar's min/max range are shown disabled, styled by the
			// Disabled* settings that follow: no fill, no border and the dimmed text colour.
			CalendarCtrl.SetValue (Calendar.DisableDatesLimitToMaxMinRangeProperty, true);
			CalendarCtrl.SetValue (Calendar.DisabledBackgroundColorProperty, Color.Transparent);
			CalendarCtrl.SetValue (Calendar.DisabledBorderWidthProperty, 0);
			CalendarCtrl.SetValue (Calendar.DisabledBorderColorProperty, Color.Transparent);
			CalendarCtrl.SetValue (Calendar.DisabledFontSizeProperty, 10d);
			CalendarCtrl.SetValue (Calendar.DisabledTextColorProperty, calendarDimmedText);
			CalendarCtrl.SetValue (Calendar.DatesTextColorOutsideMonthProperty, calendarDimmedText);
			// Only this one handler is attached, and it receives date picks made from either the
			// start or the end field.
			CalendarCtrl.DateClicked += StartDate_DateClicked;
			contentGrid.Children.Add (CalendarCtrl);

			// Centred across all six columns of the list row. IsRunning and IsVisible are both
			// bound to IsShowLoader, so the spinner appears only while that property is true.
			ActPageLoder = new ActivityIndicator
			{
				StyleId = "ActPageLoder",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Color = Color.White
			};
			Grid.SetRow (ActPageLoder, 5);
			Grid.SetColumn (ActPageLoder, 0);
			Grid.SetColumnSpan (ActPageLoder, 6);
			ActPageLoder.SetBinding (ActivityIndicator.IsRunningProperty, "IsShowLoader");
			ActPageLoder.SetBinding (IsVisibleProperty, "IsShowLoader");
			contentGrid.Children.Add (ActPageLoder);

			// contentGrid goes into panelGrid after the header pieces, and panelGrid goes into
			// mainGrid after the close strip and panel fill, so the content lies above both
			// backgrounds.
			panelGrid.Children.Add (contentGrid);
			mainGrid.Children.Add (panelGrid);

			// The two constraints tie mainGrid's width and height to the RelativeLayout's own, so
			// the 80/20 split is measured against the whole page.
			rootLayout.Children.Add (mainGrid,
				widthConstraint: Constraint.RelativeToParent (parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent (parent => parent.Height));

			// Content is assigned last, after every child view, binding and handler has been set
			// up.
			Content = rootLayout;
		}
	}
}
