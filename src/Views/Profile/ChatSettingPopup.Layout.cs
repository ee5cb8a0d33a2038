using System;

using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using BraroDex.Views.ActionButton;
using BraroDex.Views.Menu;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
	{

		/// <summary>
		/// Builds the whole popup in code. Background alpha 153 of 255 gives 60% opacity. Columns
		/// of 3:94:3 and rows of 20:60:20 centre the popup at 94% width and 60% height, for example
		/// 940 by 360 on a 1000 by 600 page. Later children draw on top, so the colour and
		/// font-size slides are added after the rows they cover. Both check images share row 5,
		/// column 0.
		/// </summary>
		private void InitializeComponent()
		{
			CloseWhenBackgroundIsClicked = false;
			HasKeyboardOffset = false;
			BackgroundColor = Color.FromRgba(7, 8, 10, 153);
			Animation = new ScaleAnimation
			{
				PositionIn = MoveAnimationOptions.Center,
				PositionOut = MoveAnimationOptions.Center,
				ScaleIn = 1,
				ScaleOut = 1,
				DurationIn = 200,
				DurationOut = 200,
				EasingIn = Easing.SinOut,
				EasingOut = Easing.SinIn,
				HasBackgroundAnimation = true
			};

			var mainLayout = new RelativeLayout();

			var rootGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
			rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

			var popupGrid = new Grid();
			Grid.SetRow(popupGrid, 1);
			Grid.SetColumn(popupGrid, 1);
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			var headerRow = new RowDefinition();
			headerRow.SetValue(BiDi.RowHeightProperty, new GridLength(125));
			popupGrid.RowDefinitions.Add(headerRow);
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			var footerRow = new RowDefinition();
			footerRow.SetValue(BiDi.RowHeightProperty, new GridLength(125));
			popupGrid.RowDefinitions.Add(footerRow);

			var backgroundImage = CreateBoundImage(AnimationCLS.Icon_PopupBackground);
			Grid.SetRow(backgroundImage, 0);
			Grid.SetRowSpan(backgroundImage, 6);
			Grid.SetColumn(backgroundImage, 0);
			Grid.SetColumnSpan(backgroundImage, 4);
			backgroundImage.Aspect = Aspect.Fill;
			popupGrid.Children.Add(backgroundImage);

			var headerImage = CreateBoundImage(AnimationCLS.Icon_PopupHeader);
			Grid.SetRow(headerImage, 0);
			Grid.SetColumn(headerImage, 0);
			Grid.SetColumnSpan(headerImage, 4);
			headerImage.Aspect = Aspect.Fill;
			popupGrid.Children.Add(headerImage);

			lblchatheader = new Label();
			Grid.SetRow(lblchatheader, 0);
			Grid.SetColumn(lblchatheader, 0);
			Grid.SetColumnSpan(lblchatheader, 4);
			lblchatheader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			lblchatheader.HorizontalOptions = LayoutOptions.CenterAndExpand;
			lblchatheader.VerticalOptions = LayoutOptions.Center;
			lblchatheader.Text = Translate("lblchatheader");
			lblchatheader.FontSize = App.DefaultFontSize20;
			popupGrid.Children.Add(lblchatheader);

			ImgClosePopup = CreateBoundImage(AnimationCLS.Icon_PopupPageClose);
			Grid.SetRow(ImgClosePopup, 0);
			Grid.SetColumn(ImgClosePopup, 1);
			Grid.SetColumnSpan(ImgClosePopup, 3);
			ImgClosePopup.SetValue(BiDi.WidthProperty, 78d);
			ImgClosePopup.SetValue(BiDi.HeightProperty, 78d);
			ImgClosePopup.HorizontalOptions = LayoutOptions.End;
			ImgClosePopup.VerticalOptions = LayoutOptions.StartAndExpand;
			ImgClosePopup.Margin = new Thickness(5, 5, 5, 9);
			AddTapHandler(ImgClosePopup, OnBtnClosePopup);
			popupGrid.Children.Add(ImgClosePopup);

			var settingsScroll = new ScrollView();
			Grid.SetRow(settingsScroll, 1);
			Grid.SetRowSpan(settingsScroll, 4);
			Grid.SetColumn(settingsScroll, 0);
			Grid.SetColumnSpan(settingsScroll, 4);
			settingsScroll.BackgroundColor = Color.Transparent;
			settingsScroll.VerticalOptions = LayoutOptions.FillAndExpand;
			settingsScroll.Margin = new Thickness(10, 0, 10, 0);

			var settingsGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			AddTapHandler(settingsGrid, HideAllSlides);
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
			settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

			var resetImage = new Image();
			Grid.SetRow(resetImage, 0);
			Grid.SetColumn(resetImage, 1);
			Grid.SetColumnSpan(resetImage, 2);
			resetImage.Source = "IconReset";
			resetImage.WidthRequest = 30;
			resetImage.HeightRequest = 30;
			resetImage.HorizontalOptions = LayoutOptions.EndAndExpand;
			resetImage.VerticalOptions = LayoutOptions.Center;
			AddTapHandler(resetImage, ResetSetting);
			settingsGrid.Children.Add(resetImage);

			lblDealerchat = CreateSettingLabel("lblDealerchat", 1);
			settingsGrid.Children.Add(lblDealerchat);
			DealerChatPicker = CreateColorBox(1, "SelectedDealerColor", OnDealerChatPicker);
			settingsGrid.Children.Add(DealerChatPicker);
			settingsGrid.Children.Add(CreateMoreIcon(1, OnDealerChatPicker));

			lblPlayerchat = CreateSettingLabel("lblPlayerchat", 2);
			settingsGrid.Children.Add(lblPlayerchat);
			PlayerChatPicker = CreateColorBox(2, "SelectedPlayerColor", OnPlayerChatPicker);
			settingsGrid.Children.Add(PlayerChatPicker);
			settingsGrid.Children.Add(CreateMoreIcon(2, OnPlayerChatPicker));

			lblWinText = CreateSettingLabel("lblWinText", 3);
			settingsGrid.Children.Add(lblWinText);
			WinningTextPicker = CreateColorBox(3, "SelectedWinningTextColor", OnWinningTextPicker);
			settingsGrid.Children.Add(WinningTextPicker);
			settingsGrid.Children.Add(CreateMoreIcon(3, OnWinningTextPicker));

			lblfontsize = CreateSettingLabel("lblfontsize", 4);
			settingsGrid.Children.Add(lblfontsize);

			FontSizePicker = new RoundedBox { CornerRadius = 1 };
			Grid.SetRow(FontSizePicker, 4);
			Grid.SetColumn(FontSizePicker, 1);
			Grid.SetColumnSpan(FontSizePicker, 2);
			FontSizePicker.BackgroundColor = Color.White;
			FontSizePicker.Margin = new Thickness(0, 10, 0, 10);
			AddTapHandler(FontSizePicker, OnFontSizePicker);
			settingsGrid.Children.Add(FontSizePicker);

			var fontSizeLabel = new Label();
			Grid.SetRow(fontSizeLabel, 4);
			Grid.SetColumn(fontSizeLabel, 1);
			fontSizeLabel.SetBinding(Label.TextProperty, "ChatFontSizeText");
			fontSizeLabel.FontSize = 15;
			fontSizeLabel.TextColor = Color.Black;
			fontSizeLabel.HorizontalOptions = LayoutOptions.Center;
			fontSizeLabel.VerticalOptions = LayoutOptions.Center;
			fontSizeLabel.Margin = new Thickness(0, 0, 15, 0);
			AddTapHandler(fontSizeLabel, OnFontSizePicker);
			settingsGrid.Children.Add(fontSizeLabel);
			settingsGrid.Children.Add(CreateMoreIcon(4, OnFontSizePicker));

			Uncheck = CreateCheckImage("CheckBox1");
			settingsGrid.Children.Add(Uncheck);
			Check = CreateCheckImage("CheckBox2");
			settingsGrid.Children.Add(Check);

			lblDisableEmo = new Label();
			Grid.SetRow(lblDisableEmo, 5);
			Grid.SetColumn(lblDisableEmo, 0);
			Grid.SetColumnSpan(lblDisableEmo, 2);
			lblDisableEmo.Text = Translate("lblDisableEmo");
			lblDisableEmo.FontSize = 13;
			lblDisableEmo.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			lblDisableEmo.HorizontalOptions = LayoutOptions.StartAndExpand;
			lblDisableEmo.VerticalOptions = LayoutOptions.Center;
			lblDisableEmo.Margin = new Thickness(40, 0, 0, 0);
			AddTapHandler(lblDisableEmo, OnDisableEmo);
			settingsGrid.Children.Add(lblDisableEmo);

			ColorPickerSlide1 = new DealerColorPicker();
			PlaceSlide(ColorPickerSlide1, 2, 4, 170);
			settingsGrid.Children.Add(ColorPickerSlide1);

			ColorPickerSlide2 = new PlayerColorPicker();
			PlaceSlide(ColorPickerSlide2, 3, 5, 170);
			settingsGrid.Children.Add(ColorPickerSlide2);

			ColorPickerSlide3 = new WinningTextColorPicker();
			PlaceSlide(ColorPickerSlide3, 4, 5, 170);
			settingsGrid.Children.Add(ColorPickerSlide3);

			FontSizeSLide = new FontSizeSlide();
			PlaceSlide(FontSizeSLide, 5, 4, 90);
			FontSizeSLide.FontSizeCommand += FontSizeCommand;
			settingsGrid.Children.Add(FontSizeSLide);

			settingsScroll.Content = settingsGrid;
			popupGrid.Children.Add(settingsScroll);

			ImgFooterBG = CreateBoundImage(AnimationCLS.Icon_PopupFooter);
			Grid.SetRow(ImgFooterBG, 5);
			Grid.SetColumn(ImgFooterBG, 0);
			Grid.SetColumnSpan(ImgFooterBG, 4);
			ImgFooterBG.Aspect = Aspect.Fill;
			ImgFooterBG.Margin = new Thickness(1);
			popupGrid.Children.Add(ImgFooterBG);

			LblBack = CreateFooterButton(1, "LblBack");
			LblBack.Completed += CancelHandle_TouchCompleted;
			popupGrid.Children.Add(LblBack);

			lblSaveButton = CreateFooterButton(2, "lblSaveButton");
			lblSaveButton.Completed += Handle_TouchCompleted;
			popupGrid.Children.Add(lblSaveButton);

			rootGrid.Children.Add(popupGrid);
			mainLayout.Children.Add(rootGrid,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

			Content = mainLayout;
		}

		private static string Translate(string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		/// <summary>
		/// Each call adds a new recognizer, so calling it twice on one view fires the handler twice
		/// per tap.
		/// </summary>
		private static void AddTapHandler(View view, EventHandler handler)
		{
			var tap = new TapGestureRecognizer();
			tap.Tapped += handler;
			view.GestureRecognizers.Add(tap);
		}

		private static Image CreateBoundImage(ImageSource source)
		{
			var image = new Image();
			image.SetBinding(Image.SourceProperty, new Binding(".", source: source));
			return image;
		}

		private static Label CreateSettingLabel(string textKey, int row)
		{
			var label = new Label();
			Grid.SetRow(label, row);
			Grid.SetColumn(label, 0);
			label.Text = Translate(textKey);
			label.FontSize = 15;
			label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			label.HorizontalOptions = LayoutOptions.Start;
			label.VerticalOptions = LayoutOptions.Center;
			return label;
		}

		private static RoundedBox CreateColorBox(int row, string colorPath, EventHandler tapped)
		{
			var box = new RoundedBox { CornerRadius = 1 };
			Grid.SetRow(box, row);
			Grid.SetColumn(box, 1);
			Grid.SetColumnSpan(box, 2);
			box.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
			box.Margin = new Thickness(0, 10, 0, 10);
			AddTapHandler(box, tapped);
			return box;
		}

		private static Image CreateMoreIcon(int row, EventHandler tapped)
		{
			var image = new Image();
			Grid.SetRow(image, row);
			Grid.SetColumn(image, 2);
			image.Source = "iconmore";
			image.VerticalOptions = LayoutOptions.Center;
			image.WidthRequest = 25;
			image.HeightRequest = 25;
			image.HorizontalOptions = LayoutOptions.End;
			AddTapHandler(image, tapped);
			return image;
		}

		private Image CreateCheckImage(string source)
		{
			var image = new Image();
			Grid.SetRow(image, 5);
			Grid.SetColumn(image, 0);
			image.Margin = new Thickness(2);
			image.HorizontalOptions = LayoutOptions.Start;
			image.VerticalOptions = LayoutOptions.Center;
			image.Source = source;
			image.Opacity = 1;
			image.WidthRequest = 35;
			image.HeightRequest = 35;
			AddTapHandler(image, OnDisableEmo);
			return image;
		}

		/// <summary>
		/// Every slide is 150 wide and starts in column 1, spanning two columns. It covers rowSpan
		/// rows starting at row, aligned to the top-left of that area.
		/// </summary>
		private static void PlaceSlide(View slide, int row, int rowSpan, double height)
		{
			Grid.SetRow(slide, row);
			Grid.SetRowSpan(slide, rowSpan);
			Grid.SetColumn(slide, 1);
			Grid.SetColumnSpan(slide, 2);
			slide.WidthRequest = 150;
			slide.HeightRequest = height;
			slide.HorizontalOptions = LayoutOptions.Start;
			slide.VerticalOptions = LayoutOptions.Start;
		}

		/// <summary>
		/// Footer buttons sit in popup row 5. Pressing one scales it to 0.9.
		/// </summary>
		private static SubmitImage CreateFooterButton(int column, string textKey)
		{
			var button = new SubmitImage();
			Grid.SetRow(button, 5);
			Grid.SetColumn(button, column);
			button.VerticalOptions = LayoutOptions.Center;
			button.HorizontalOptions = LayoutOptions.Center;
			button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
			button.SetValue(BiDi.WidthProperty, 390d);
			button.SetValue(BiDi.HeightProperty, 90d);
			button.SetValue(SubmitImage.LabelFontSizeProperty, "15");
			button.LabelText = Translate(textKey);
			button.SetValue(SubmitImage.RegularScaleProperty, 1d);
			button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			return button;
		}
	}
}
