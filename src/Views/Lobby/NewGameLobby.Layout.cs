using DLToolkit.Forms.Controls;
using BraroDex.LanguageHelpers;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables.SubViews;
using System;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// The main grid's star-weighted rows hold the banner, game-type tabs, filter bar and table
        /// lists.
        /// </summary>
        private void InitializeComponent()
        {
            var relativeLayout = new MR.Gestures.RelativeLayout();
            MainGrid = new Grid();
            BackgroungBG = new Image();
            CV_TopAdvertiseBanner = new WebView();
            GameMenuBG = new Image();
            BtnAllGames = new Image();
            BtnCobraGames = new Image();
            BtnTexasGames = new Image();
            BtnPLOGames = new Image();
            Btn5CardsGames = new Image();
            Btn6CardsGames = new Image();
            Btn7CardsGames = new Image();
            BtnFilterGames = new Image();
            GameTableList = new ListView(ListViewCachingStrategy.RecycleElement);
            GameTableList2 = new FlowListView();
            FrameTest = new BoxView();
            lblGameLobbyNoDataFound = new Image();
            FilterOption = new BraroDex.Views.Menu.MainLobbyFilters();
            MenuOption = new BraroDex.Views.Menu.MenuOption();
            IPhoneMenuOption = new BraroDex.Views.IPhone.IPhoneMenuOption();
            ActPageLoder = new ActivityIndicator();
            lblGeastureLable = new NativeLabel();
            IconSwipeDownGesture = new Image();
            ContentPageLobby = this;

            this.Resources = new ResourceDictionary
            {
                { "TableNameColor", new BraroDex.UtilityClasses.GameLobbyColorConverter() },
                { "AssignStarImage", new VIPStarImgConverter() },
                { "ConverterDict2Img", new ConverterDict2Img() },
                { "DSFValueConvert", new DSFValueConverter() },
                { "SetProfileImage", new ProfileImageFromURL() },
                { "GameIDToGameTypeIconConverter", new GameIDToGameTypeIconConverter() },
                { "GameIDToGameBGImageConverter", new GameIDToGameBGImageConverter() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() },
                { "CurrencyConverter", new CurrencyConverter() },
                { "GameIdVisiblelityConverter", new GameIdVisiblelityConverter() },
            };

            this.BackgroundColor = Color.FromRgba(0, 0, 0, 255);
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.ControlTemplate = (Xamarin.Forms.ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

            #region MainPage
            relativeLayout.Rotated += Cell_Rotated;

            MainGrid.RowSpacing = 0;
            MainGrid.ColumnSpacing = 0;
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));

            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.Tapped += OnImageBGTap;
            MainGrid.GestureRecognizers.Add(backgroundTap);

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13.385, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5.156, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4.6875, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58.385, GridUnitType.Star) });

            BackgroungBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.GameLobbyBG));
            BackgroungBG.Aspect = Aspect.Fill;
            Grid.SetRow(BackgroungBG, 0);
            Grid.SetRowSpan(BackgroungBG, 4);
            Grid.SetColumn(BackgroungBG, 0);
            Grid.SetColumnSpan(BackgroungBG, 3);
            RelativeLayout.SetWidthConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Height));
            MainGrid.Children.Add(BackgroungBG);

            CV_TopAdvertiseBanner.BackgroundColor = Color.FromRgba(16, 16, 16, 255);
            CV_TopAdvertiseBanner.IsEnabled = false;
            CV_TopAdvertiseBanner.HorizontalOptions = LayoutOptions.FillAndExpand;
            CV_TopAdvertiseBanner.VerticalOptions = LayoutOptions.FillAndExpand;
            CV_TopAdvertiseBanner.Margin = new Thickness(0, 0, 0, 0);
            Grid.SetRow(CV_TopAdvertiseBanner, 0);
            Grid.SetColumn(CV_TopAdvertiseBanner, 0);
            Grid.SetColumnSpan(CV_TopAdvertiseBanner, 3);
            MainGrid.Children.Add(CV_TopAdvertiseBanner);

            GameMenuBG.Source = ImageSource.FromFile("Menubarbg");
            GameMenuBG.VerticalOptions = LayoutOptions.Center;
            Grid.SetRow(GameMenuBG, 1);
            Grid.SetColumn(GameMenuBG, 0);
            Grid.SetColumnSpan(GameMenuBG, 3);
            GameMenuBG.Aspect = Aspect.Fill;
            MainGrid.Children.Add(GameMenuBG);

            var gameTypeScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            Grid.SetRow(gameTypeScroll, 1);
            Grid.SetColumn(gameTypeScroll, 0);
            Grid.SetColumnSpan(gameTypeScroll, 3);

            var gameTypeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 0, 0, 0),
            };

            void AddGameTypeButton(Image button, string sourcePath, EventHandler tapped)
            {
                button.SetBinding(Image.SourceProperty, sourcePath);
                button.VerticalOptions = LayoutOptions.Center;
                button.SetValue(BiDi.WidthProperty, 180d);
                button.SetValue(BiDi.HeightProperty, 80d);
                button.Aspect = Aspect.AspectFit;
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                button.GestureRecognizers.Add(tap);
                gameTypeStack.Children.Add(button);
            }

            AddGameTypeButton(BtnAllGames, "ImageAllSource", OnTabAll_Tapped);
            AddGameTypeButton(BtnCobraGames, "ImageCobraSource", OnTabCobra_Tapped);
            AddGameTypeButton(BtnTexasGames, "ImageTexasSource", OnTabTexas_Tapped);
            AddGameTypeButton(BtnPLOGames, "ImagePLOSource", OnTabPLO_Tapped);
            AddGameTypeButton(Btn5CardsGames, "Image5CardsSource", OnTab5Card_Tapped);
            AddGameTypeButton(Btn6CardsGames, "Image6CardsSource", OnTab6Card_Tapped);
            AddGameTypeButton(Btn7CardsGames, "Image7CardsSource", OnTab7Card_Tapped);

            gameTypeScroll.Content = gameTypeStack;
            MainGrid.Children.Add(gameTypeScroll);

            var filterGrid = new Grid
            {
                ColumnSpacing = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            Grid.SetRow(filterGrid, 2);
            Grid.SetColumn(filterGrid, 0);
            Grid.SetColumnSpan(filterGrid, 3);
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.93, GridUnitType.Star) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88.14, GridUnitType.Star) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.93, GridUnitType.Star) });

            var checkBoxStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            Grid.SetRow(checkBoxStack, 0);
            Grid.SetColumn(checkBoxStack, 1);

            CSTCheckBox CreateFilterCheckBox(string checkId, string textKey)
            {
                var checkBox = new CSTCheckBox();
                checkBox.SetValue(BiDi.WidthProperty, 400d);
                checkBox.SetValue(BiDi.HeightProperty, 80d);
                checkBox.SetValue(CSTCheckBox.CheckIDProperty, checkId);
                checkBox.SetValue(CSTCheckBox.ChackedImageSourceProperty, "CheckLobbyFilter2");
                checkBox.SetValue(CSTCheckBox.UnCheckedImageSourceProperty, "CheckLobbyFilter1");
                checkBox.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                checkBox.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                checkBox.CheckText = (string)new TranslateExtension { Text = textKey }.ProvideValue(null);
                checkBox.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
                checkBox.SetValue(CSTCheckBox.IsCheckedProperty, false);
                return checkBox;
            }

            var hideFullTables = CreateFilterCheckBox("HideFullTbl", "lblHideFT");
            checkBoxStack.Children.Add(hideFullTables);

            var hideEmptyTables = CreateFilterCheckBox("HideEmptyTbl", "lblHideET");
            hideEmptyTables.SetValue(View.MarginProperty, new Thickness(20, 0, 0, 0));
            checkBoxStack.Children.Add(hideEmptyTables);

            filterGrid.Children.Add(checkBoxStack);

            BtnFilterGames.SetBinding(Image.SourceProperty, "ImageFilterSource");
            Grid.SetRow(BtnFilterGames, 0);
            Grid.SetColumn(BtnFilterGames, 2);
            BtnFilterGames.HorizontalOptions = LayoutOptions.CenterAndExpand;
            BtnFilterGames.VerticalOptions = LayoutOptions.CenterAndExpand;
            BtnFilterGames.Aspect = Aspect.Fill;
            BtnFilterGames.SetValue(BiDi.WidthProperty, 50d);
            BtnFilterGames.SetValue(BiDi.HeightProperty, 50d);
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += OnTabFilter_Tapped;
            BtnFilterGames.GestureRecognizers.Add(filterTap);
            filterGrid.Children.Add(BtnFilterGames);

            MainGrid.Children.Add(filterGrid);

            GameTableList.BackgroundColor = Color.Transparent;
            Grid.SetRow(GameTableList, 3);
            Grid.SetColumn(GameTableList, 0);
            Grid.SetColumnSpan(GameTableList, 3);
            GameTableList.IsVisible = true;
            GameTableList.SelectionMode = ListViewSelectionMode.None;
            GameTableList.IsPullToRefreshEnabled = true;
            GameTableList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            GameTableList.SetBinding(ListView.RefreshCommandProperty, "FlowListRefreshCommand");
            GameTableList.ItemTapped += Handle_ItemTapped;
            GameTableList.SeparatorVisibility = SeparatorVisibility.Default;
            GameTableList.SeparatorColor = Color.Transparent;
            GameTableList.HasUnevenRows = true;
            var listItemTemplate = new DataTemplate();
            var listItemLoader = new TableCellTemplate
            {
                root = this,
                parentValues = new object[] { listItemTemplate, GameTableList, MainGrid, relativeLayout, this }
            };
            ((Xamarin.Forms.Internals.IDataTemplate)listItemTemplate).LoadTemplate = listItemLoader.LoadDataTemplate;
            GameTableList.ItemTemplate = listItemTemplate;
            MainGrid.Children.Add(GameTableList);

            GameTableList2.BackgroundColor = Color.Transparent;
            Grid.SetRow(GameTableList2, 3);
            Grid.SetColumn(GameTableList2, 0);
            Grid.SetColumnSpan(GameTableList2, 3);
            GameTableList2.IsVisible = false;
            GameTableList2.SeparatorVisibility = SeparatorVisibility.Default;
            GameTableList2.HasUnevenRows = true;
            GameTableList2.FlowColumnCount = 2;
            GameTableList2.FlowItemTapped += Handle_ItemTapped;
            var flowItemTemplate = new DataTemplate();
            var flowItemLoader = new GameTableFlowItemTemplate
            {
                root = this,
                parentValues = new object[] { flowItemTemplate, GameTableList2, MainGrid, relativeLayout, this }
            };
            ((Xamarin.Forms.Internals.IDataTemplate)flowItemTemplate).LoadTemplate = flowItemLoader.LoadDataTemplate;
            GameTableList2.FlowColumnTemplate = flowItemTemplate;
            MainGrid.Children.Add(GameTableList2);

            FrameTest.SetBinding(VisualElement.IsVisibleProperty, "IsBGFrameVisible");
            Grid.SetRow(FrameTest, 0);
            Grid.SetColumn(FrameTest, 0);
            Grid.SetColumnSpan(FrameTest, 3);
            Grid.SetRowSpan(FrameTest, 4);
            FrameTest.BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            MainGrid.Children.Add(FrameTest);

            Grid.SetRow(lblGameLobbyNoDataFound, 3);
            Grid.SetColumn(lblGameLobbyNoDataFound, 0);
            Grid.SetColumnSpan(lblGameLobbyNoDataFound, 3);
            lblGameLobbyNoDataFound.SetBinding(VisualElement.IsVisibleProperty, "IsShowNoDataFoundIcon");
            lblGameLobbyNoDataFound.SetValue(BiDi.HeightProperty, 177d);
            lblGameLobbyNoDataFound.SetValue(BiDi.WidthProperty, 385d);
            lblGameLobbyNoDataFound.HorizontalOptions = LayoutOptions.Center;
            lblGameLobbyNoDataFound.VerticalOptions = LayoutOptions.Center;
            var noDataEnglish = new DataTrigger(typeof(Image))
            {
                Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
                Value = "en",
            };
            noDataEnglish.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("NoDataFound.png") });
            lblGameLobbyNoDataFound.Triggers.Add(noDataEnglish);
            var noDataSpanish = new DataTrigger(typeof(Image))
            {
                Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
                Value = "es",
            };
            noDataSpanish.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("NoDataFound_es.png") });
            lblGameLobbyNoDataFound.Triggers.Add(noDataSpanish);
            MainGrid.Children.Add(lblGameLobbyNoDataFound);

            Grid.SetRow(FilterOption, 3);
            Grid.SetRowSpan(FilterOption, 2);
            FilterOption.HeightRequest = 500;
            Grid.SetColumn(FilterOption, 1);
            Grid.SetColumnSpan(FilterOption, 3);
            FilterOption.HorizontalOptions = LayoutOptions.End;
            FilterOption.VerticalOptions = LayoutOptions.StartAndExpand;
            FilterOption.SetBinding(VisualElement.IsVisibleProperty, "IsFilterVisible");
            FilterOption.ItemClicked_Reset += ItemClicked_Reset;
            FilterOption.Margin = new Thickness(0, 0, 0, 10);
            MainGrid.Children.Add(FilterOption);

            Grid.SetRow(MenuOption, 0);
            Grid.SetRowSpan(MenuOption, 4);
            Grid.SetColumn(MenuOption, 0);
            Grid.SetColumnSpan(MenuOption, 2);
            MenuOption.HorizontalOptions = LayoutOptions.Start;
            MenuOption.VerticalOptions = LayoutOptions.Start;
            MenuOption.Margin = new Thickness(0, 0, 0, 50);
            MenuOption.SetBinding(VisualElement.IsVisibleProperty, "IsMenuVisible");
            MenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            MainGrid.Children.Add(MenuOption);

            Grid.SetRow(IPhoneMenuOption, 0);
            Grid.SetRowSpan(IPhoneMenuOption, 4);
            Grid.SetColumn(IPhoneMenuOption, 0);
            Grid.SetColumnSpan(IPhoneMenuOption, 2);
            IPhoneMenuOption.HorizontalOptions = LayoutOptions.Start;
            IPhoneMenuOption.VerticalOptions = LayoutOptions.Start;
            IPhoneMenuOption.SetBinding(VisualElement.IsVisibleProperty, "IsIPhoneMenuVisible");
            IPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            MainGrid.Children.Add(IPhoneMenuOption);

            Grid.SetRow(ActPageLoder, 3);
            Grid.SetColumn(ActPageLoder, 0);
            Grid.SetColumnSpan(ActPageLoder, 3);
            ActPageLoder.HorizontalOptions = LayoutOptions.Center;
            ActPageLoder.VerticalOptions = LayoutOptions.Center;
            ActPageLoder.Color = Color.White;
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            MainGrid.Children.Add(ActPageLoder);

            Grid.SetRow(lblGeastureLable, 3);
            Grid.SetColumn(lblGeastureLable, 0);
            Grid.SetColumnSpan(lblGeastureLable, 3);
            lblGeastureLable.SetValue(Label.TextProperty, "Drag down to change view");
            lblGeastureLable.SetValue(Label.TextColorProperty, Color.White);
            lblGeastureLable.SetValue(Label.FontSizeProperty, App.DefaultFontSize15);
            lblGeastureLable.SetValue(BiDi.MarginProperty, new Thickness(0, -310, 0, 0));
            lblGeastureLable.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            lblGeastureLable.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
            lblGeastureLable.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            var gestureEnglish = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
                Value = "en",
            };
            gestureEnglish.Setters.Add(new Setter { Property = Label.TextProperty, Value = "Drag down to change view" });
            lblGeastureLable.Triggers.Add(gestureEnglish);
            var gestureSpanish = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(".", source: SettingsImplementationChanges.Lang),
                Value = "es",
            };
            gestureSpanish.Setters.Add(new Setter { Property = Label.TextProperty, Value = "Arrastre hacia abajo para cambiar la vista" });
            lblGeastureLable.Triggers.Add(gestureSpanish);
            MainGrid.Children.Add(lblGeastureLable);

            Grid.SetRow(IconSwipeDownGesture, 3);
            Grid.SetColumn(IconSwipeDownGesture, 0);
            Grid.SetColumnSpan(IconSwipeDownGesture, 3);
            IconSwipeDownGesture.Source = ImageSource.FromFile("Navigator_DragDown.png");
            IconSwipeDownGesture.WidthRequest = 120;
            IconSwipeDownGesture.HeightRequest = 120;
            IconSwipeDownGesture.HorizontalOptions = LayoutOptions.Center;
            IconSwipeDownGesture.VerticalOptions = LayoutOptions.Center;
            IconSwipeDownGesture.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            MainGrid.Children.Add(IconSwipeDownGesture);

            relativeLayout.Children.Add(MainGrid);
            this.Content = relativeLayout;
            #endregion
        }
    }
}
