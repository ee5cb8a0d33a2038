using System;
using DLToolkit.Forms.Controls;
using BraroDex.LanguageHelpers;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using BraroDex.Views.ActionButton;
using BraroDex.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileDataForCobra : PopupPage, IDisposable
    {
        /// <summary>
        /// Builds the page in code. Each named part is registered in the name scope, and its
        /// StyleId is set when empty.
        /// </summary>
        private void InitializeComponent()
        {
            var setProfileImage = new ProfileImageFromURL();

            ImgClosePopup = new Image();
            BG_PlayerAvatar = new Image();
            ImgPlayerAvatar = new Image();
            ColorNote = new NativeEntry();
            Tick1 = new Image();
            Tick2 = new Image();
            Tick3 = new Image();
            Tick4 = new Image();
            Tick5 = new Image();
            Tick6 = new Image();
            chkMutePlayer = new CSTCheckBox();
            EmojiItemList = new FlowListView();
            BtnKICK = new Button();

            var colorNoteGrid = new Grid();
            var contentGrid = new Grid();
            var container = new Grid();
            var rlayMain = new RelativeLayout();
            var scrlLayout = new ScrollView();

            var nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);

            void RegisterName(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            RegisterName("ImgClosePopup", ImgClosePopup);
            RegisterName("BG_PlayerAvatar", BG_PlayerAvatar);
            RegisterName("ImgPlayerAvatar", ImgPlayerAvatar);
            RegisterName("ColorNote", ColorNote);
            RegisterName("Tick1", Tick1);
            RegisterName("Tick2", Tick2);
            RegisterName("Tick3", Tick3);
            RegisterName("Tick4", Tick4);
            RegisterName("Tick5", Tick5);
            RegisterName("Tick6", Tick6);
            RegisterName("chkMutePlayer", chkMutePlayer);
            RegisterName("EmojiItemList", EmojiItemList);
            RegisterName("BtnKICK", BtnKICK);

            Resources = new ResourceDictionary();
            Resources.Add("SetProfileImage", setProfileImage);
            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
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

            container.RowSpacing = 0;
            container.ColumnSpacing = 0;
            RelativeLayout.SetHeightConstraint(container, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(container, Constraint.RelativeToParent(parent => parent.Width));
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.ColumnSpacing = 0;
            contentGrid.RowSpacing = 0;
            contentGrid.Padding = new Thickness(0);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            var headerRow = new RowDefinition();
            headerRow.SetValue(BiDi.RowHeightProperty, new GridLength(125));
            contentGrid.RowDefinitions.Add(headerRow);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(39, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            var BG_main = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(BG_main, 0);
            Grid.SetRowSpan(BG_main, 10);
            Grid.SetColumn(BG_main, 0);
            Grid.SetColumnSpan(BG_main, 5);
            BG_main.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            contentGrid.Children.Add(BG_main);

            var BG_header = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(BG_header, 0);
            Grid.SetColumn(BG_header, 0);
            Grid.SetColumnSpan(BG_header, 5);
            BG_header.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            contentGrid.Children.Add(BG_header);

            var lblTitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = new Color(0.7254902124404907, 0.7254902124404907, 0.7254902124404907, 1),
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "TabProfile" }).ProvideValue(null),
                FontSize = App.DefaultFontSize20
            };
            Grid.SetRow(lblTitle, 0);
            Grid.SetColumn(lblTitle, 1);
            Grid.SetColumnSpan(lblTitle, 3);
            contentGrid.Children.Add(lblTitle);

            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 3);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            ImgClosePopup.SetValue(BiDi.WidthProperty, 78d);
            ImgClosePopup.SetValue(BiDi.HeightProperty, 78d);
            ImgClosePopup.HorizontalOptions = LayoutOptions.End;
            ImgClosePopup.VerticalOptions = LayoutOptions.StartAndExpand;
            ImgClosePopup.Margin = new Thickness(5, 5, 5, 9);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            contentGrid.Children.Add(ImgClosePopup);

            Grid.SetRow(BG_PlayerAvatar, 1);
            Grid.SetRowSpan(BG_PlayerAvatar, 2);
            Grid.SetColumn(BG_PlayerAvatar, 1);
            Grid.SetColumnSpan(BG_PlayerAvatar, 3);
            BG_PlayerAvatar.Source = ImageSource.FromFile("AvatarBlack");
            BG_PlayerAvatar.SetValue(BiDi.HeightProperty, 190d);
            BG_PlayerAvatar.SetValue(BiDi.WidthProperty, 190d);
            BG_PlayerAvatar.HorizontalOptions = LayoutOptions.Center;
            BG_PlayerAvatar.VerticalOptions = LayoutOptions.Center;
            contentGrid.Children.Add(BG_PlayerAvatar);

            ImgPlayerAvatar.SetBinding(Image.SourceProperty, new Binding("PlayerImageURL", converter: setProfileImage));
            ImgPlayerAvatar.SetValue(BiDi.HeightProperty, 163d);
            ImgPlayerAvatar.SetValue(BiDi.WidthProperty, 163d);
            Grid.SetRow(ImgPlayerAvatar, 1);
            Grid.SetRowSpan(ImgPlayerAvatar, 2);
            Grid.SetColumn(ImgPlayerAvatar, 1);
            Grid.SetColumnSpan(ImgPlayerAvatar, 3);
            ImgPlayerAvatar.Margin = new Thickness(0, 0, 0, -1);
            ImgPlayerAvatar.HorizontalOptions = LayoutOptions.Center;
            ImgPlayerAvatar.VerticalOptions = LayoutOptions.Center;
            contentGrid.Children.Add(ImgPlayerAvatar);

            var lblCobraName = new Label
            {
                TextColor = Color.White,
                FontSize = 16,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblCobraName, 3);
            Grid.SetColumn(lblCobraName, 1);
            Grid.SetColumnSpan(lblCobraName, 3);
            lblCobraName.SetBinding(Label.TextProperty, "lblUserName");
            contentGrid.Children.Add(lblCobraName);

            var lblCobraUsername = new Label
            {
                Opacity = 0,
                TextColor = Color.White,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(-15, 15, 0, -10)
            };
            Grid.SetRow(lblCobraUsername, 2);
            Grid.SetColumn(lblCobraUsername, 2);
            Grid.SetColumnSpan(lblCobraUsername, 3);
            lblCobraUsername.SetBinding(Label.TextProperty, new Binding("lblUserId", stringFormat: "User ID : {0}"));
            contentGrid.Children.Add(lblCobraUsername);

            Grid.SetRow(ColorNote, 4);
            Grid.SetColumn(ColorNote, 1);
            Grid.SetColumnSpan(ColorNote, 3);
            ColorNote.SetBinding(Entry.TextProperty, "TagText");
            ColorNote.Placeholder = (string)((IMarkupExtension)new TranslateExtension { Text = "lblTagText" }).ProvideValue(null);
            ColorNote.HorizontalOptions = LayoutOptions.FillAndExpand;
            ColorNote.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            ColorNote.FontSize = 14;
            ColorNote.IsPlayerEntry = true;
            ColorNote.VerticalOptions = LayoutOptions.FillAndExpand;
            contentGrid.Children.Add(ColorNote);

            Grid.SetRow(colorNoteGrid, 5);
            Grid.SetColumn(colorNoteGrid, 1);
            colorNoteGrid.BackgroundColor = Color.Transparent;
            Grid.SetColumnSpan(colorNoteGrid, 3);
            colorNoteGrid.RowSpacing = 0;
            colorNoteGrid.ColumnSpacing = 0;
            colorNoteGrid.Padding = new Thickness(0);
            colorNoteGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            colorNoteGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            colorNoteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < 6; i++)
                colorNoteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
            colorNoteGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            colorNoteGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            void AddColorNote(int column, string colorPath, Image tick, EventHandler tapped)
            {
                var note = new RoundedBox
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(note, 0);
                Grid.SetColumn(note, column);
                note.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
                note.SetValue(BiDi.HeightProperty, 75d);
                note.SetValue(BiDi.WidthProperty, 75d);
                note.SetValue(RoundedBox.CornerRadiusProperty, 2d);
                var noteTap = new TapGestureRecognizer();
                noteTap.Tapped += tapped;
                note.GestureRecognizers.Add(noteTap);
                colorNoteGrid.Children.Add(note);

                Grid.SetRow(tick, 0);
                Grid.SetColumn(tick, column);
                tick.SetValue(BiDi.HeightProperty, 44d);
                tick.SetValue(BiDi.WidthProperty, 44d);
                tick.Source = ImageSource.FromFile("IconTick3");
                tick.VerticalOptions = LayoutOptions.Center;
                tick.HorizontalOptions = LayoutOptions.Center;
                tick.Opacity = 0;
                var tickTap = new TapGestureRecognizer();
                tickTap.Tapped += tapped;
                tick.GestureRecognizers.Add(tickTap);
                colorNoteGrid.Children.Add(tick);
            }

            AddColorNote(1, "FNoteColor", Tick1, FirstTap);
            AddColorNote(2, "SNoteColor", Tick2, SecondTap);
            AddColorNote(3, "TNoteColor", Tick3, ThirdTap);
            AddColorNote(4, "FourNoteColor", Tick4, FourthTap);
            AddColorNote(5, "FifthNoteColor", Tick5, FifthTap);
            AddColorNote(6, "SixNoteColor", Tick6, SixthTap);
            contentGrid.Children.Add(colorNoteGrid);

            var lineImage = new Image
            {
                Source = ImageSource.FromFile("line"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(lineImage, 0);
            Grid.SetColumnSpan(lineImage, 5);
            Grid.SetRow(lineImage, 6);
            contentGrid.Children.Add(lineImage);

            Grid.SetRow(chkMutePlayer, 7);
            Grid.SetColumn(chkMutePlayer, 1);
            Grid.SetColumnSpan(chkMutePlayer, 2);
            chkMutePlayer.SetValue(CSTCheckBox.CheckIDProperty, "MutePlayer");
            chkMutePlayer.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
            chkMutePlayer.CheckText = (string)((IMarkupExtension)new TranslateExtension { Text = "lblMutePlayer" }).ProvideValue(null);
            chkMutePlayer.VerticalOptions = LayoutOptions.Start;
            chkMutePlayer.HorizontalOptions = LayoutOptions.Start;
            contentGrid.Children.Add(chkMutePlayer);

            var btnReportPlayer = new SubmitImage();
            btnReportPlayer.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnMinBuyIn"));
            btnReportPlayer.LabelText = (string)((IMarkupExtension)new TranslateExtension { Text = "lblReportPlayer" }).ProvideValue(null);
            btnReportPlayer.SetValue(SubmitImage.LabelFontSizeProperty, "13");
            Grid.SetColumn(btnReportPlayer, 3);
            Grid.SetRow(btnReportPlayer, 7);
            btnReportPlayer.SetValue(BiDi.HeightProperty, 80d);
            btnReportPlayer.SetValue(BiDi.WidthProperty, 310d);
            btnReportPlayer.HorizontalOptions = LayoutOptions.End;
            btnReportPlayer.VerticalOptions = LayoutOptions.Center;
            btnReportPlayer.SetValue(SubmitImage.RegularScaleProperty, 1d);
            btnReportPlayer.SetValue(SubmitImage.PressedScaleProperty, 0.9d);
            btnReportPlayer.Completed += OnReportAbuse;
            contentGrid.Children.Add(btnReportPlayer);

            EmojiItemList.BackgroundColor = Color.Transparent;
            Grid.SetRow(EmojiItemList, 8);
            Grid.SetColumn(EmojiItemList, 1);
            Grid.SetColumnSpan(EmojiItemList, 3);
            EmojiItemList.Margin = new Thickness(0, 10, 0, 10);
            EmojiItemList.SeparatorVisibility = SeparatorVisibility.Default;
            EmojiItemList.HorizontalOptions = LayoutOptions.Center;
            EmojiItemList.HasUnevenRows = true;
            EmojiItemList.SetValue(FlowListView.FlowColumnCountProperty, 4);
            EmojiItemList.FlowItemTapped += Handle_EmojiItemTapped;
            var emojiItemTemplate = new DataTemplate();
            var emojiTemplateLoader = new EmojiTemplate
            {
                parentValues = new object[] { emojiItemTemplate, EmojiItemList, contentGrid, container, rlayMain, scrlLayout, this },
                root = this
            };
            ((global::Xamarin.Forms.Internals.IDataTemplate)emojiItemTemplate).LoadTemplate = emojiTemplateLoader.LoadDataTemplate;
            EmojiItemList.SetValue(FlowListView.FlowColumnTemplateProperty, emojiItemTemplate);
            contentGrid.Children.Add(EmojiItemList);

            BtnKICK.Text = "Kick";
            BtnKICK.IsVisible = false;
            BtnKICK.BackgroundColor = Color.Red;
            Grid.SetRow(BtnKICK, 9);
            BtnKICK.TranslationY = -10;
            Grid.SetColumn(BtnKICK, 1);
            Grid.SetColumnSpan(BtnKICK, 3);
            BtnKICK.HorizontalOptions = LayoutOptions.Center;
            BtnKICK.VerticalOptions = LayoutOptions.Center;
            BtnKICK.Clicked += OnBtnKickClicked;
            contentGrid.Children.Add(BtnKICK);

            container.Children.Add(contentGrid);
            rlayMain.Children.Add(container);
            scrlLayout.Content = rlayMain;
            Content = scrlLayout;
        }
    }
}
