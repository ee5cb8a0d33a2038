using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.LanguageHelpers;
using BraroDex.NativeControls;
using BraroDex.Views.ActionButton;

namespace BraroDex.Views.LOGIN
{
    public partial class RegisterPage : ContentPage
    {
        private Grid MainGrid;
        private Image BtnClose;
        private NativeEntry Email;
        private NativeEntry txt_Password;
        private Image EyeOn;
        private Image EyeOff;
        private NativeEntry RAlis;
        private NativeEntry EmailAddress;
        private Image Btn_SendEmailOTP;
        private NativeEntry EmailOTP;
        private SubmitImage Btn_VerifyEmailOTP;
        private Picker CountryPicker;
        private NativeEntry ISDNo;
        private NativeEntry MobileNo;
        private Image Btn_SendMobileOTP;
        private NativeEntry MobileOTP;
        private SubmitImage Btn_VerifyMobileOTP;
        private NativeEntry RFName;
        private NativeEntry RLName;
        private NativeEntry RRefranceId;
        private Image AcceptBtn;
        private Image AcceptBtn1;
        private Label AcceptPrivacy;
        private SubmitImage Btn_RegisterUser;
        private SubmitImage LoginHere;
        private SubmitImage ForgotPass;
        private AbsoluteLayout LoderRegisterParent;
        private ActivityIndicator PageRegisterLoder;

        /// <summary>
        /// Children added later draw above earlier ones in the same cell, so the transparent
        /// overlay over rows 6–7 sits on top of the mobile and OTP controls while IsMobileVerify is
        /// true. Keep it after them.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.FromRgb(48, 48, 48);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            MainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(57.5, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            var background = new Image { Source = "LoginBG", Aspect = Aspect.Fill };
            Grid.SetRow(background, 0);
            Grid.SetRowSpan(background, 6);
            Grid.SetColumn(background, 0);
            Grid.SetColumnSpan(background, 3);
            RelativeLayout.SetWidthConstraint(background, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(background, Constraint.RelativeToParent(parent => parent.Height));
            MainGrid.Children.Add(background);

            var logo = new Image
            {
                Source = "logo.png",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(logo, 0);
            Grid.SetRowSpan(logo, 2);
            Grid.SetColumn(logo, 0);
            Grid.SetColumnSpan(logo, 3);
            logo.SetValue(BiDi.HeightProperty, 278d);
            logo.SetValue(BiDi.WidthProperty, 644d);
            MainGrid.Children.Add(logo);

            BtnClose = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Source = "PopupClose1",
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(BtnClose, 0);
            Grid.SetColumn(BtnClose, 2);
            BtnClose.SetValue(BiDi.WidthProperty, 78d);
            BtnClose.SetValue(BiDi.HeightProperty, 78d);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClose;
            BtnClose.GestureRecognizers.Add(closeTap);
            MainGrid.Children.Add(BtnClose);

            var scroll = new ScrollView { Padding = new Thickness(0), Margin = new Thickness(0) };
            Grid.SetRow(scroll, 2);
            Grid.SetColumn(scroll, 0);
            Grid.SetColumnSpan(scroll, 3);

            var formGrid = new Grid();
            for (int row = 0; row < 11; row++)
            {
                formGrid.RowDefinitions.Add(CreateScaledRow());
            }
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            Email = new NativeEntry();
            PlaceEntry(Email, 0, 1, "RegUserName", App.DefaultFontSize16, 830d);
            Email.Placeholder = "Username* (4-12 characters)";
            Email.Keyboard = Keyboard.Email;
            formGrid.Children.Add(Email);
            formGrid.Children.Add(CreateIcon("icon_user.png", 0, 1));

            txt_Password = new NativeEntry();
            PlaceEntry(txt_Password, 1, 1, "RegPassword", App.DefaultFontSize16, 830d);
            txt_Password.IsPassword = true;
            txt_Password.IsCustomtPassword = true;
            txt_Password.Placeholder = Translate("RegisterPassword");
            txt_Password.FontFamily = "BANKGOTHIC";
            formGrid.Children.Add(txt_Password);

            EyeOn = CreateEyeIcon("Eye_On", 1d);
            formGrid.Children.Add(EyeOn);
            EyeOff = CreateEyeIcon("Eye_Off", 0d);
            formGrid.Children.Add(EyeOff);

            var passwordToggle = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 15,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(passwordToggle, 1);
            Grid.SetColumn(passwordToggle, 1);
            var toggleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toggleTap.Tapped += OnTapPass;
            passwordToggle.GestureRecognizers.Add(toggleTap);
            formGrid.Children.Add(passwordToggle);

            RAlis = new NativeEntry();
            PlaceEntry(RAlis, 2, 1, "RegAlias", App.DefaultFontSize16, 830d);
            RAlis.TextTransform = TextTransform.Uppercase;
            RAlis.Placeholder = "Alias* (2-5 characters)";
            RAlis.MaxLength = 5;
            RAlis.Keyboard = Keyboard.Email;
            formGrid.Children.Add(RAlis);
            formGrid.Children.Add(CreateIcon("icon_user.png", 2, 1));

            EmailAddress = new NativeEntry();
            PlaceEntry(EmailAddress, 3, 1, "RegUserEmailId", App.DefaultFontSize14, 830d);
            EmailAddress.Placeholder = "Email Address";
            EmailAddress.Margin = IosTopMargin();
            formGrid.Children.Add(EmailAddress);
            formGrid.Children.Add(CreateIcon("iconEMAIL", 3, 1));
            Btn_SendEmailOTP = CreateSendOTPButton(3, "SendEmailOTP");
            formGrid.Children.Add(Btn_SendEmailOTP);

            EmailOTP = new NativeEntry();
            PlaceEntry(EmailOTP, 4, 1, "EmailOTP", App.DefaultFontSize14, 560d);
            EmailOTP.Placeholder = Translate("lblVerificationCode");
            EmailOTP.SetValue(NativeEntry.IsMobileNumbersProperty, true);
            formGrid.Children.Add(EmailOTP);
            Btn_VerifyEmailOTP = CreateVerifyOTPButton(4, "VerifyEmailOTP");
            formGrid.Children.Add(Btn_VerifyEmailOTP);

            CountryPicker = new Picker { Title = "Country", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(CountryPicker, 5);
            Grid.SetColumn(CountryPicker, 1);
            CountryPicker.SelectedIndexChanged += OnCountrySelected;
            formGrid.Children.Add(CountryPicker);

            var mobileGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(mobileGrid, 6);
            Grid.SetColumn(mobileGrid, 1);
            mobileGrid.RowDefinitions.Add(CreateScaledRow());
            mobileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            mobileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mobileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(69, GridUnitType.Star) });

            ISDNo = new NativeEntry();
            PlaceEntry(ISDNo, 0, 0, "ISDNum", App.DefaultFontSize16, 240.5);
            ISDNo.Placeholder = Translate("RegisterISDNo");
            ISDNo.IsReadOnly = true;
            ISDNo.MaxLength = 3;
            ISDNo.Margin = IosTopMargin();
            ISDNo.SetValue(NativeEntry.IsMobileNumbersProperty, true);
            ISDNo.SetValue(NativeEntry.IsISDTProperty, true);
            mobileGrid.Children.Add(ISDNo);

            MobileNo = new NativeEntry();
            PlaceEntry(MobileNo, 0, 2, "RegMobileNo", App.DefaultFontSize16, 564.4);
            MobileNo.Placeholder = "Mobile Number";
            MobileNo.MaxLength = 10;
            MobileNo.Margin = IosTopMargin();
            MobileNo.SetValue(NativeEntry.IsMobileNumbersProperty, true);
            mobileGrid.Children.Add(MobileNo);
            mobileGrid.Children.Add(CreateIcon("iconMobile", 0, 0));
            formGrid.Children.Add(mobileGrid);
            Btn_SendMobileOTP = CreateSendOTPButton(6, "SendMobileOTP");
            formGrid.Children.Add(Btn_SendMobileOTP);

            MobileOTP = new NativeEntry();
            PlaceEntry(MobileOTP, 7, 1, "UserMobileOPT", App.DefaultFontSize14, 560d);
            MobileOTP.Placeholder = Translate("lblVerificationCode");
            MobileOTP.SetValue(NativeEntry.IsMobileNumbersProperty, true);
            formGrid.Children.Add(MobileOTP);
            Btn_VerifyMobileOTP = CreateVerifyOTPButton(7, "VerifyMobileOTP");
            formGrid.Children.Add(Btn_VerifyMobileOTP);

            var verifyOverlay = new BoxView { BackgroundColor = Color.Transparent };
            Grid.SetRow(verifyOverlay, 6);
            Grid.SetRowSpan(verifyOverlay, 2);
            Grid.SetColumn(verifyOverlay, 0);
            Grid.SetColumnSpan(verifyOverlay, 3);
            verifyOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsMobileVerify");
            formGrid.Children.Add(verifyOverlay);

            RFName = new NativeEntry();
            PlaceEntry(RFName, 8, 1, "RegFirstName", App.DefaultFontSize16, 830d);
            RFName.Placeholder = "First Name";
            RFName.MaxLength = 20;
            RFName.Keyboard = Keyboard.Email;
            formGrid.Children.Add(RFName);
            formGrid.Children.Add(CreateIcon("icon_user.png", 8, 1));

            RLName = new NativeEntry();
            PlaceEntry(RLName, 9, 1, "RegLastName", App.DefaultFontSize16, 830d);
            RLName.Placeholder = "Last Name";
            RLName.MaxLength = 20;
            RLName.Keyboard = Keyboard.Email;
            formGrid.Children.Add(RLName);
            formGrid.Children.Add(CreateIcon("icon_user.png", 9, 1));

            RRefranceId = new NativeEntry();
            PlaceEntry(RRefranceId, 10, 1, "RegReferralID", App.DefaultFontSize16, 830d);
            RRefranceId.Placeholder = Translate("RegisterRefrrel");
            RRefranceId.MaxLength = 15;
            RRefranceId.Keyboard = Keyboard.Email;
            RRefranceId.Unfocused += ReferID_Unfocused;
            formGrid.Children.Add(RRefranceId);
            formGrid.Children.Add(CreateIcon("icon_RFID.png", 10, 1));

            scroll.Content = formGrid;
            MainGrid.Children.Add(scroll);

            AcceptBtn = CreateCheckBox("CheckBox1", 1d);
            MainGrid.Children.Add(AcceptBtn);
            AcceptBtn1 = CreateCheckBox("CheckBox2", 0d);
            MainGrid.Children.Add(AcceptBtn1);

            AcceptPrivacy = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(AcceptPrivacy, 3);
            Grid.SetColumn(AcceptPrivacy, 1);
            AcceptPrivacy.SetValue(BiDi.MarginProperty, new Thickness(60, 6, 0, 0));
            var termsSpan = new Span
            {
                Text = Translate("lblTermsAndConditions"),
                TextColor = Color.FromRgb(255, 235, 78),
                FontSize = App.DefaultFontSize13
            };
            var termsTap = new TapGestureRecognizer();
            termsTap.Tapped += OnAcceptLableClick;
            termsSpan.GestureRecognizers.Add(termsTap);
            var termsText = new FormattedString();
            termsText.Spans.Add(termsSpan);
            AcceptPrivacy.FormattedText = termsText;
            MainGrid.Children.Add(AcceptPrivacy);

            Btn_RegisterUser = new SubmitImage();
            Grid.SetRow(Btn_RegisterUser, 4);
            Grid.SetColumn(Btn_RegisterUser, 1);
            SetupSubmitImage(Btn_RegisterUser, Translate("lblRegister"), "btnSignUp.png");
            Btn_RegisterUser.Completed += OnRegisterUserClick;
            MainGrid.Children.Add(Btn_RegisterUser);

            var linksGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(linksGrid, 5);
            Grid.SetColumn(linksGrid, 1);

            LoginHere = new SubmitImage();
            SetupSubmitImage(LoginHere, Translate("lblLoginHere"), "btnRegister.png");
            Grid.SetColumn(LoginHere, 0);
            LoginHere.Completed += Login_Tapped;
            linksGrid.Children.Add(LoginHere);

            ForgotPass = new SubmitImage();
            SetupSubmitImage(ForgotPass, Translate("lblForgotPass"), "btnRegister.png");
            Grid.SetColumn(ForgotPass, 1);
            ForgotPass.Completed += ForgetPassword_Tapped;
            linksGrid.Children.Add(ForgotPass);
            MainGrid.Children.Add(linksGrid);

            LoderRegisterParent = new AbsoluteLayout
            {
                Margin = new Thickness(0, 12, 0, -12),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(LoderRegisterParent, 1);
            Grid.SetRow(LoderRegisterParent, 2);
            PageRegisterLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            LoderRegisterParent.Children.Add(PageRegisterLoder);
            MainGrid.Children.Add(LoderRegisterParent);

            var root = new RelativeLayout();
            root.Children.Add(MainGrid);
            Content = root;
        }

        private static string Translate(string key)
        {
            // The cast throws if ProvideValue returns something other than a string or null.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static Thickness IosTopMargin()
        {
            // Thickness(0, 5) adds 5 above and below on iOS only. Other platforms get no margin.
            return Device.RuntimePlatform == Device.iOS ? new Thickness(0, 5) : new Thickness(0);
        }

        private static RowDefinition CreateScaledRow()
        {
            var row = new RowDefinition();
            // 172 leaves 2 units over the 170 entry height that PlaceEntry sets, in the same BiDi
            // units.
            row.SetValue(BiDi.RowHeightProperty, new GridLength(172));
            return row;
        }

        private static void PlaceEntry(NativeEntry entry, int row, int column, string bindingPath, double fontSize, double width)
        {
            Grid.SetRow(entry, row);
            Grid.SetColumn(entry, column);
            // The path resolves against the page's BindingContext. A misspelt path leaves the
            // field unbound without an exception.
            entry.SetBinding(Entry.TextProperty, bindingPath);
            entry.HorizontalOptions = LayoutOptions.StartAndExpand;
            entry.VerticalOptions = LayoutOptions.CenterAndExpand;
            entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            entry.FontSize = fontSize;
            entry.IsLoginPassBG = true;
            // 830 fills the middle column. The OTP entries use 560 to leave room for the verify
            // button, and 240.5 plus 564.4 splits the mobile row 30:69.
            entry.SetValue(BiDi.WidthProperty, width);
            entry.SetValue(BiDi.HeightProperty, 170d);
        }

        private static Image CreateIcon(string source, int row, int column)
        {
            var icon = new Image
            {
                Source = source,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(icon, row);
            Grid.SetColumn(icon, column);
            icon.SetValue(BiDi.WidthProperty, 60d);
            icon.SetValue(BiDi.HeightProperty, 60d);
            return icon;
        }

        /// <summary>
        /// The On and Off icons share row 1 and are shown or hidden by opacity 1 or 0. Both always
        /// call OnTapPass.
        /// </summary>
        private Image CreateEyeIcon(string source, double opacity)
        {
            var eye = new Image
            {
                Source = source,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Opacity = opacity,
                Margin = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(eye, 1);
            Grid.SetColumn(eye, 1);
            eye.SetValue(BiDi.WidthProperty, 60d);
            eye.SetValue(BiDi.HeightProperty, 60d);
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnTapPass;
            eye.GestureRecognizers.Add(tap);
            return eye;
        }

        private static Image CreateSendOTPButton(int row, string commandPath)
        {
            var button = new Image
            {
                Source = "SendOTP",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(button, row);
            Grid.SetColumn(button, 1);
            var tap = new TapGestureRecognizer();
            // The command comes only from the binding, so the tap does nothing if the context has
            // no property at commandPath.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            button.GestureRecognizers.Add(tap);
            return button;
        }

        private static SubmitImage CreateVerifyOTPButton(int row, string commandPath)
        {
            var button = new SubmitImage();
            Grid.SetRow(button, row);
            Grid.SetColumn(button, 1);
            SetupSubmitImage(button, Translate("lblVerify"), "btnRegister.png");
            button.HorizontalOptions = LayoutOptions.EndAndExpand;
            button.SetBinding(SubmitImage.CommandProperty, commandPath);
            return button;
        }

        private Image CreateCheckBox(string source, double opacity)
        {
            var checkBox = new Image
            {
                Source = source,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Opacity = opacity,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The 50-wide box shares MainGrid row 3 with AcceptPrivacy, whose 60 left margin keeps
            // its text clear of the box.
            Grid.SetRow(checkBox, 3);
            Grid.SetColumn(checkBox, 1);
            checkBox.SetValue(BiDi.HeightProperty, 50d);
            checkBox.SetValue(BiDi.WidthProperty, 50d);
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnAcceptBtnClick;
            checkBox.GestureRecognizers.Add(tap);
            return checkBox;
        }

        private static void SetupSubmitImage(SubmitImage button, string labelText, string source)
        {
            button.LabelText = labelText;
            button.SetValue(SubmitImage.LabelFontSizeProperty, "14");
            button.VerticalOptions = LayoutOptions.CenterAndExpand;
            button.HorizontalOptions = LayoutOptions.FillAndExpand;
            button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile(source));
            button.SetValue(SubmitImage.RegularScaleProperty, 1d);
            // The button draws at 90% size while pressed and at full size otherwise.
            button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
        }
    }
}
