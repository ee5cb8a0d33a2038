/*
 * Builds the hand-details popup in code: a panel fills 90% of the width, and tapping the
 * transparent strip on the right 10% closes it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using BraroDex.NativeControls;
using BraroDex.LanguageHelpers;
using BraroDex.Views.ActionButton;
using BraroDex.Views.CommanPages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, System.IDisposable
    {
        /// <summary>
        /// The middle row stacks the last-hand grid, the hand list, the empty label and the loader;
        /// only the last-hand grid starts visible.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) => (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

            var startDateConverter = new HandHistoryStartDate();
            var bigNumberConverter = new BigNumberToKMBConverter();
            Resources = new ResourceDictionary
            {
                { "cardConverter", new CardConverter() },
                { "intToBool", new IntToBoolConverter() },
                { "ShowdownUser", new ShowdownView() },
                { "HHGameStatus", new HandHistoryGameStatus() },
                { "HHFaceCards", new HandHistoryFaceCards() },
                { "HHPlayerPosition", new HandHistoryPlayerPosition() },
                { "HHPlayerAction", new HandHistoryPlayerAction() },
                { "HHHidePreflop", new HandHistoryHidePreflop() },
                { "HHStartDate", startDateConverter },
                { "HHHandStrength", new HandHistoryHandStrength() },
                { "HHWinnerTextColor", new HandHistoryWinnerText() },
                { "BigNumberToKMBConverter", bigNumberConverter },
                { "HHCardPOSX", new HandHistoryCardPOSX() }
            };

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1d,
                ScaleOut = 1d,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var rootLayout = new RelativeLayout();

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(closeArea, 1, 0);

            var panelBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(41, 45, 51),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            mainGrid.Children.Add(panelBackground, 0, 0);

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var headerBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(33, 32, 41),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetColumnSpan(headerBackground, 3);
            contentGrid.Children.Add(headerBackground, 0, 0);

            var titleLabel = new Label
            {
                Text = Translate("lblHandDetails"),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetColumnSpan(titleLabel, 3);
            contentGrid.Children.Add(titleLabel, 0, 0);

            OnClickHandHistoryImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            OnClickHandHistoryImage.SetValue(BiDi.WidthProperty, 390d);
            OnClickHandHistoryImage.SetValue(BiDi.HeightProperty, 90d);
            OnClickHandHistoryImage.LabelText = Translate("lblHandHistory");
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += OnClickHandHistory;
            contentGrid.Children.Add(OnClickHandHistoryImage, 1, 2);

            OnClickReturnImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            OnClickReturnImage.SetValue(BiDi.WidthProperty, 390d);
            OnClickReturnImage.SetValue(BiDi.HeightProperty, 90d);
            OnClickReturnImage.LabelText = Translate("lblLastHand");
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            contentGrid.Children.Add(OnClickReturnImage, 1, 2);

            LastHandDetails = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var infoBar = new BoxView { BackgroundColor = Color.FromRgb(38, 38, 50) };
            Grid.SetColumnSpan(infoBar, 2);
            LastHandDetails.Children.Add(infoBar, 0, 0);

            lblHandStartTime = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(5, 7, 0, 0)
            };
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: startDateConverter));
            LastHandDetails.Children.Add(lblHandStartTime, 0, 0);

            lblHandNumber = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(5, 0, 0, 7)
            };
            var handNumberText = new FormattedString();
            handNumberText.Spans.Add(new Span { Text = Translate("lblHandID") });
            var handNumberValue = new Span();
            handNumberValue.SetBinding(Span.TextProperty, new Binding("HHCurentHandNo", stringFormat: ": {0}"));
            handNumberText.Spans.Add(handNumberValue);
            lblHandNumber.FormattedText = handNumberText;
            LastHandDetails.Children.Add(lblHandNumber, 0, 0);

            lblHandBlinds = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(0, 7, 0, 0)
            };
            var blindsText = new FormattedString();
            blindsText.Spans.Add(new Span { Text = Translate("lblbtnBlinds") });
            var blindsValue = new Span();
            blindsValue.SetBinding(Span.TextProperty, new Binding("HHCurentHandBlinds", converter: bigNumberConverter, stringFormat: ":{0}"));
            blindsText.Spans.Add(blindsValue);
            lblHandBlinds.FormattedText = blindsText;
            LastHandDetails.Children.Add(lblHandBlinds, 1, 0);

            lblTourId = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(0, 0, 0, 7)
            };
            var tourIdText = new FormattedString();
            tourIdText.Spans.Add(new Span { Text = Translate("lblTourID") });
            var tourIdValue = new Span();
            tourIdValue.SetBinding(Span.TextProperty, new Binding("HHTourId", stringFormat: ": {0}"));
            tourIdText.Spans.Add(tourIdValue);
            lblTourId.FormattedText = tourIdText;
            LastHandDetails.Children.Add(lblTourId, 1, 0);

            LastHandDetailsListView = new ListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.FromRgb(31, 31, 41),
                SeparatorVisibility = SeparatorVisibility.None
            };
            var lastHandLoader = new LastHandDetailsTemplate { root = this };
            var lastHandTemplate = new DataTemplate(lastHandLoader.LoadDataTemplate);
            lastHandLoader.parentValues = new object[] { lastHandTemplate, LastHandDetailsListView, LastHandDetails, contentGrid, mainGrid, rootLayout, this };
            LastHandDetailsListView.ItemTemplate = lastHandTemplate;
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            LastHandDetails.Children.Add(LastHandDetailsListView, 0, 1);

            Grid.SetColumnSpan(LastHandDetails, 3);
            contentGrid.Children.Add(LastHandDetails, 0, 1);

            HandHistoryListGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                Margin = new Thickness(0, 0, 0, 10)
            };
            HandHistoryListview.ItemTapped += HandHistoryListview_ItemTapped;
            var handHistoryLoader = new HandHistoryTemplate { root = this };
            var handHistoryTemplate = new DataTemplate(handHistoryLoader.LoadDataTemplate);
            handHistoryLoader.parentValues = new object[] { handHistoryTemplate, HandHistoryListview, HandHistoryListGrid, contentGrid, mainGrid, rootLayout, this };
            HandHistoryListview.ItemTemplate = handHistoryTemplate;
            HandHistoryListGrid.Children.Add(HandHistoryListview);

            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            contentGrid.Children.Add(HandHistoryListGrid, 0, 1);

            lblNoHandsPlayed = new Label
            {
                Text = Translate("lblNoHandsPlayed"),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            contentGrid.Children.Add(lblNoHandsPlayed, 0, 1);

            PageLoader = new LoadingPage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumnSpan(PageLoader, 3);
            contentGrid.Children.Add(PageLoader, 0, 1);

            mainGrid.Children.Add(contentGrid, 0, 0);
            rootLayout.Children.Add(mainGrid);
            Content = rootLayout;
        }
    }
}
