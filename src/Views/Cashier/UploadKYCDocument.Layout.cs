/*
 * Builds the KYC upload popup in code: a centered rounded panel with a header, close icon, two
 * tappable document images with delete icons, four bound entries, a submit image and label pair,
 * and a scrolling note.
 */
using BraroDex.LanguageHelpers;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {
        private Grid MainGrid;
        private Label lblKycPopup;
        private Image ImgClosePopup;
        private Image KYCDocument1;
        private Image KYCDocument2;
        private NativeEntry lblPanNo;
        private NativeEntry lblAdharNo;
        private NativeEntry txt_FirstName;
        private NativeEntry txt_LastName;
        private Image SubmitButton;
        private Label LblSubmitButton;
        private Label KycNote1;
        private ActivityIndicator LoginPageLoder;

        public UploadKYCDocument()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The popup grid's IsEnabled is the inverse of IsShowLoadrPage. This blocks input while
        /// the loader runs. The loader shares row 1 with formGrid and is added after it, so it
        /// draws on top.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ObjBoolConvert", new InverseBooleanConverter());

            this.CloseWhenBackgroundIsClicked = false;
            this.HasKeyboardOffset = false;
            this.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,

                PositionOut = MoveAnimationOptions.Center,

                ScaleIn = 1,

                ScaleOut = 1,

                DurationIn = 200,

                DurationOut = 200,

                EasingIn = Easing.CubicIn,

                EasingOut = Easing.SpringOut,

                HasBackgroundAnimation = true

            };

            var mainLayout = new RelativeLayout();

            MainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5
            };
            Grid.SetRow(popupBackground, 1);
            Grid.SetColumn(popupBackground, 1);
            popupBackground.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            MainGrid.Children.Add(popupBackground);

            var popupGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: (IValueConverter)Resources["ObjBoolConvert"]));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var headerBox = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#ABAAA9"),
                BorderColor = Color.FromHex("#ABAAA9"),
                BorderThickness = 2,
                CornerRadius = 0,
                Margin = new Thickness(2, 2, 2, 0)
            };
            Grid.SetRow(headerBox, 0);
            Grid.SetColumn(headerBox, 0);
            popupGrid.Children.Add(headerBox);

            lblKycPopup = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "lblKycPopup" }).ProvideValue(null),
                FontSize = 22
            };
            Grid.SetRow(lblKycPopup, 0);
            Grid.SetColumn(lblKycPopup, 0);
            popupGrid.Children.Add(lblKycPopup);

            ImgClosePopup = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 0);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.IconCircle_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var formGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(5, 5, 5, 10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(formGrid, 1);
            Grid.SetColumn(formGrid, 0);
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(110) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            KYCDocument1 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(KYCDocument1, 0);
            Grid.SetColumn(KYCDocument1, 0);
            Grid.SetColumnSpan(KYCDocument1, 2);
            var document1Tap = new TapGestureRecognizer();
            document1Tap.Tapped += OnImageClick;
            KYCDocument1.GestureRecognizers.Add(document1Tap);
            formGrid.Children.Add(KYCDocument1);

            var panCardLabel = new Label
            {
                FontSize = 14,
                Text = "Pan Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(panCardLabel, 1);
            Grid.SetColumn(panCardLabel, 0);
            Grid.SetColumnSpan(panCardLabel, 2);
            formGrid.Children.Add(panCardLabel);

            var deleteDocument1 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(deleteDocument1, 1);
            Grid.SetColumn(deleteDocument1, 1);
            var delete1Tap = new TapGestureRecognizer();
            delete1Tap.Tapped += OnDelete1Click;
            deleteDocument1.GestureRecognizers.Add(delete1Tap);
            formGrid.Children.Add(deleteDocument1);

            KYCDocument2 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(KYCDocument2, 0);
            Grid.SetColumn(KYCDocument2, 2);
            Grid.SetColumnSpan(KYCDocument2, 2);
            var document2Tap = new TapGestureRecognizer();
            document2Tap.Tapped += OnKYCDocument2;
            KYCDocument2.GestureRecognizers.Add(document2Tap);
            formGrid.Children.Add(KYCDocument2);

            var aadharCardLabel = new Label
            {
                FontSize = 14,
                Text = "Aadhar Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(aadharCardLabel, 1);
            Grid.SetColumn(aadharCardLabel, 2);
            Grid.SetColumnSpan(aadharCardLabel, 2);
            formGrid.Children.Add(aadharCardLabel);

            var deleteDocument2 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(deleteDocument2, 1);
            Grid.SetColumn(deleteDocument2, 3);
            var delete2Tap = new TapGestureRecognizer();
            delete2Tap.Tapped += OnDelete2Click;
            deleteDocument2.GestureRecognizers.Add(delete2Tap);
            formGrid.Children.Add(deleteDocument2);

            lblPanNo = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = (string)((IMarkupExtension)new TranslateExtension { Text = "lblPanNo" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(lblPanNo, 3);
            Grid.SetColumn(lblPanNo, 0);
            Grid.SetColumnSpan(lblPanNo, 4);
            lblPanNo.SetBinding(Entry.TextProperty, "PANCardNumber");
            lblPanNo.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            formGrid.Children.Add(lblPanNo);

            lblAdharNo = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = (string)((IMarkupExtension)new TranslateExtension { Text = "lblAdharNo" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(lblAdharNo, 4);
            Grid.SetColumn(lblAdharNo, 0);
            Grid.SetColumnSpan(lblAdharNo, 4);
            lblAdharNo.SetBinding(Entry.TextProperty, "AdharCardNumber");
            lblAdharNo.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            lblAdharNo.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            formGrid.Children.Add(lblAdharNo);

            txt_FirstName = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = (string)((IMarkupExtension)new TranslateExtension { Text = "lblFirstName" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(txt_FirstName, 5);
            Grid.SetColumn(txt_FirstName, 0);
            Grid.SetColumnSpan(txt_FirstName, 4);
            txt_FirstName.SetBinding(Entry.TextProperty, "PlayerFirstName");
            txt_FirstName.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            formGrid.Children.Add(txt_FirstName);

            txt_LastName = new NativeEntry
            {
                IsShowBGC = true,
                Placeholder = (string)((IMarkupExtension)new TranslateExtension { Text = "lblLastName" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black,
                IsBorderless = true,
                Margin = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(txt_LastName, 6);
            Grid.SetColumn(txt_LastName, 0);
            Grid.SetColumnSpan(txt_LastName, 4);
            txt_LastName.SetBinding(Entry.TextProperty, "PlayerLastName");
            txt_LastName.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            formGrid.Children.Add(txt_LastName);

            SubmitButton = new Image
            {
                Source = "BtnBlank",
                BackgroundColor = Color.Transparent,
                WidthRequest = 164,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(SubmitButton, 7);
            Grid.SetColumn(SubmitButton, 0);
            Grid.SetColumnSpan(SubmitButton, 4);
            var submitImageTap = new TapGestureRecognizer();
            submitImageTap.Tapped += OnSubmitButton;
            SubmitButton.GestureRecognizers.Add(submitImageTap);
            formGrid.Children.Add(SubmitButton);

            LblSubmitButton = new Label
            {
                FontSize = 20,
                TextColor = Color.FromHex("#2C2D2E"),
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "LblSubmitButton" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LblSubmitButton, 7);
            Grid.SetColumn(LblSubmitButton, 0);
            Grid.SetColumnSpan(LblSubmitButton, 4);
            var submitLabelTap = new TapGestureRecognizer();
            submitLabelTap.Tapped += OnSubmitButton;
            LblSubmitButton.GestureRecognizers.Add(submitLabelTap);
            formGrid.Children.Add(LblSubmitButton);

            var noteLabel = new Label
            {
                TextColor = Color.Black,
                Text = "Note:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 0, 0, 0)
            };
            Grid.SetRow(noteLabel, 8);
            Grid.SetColumn(noteLabel, 0);
            Grid.SetColumnSpan(noteLabel, 4);
            if (Device.RuntimePlatform == Device.iOS)
                noteLabel.FontSize = 13;
            formGrid.Children.Add(noteLabel);

            var noteScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(noteScroll, 9);
            Grid.SetColumn(noteScroll, 0);
            Grid.SetColumnSpan(noteScroll, 4);

            KycNote1 = new Label
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            KycNote1.SetBinding(Label.TextProperty, "KYCNote");
            if (Device.RuntimePlatform == Device.iOS)
                KycNote1.FontSize = 12;
            noteScroll.Content = KycNote1;
            formGrid.Children.Add(noteScroll);

            popupGrid.Children.Add(formGrid);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.FromHex("#1777CE")
            };
            Grid.SetRow(LoginPageLoder, 1);
            Grid.SetColumn(LoginPageLoder, 0);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoadrPage");
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoadrPage");
            popupGrid.Children.Add(LoginPageLoder);

            MainGrid.Children.Add(popupGrid);
            mainLayout.Children.Add(MainGrid);

            Content = mainLayout;
        }
    }
}
