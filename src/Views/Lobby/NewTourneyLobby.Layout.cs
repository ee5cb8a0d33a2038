/*
 * Builds the lobby page in code: a tab bar, two data-bound lists sharing one row, overlays, and
 * language-driven text.
 */
using System;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby {

    public partial class NewTourneyLobby : global::Xamarin.Forms.ContentPage, global::System.IDisposable {

        /// <summary>
        /// Each off/on tab image pair shares one menu column, and opacity decides which one shows.
        /// </summary>
        private void InitializeComponent() {
            var mainLayout = new MR.Gestures.RelativeLayout();

            ContentPageLobby = this;
            MainGrid = new Grid();
            GameMenuBG = new Image();
            BtnAllGames = new Image();
            BtnAllGames_Over = new Image();
            BtnTexas = new Image();
            BtnTexas_Over = new Image();
            BtnOmaha = new Image();
            BtnOmaha_Over = new Image();
            BtnFilter = new Image();
            TourneyList1 = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate);
            TourneyList2 = new DLToolkit.Forms.Controls.FlowListView();
            ActPageLoder = new ActivityIndicator();
            FrameTourn = new BoxView();
            ImgNoDataFound = new Image();
            TourneyFilterOption = new BraroDex.Views.Menu.TourneyFilters();
            MenuOption = new BraroDex.Views.Menu.MenuOption();
            IPhoneMenuOption = new BraroDex.Views.IPhone.IPhoneMenuOption();
            lblGeastureLable = new BraroDex.NativeControls.NativeLabel();
            IconSwipeDownGesture = new Image();

            Resources = new ResourceDictionary {
                { "TourneyNameColor", new BraroDex.UtilityClasses.GameLobbyColorConverter() },
                { "AssignStarImage", new BraroDex.UtilityClasses.VIPStarImgConverter() },
                { "AssignRImage", new BraroDex.UtilityClasses.ConvertTourmentRImage() },
                { "UTCTimeConverter", new BraroDex.UtilityClasses.UTCDateTimeToDeviceDateTimeConverterClubMTT() },
                { "AssignLate", new BraroDex.UtilityClasses.ConvertTourmentLateImage() },
                { "DSFValueConvert", new BraroDex.UtilityClasses.DSFValueConverter() },
                { "SetTourneyHeaderImage", new BraroDex.UtilityClasses.TourneyListHeaderImageFromURL() },
                { "InverseBoolConverter", new BraroDex.UtilityClasses.TournamentsStatusConverterTournament() },
                { "ObjSpanishTextConverter", new BraroDex.UtilityClasses.SpanishTextConverter() },
                { "StartTimeVisibility", new BraroDex.UtilityClasses.StartTimeVisibility() },
                { "CurrencyConverter", new BraroDex.UtilityClasses.CurrencyConverter() }
            };
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BackgroundColor = Color.FromRgb(15, 15, 15);
            ControlTemplate = (Xamarin.Forms.ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

            mainLayout.Rotated += Cell_Rotated;

            MainGrid.RowSpacing = 0;
            MainGrid.ColumnSpacing = 0;
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.Tapped += OnImageBGTap;
            MainGrid.GestureRecognizers.Add(backgroundTap);
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5.156, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75.4575, GridUnitType.Star) });

            var backgroundImage = new Image();
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(Binding.SelfPath, source: BraroDex.UtilityClasses.AnimationCLS.NewTourneyLobbyBG));
            backgroundImage.Aspect = Aspect.Fill;
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 4);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 3);
            RelativeLayout.SetWidthConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Height));
            MainGrid.Children.Add(backgroundImage);

            var menuGrid = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(menuGrid, 1);
            Grid.SetColumn(menuGrid, 0);
            Grid.SetColumnSpan(menuGrid, 3);
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.94, GridUnitType.Star) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.67, GridUnitType.Star) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.67, GridUnitType.Star) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.67, GridUnitType.Star) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42.1, GridUnitType.Star) });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.94, GridUnitType.Star) });

            GameMenuBG.Source = "Menubarbg";
            GameMenuBG.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(GameMenuBG, 0);
            Grid.SetColumnSpan(GameMenuBG, 8);
            GameMenuBG.Aspect = Aspect.Fill;
            menuGrid.Children.Add(GameMenuBG);

            void SetUpTab(Image tab, string source, double opacity, int column, EventHandler tapped) {
                tab.Source = source;
                tab.Opacity = opacity;
                Grid.SetRow(tab, 0);
                Grid.SetColumn(tab, column);
                tab.SetValue(BiDi.WidthProperty, 180d);
                tab.SetValue(BiDi.HeightProperty, 80d);
                tab.Aspect = Aspect.AspectFit;
                tab.HorizontalOptions = LayoutOptions.CenterAndExpand;
                tab.VerticalOptions = LayoutOptions.CenterAndExpand;
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                tab.GestureRecognizers.Add(tap);
                menuGrid.Children.Add(tab);
            }

            SetUpTab(BtnAllGames, "GameLobbyBtnAllOff", 0, 1, OnAllTab_Tapped);
            SetUpTab(BtnAllGames_Over, "GameLobbyBtnAllOn", 1, 1, OnAllTab_Tapped);
            SetUpTab(BtnTexas, "GameLobbyBtnTexasOff", 1, 3, OnBtnTexasTab_Tapped);
            SetUpTab(BtnTexas_Over, "GameLobbyBtnTexasOn", 0, 3, OnBtnTexasTab_Tapped);
            SetUpTab(BtnOmaha, "GameLobbyBtnPLOOff", 1, 5, OnBtnOmahaTab_Tapped);
            SetUpTab(BtnOmaha_Over, "GameLobbyBtnPLOOn", 0, 5, OnBtnOmahaTab_Tapped);

            BtnFilter.Source = "GameLobbyBtnFilter";
            Grid.SetRow(BtnFilter, 0);
            Grid.SetColumn(BtnFilter, 6);
            BtnFilter.HorizontalOptions = LayoutOptions.EndAndExpand;
            BtnFilter.VerticalOptions = LayoutOptions.CenterAndExpand;
            BtnFilter.Aspect = Aspect.Fill;
            BtnFilter.SetValue(BiDi.WidthProperty, 50d);
            BtnFilter.SetValue(BiDi.HeightProperty, 50d);
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += OnBtnTourneyFilter_Tapped;
            BtnFilter.GestureRecognizers.Add(filterTap);
            menuGrid.Children.Add(BtnFilter);
            MainGrid.Children.Add(menuGrid);

            TourneyList1.BackgroundColor = Color.Transparent;
            Grid.SetRow(TourneyList1, 2);
            Grid.SetColumn(TourneyList1, 0);
            Grid.SetColumnSpan(TourneyList1, 3);
            TourneyList1.IsVisible = true;
            TourneyList1.SetBinding(ListView.ItemsSourceProperty, "Items");
            TourneyList1.IsPullToRefreshEnabled = true;
            TourneyList1.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            TourneyList1.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            TourneyList1.ItemTapped += Handle_ItemTapped;
            TourneyList1.SeparatorVisibility = SeparatorVisibility.Default;
            TourneyList1.SeparatorColor = Color.Transparent;
            TourneyList1.HasUnevenRows = true;
            TourneyList1.Margin = new Thickness(2, 10, 2, 0);
            var tourneyListTemplate = new DataTemplate();
            var tourneyListTemplateLoader = new TourneyListCellTemplate {
                parentValues = new object[] { tourneyListTemplate, TourneyList1, MainGrid, mainLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)tourneyListTemplate).LoadTemplate = tourneyListTemplateLoader.LoadDataTemplate;
            TourneyList1.ItemTemplate = tourneyListTemplate;
            MainGrid.Children.Add(TourneyList1);

            TourneyList2.BackgroundColor = Color.Transparent;
            Grid.SetRow(TourneyList2, 2);
            Grid.SetColumn(TourneyList2, 0);
            Grid.SetColumnSpan(TourneyList2, 3);
            TourneyList2.IsVisible = false;
            TourneyList2.SeparatorVisibility = SeparatorVisibility.None;
            TourneyList2.HasUnevenRows = true;
            TourneyList2.FlowColumnCount = 2;
            TourneyList2.FlowItemTapped += Handle_ItemTapped;
            TourneyList2.IsPullToRefreshEnabled = true;
            TourneyList2.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            TourneyList2.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            var tourneyGridTemplate = new DataTemplate();
            var tourneyGridTemplateLoader = new TourneyItemTemplate {
                parentValues = new object[] { tourneyGridTemplate, TourneyList2, MainGrid, mainLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)tourneyGridTemplate).LoadTemplate = tourneyGridTemplateLoader.LoadDataTemplate;
            TourneyList2.FlowColumnTemplate = tourneyGridTemplate;
            MainGrid.Children.Add(TourneyList2);

            Grid.SetRow(ActPageLoder, 0);
            Grid.SetRowSpan(ActPageLoder, 3);
            Grid.SetColumn(ActPageLoder, 0);
            Grid.SetColumnSpan(ActPageLoder, 3);
            ActPageLoder.HorizontalOptions = LayoutOptions.Center;
            ActPageLoder.VerticalOptions = LayoutOptions.Center;
            ActPageLoder.Color = Color.White;
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            MainGrid.Children.Add(ActPageLoder);

            FrameTourn.IsVisible = false;
            Grid.SetRow(FrameTourn, 0);
            Grid.SetColumn(FrameTourn, 0);
            Grid.SetColumnSpan(FrameTourn, 3);
            Grid.SetRowSpan(FrameTourn, 4);
            FrameTourn.BackgroundColor = new Color(7 / 255.0, 8 / 255.0, 10 / 255.0, 0.6);
            MainGrid.Children.Add(FrameTourn);

            Grid.SetRow(ImgNoDataFound, 2);
            Grid.SetColumn(ImgNoDataFound, 0);
            Grid.SetColumnSpan(ImgNoDataFound, 3);
            ImgNoDataFound.IsVisible = false;
            ImgNoDataFound.SetValue(BiDi.HeightProperty, 177d);
            ImgNoDataFound.SetValue(BiDi.WidthProperty, 385d);
            ImgNoDataFound.HorizontalOptions = LayoutOptions.Center;
            ImgNoDataFound.VerticalOptions = LayoutOptions.Center;
            var noDataEnglishTrigger = new DataTrigger(typeof(Image)) {
                Binding = new Binding(Binding.SelfPath, source: BraroDex.UtilityClasses.SettingsImplementationChanges.Lang),
                Value = "en"
            };
            noDataEnglishTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("NoDataFound.png") });
            ImgNoDataFound.Triggers.Add(noDataEnglishTrigger);
            var noDataSpanishTrigger = new DataTrigger(typeof(Image)) {
                Binding = new Binding(Binding.SelfPath, source: BraroDex.UtilityClasses.SettingsImplementationChanges.Lang),
                Value = "es"
            };
            noDataSpanishTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("NoDataFound_es.png") });
            ImgNoDataFound.Triggers.Add(noDataSpanishTrigger);
            MainGrid.Children.Add(ImgNoDataFound);

            Grid.SetRow(TourneyFilterOption, 2);
            TourneyFilterOption.HeightRequest = 700;
            Grid.SetColumn(TourneyFilterOption, 1);
            Grid.SetColumnSpan(TourneyFilterOption, 2);
            TourneyFilterOption.HorizontalOptions = LayoutOptions.End;
            TourneyFilterOption.VerticalOptions = LayoutOptions.StartAndExpand;
            TourneyFilterOption.IsVisible = false;
            TourneyFilterOption.ItemClicked_Reset += ItemClicked_Reset;
            TourneyFilterOption.Margin = new Thickness(0, -10, 0, 10);
            MainGrid.Children.Add(TourneyFilterOption);

            Grid.SetRow(MenuOption, 0);
            Grid.SetRowSpan(MenuOption, 3);
            Grid.SetColumn(MenuOption, 0);
            Grid.SetColumnSpan(MenuOption, 2);
            MenuOption.HorizontalOptions = LayoutOptions.Start;
            MenuOption.VerticalOptions = LayoutOptions.Start;
            MenuOption.SetValue(BiDi.MarginProperty, new Thickness(0, 0, 0, 50));
            MenuOption.IsVisible = false;
            MenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            MainGrid.Children.Add(MenuOption);

            Grid.SetRow(IPhoneMenuOption, 0);
            Grid.SetRowSpan(IPhoneMenuOption, 3);
            Grid.SetColumn(IPhoneMenuOption, 0);
            Grid.SetColumnSpan(IPhoneMenuOption, 2);
            IPhoneMenuOption.HorizontalOptions = LayoutOptions.Start;
            IPhoneMenuOption.VerticalOptions = LayoutOptions.Start;
            IPhoneMenuOption.IsVisible = false;
            IPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            MainGrid.Children.Add(IPhoneMenuOption);

            Grid.SetRow(lblGeastureLable, 2);
            Grid.SetColumn(lblGeastureLable, 0);
            Grid.SetColumnSpan(lblGeastureLable, 3);
            lblGeastureLable.Text = "Drag down to change view";
            lblGeastureLable.TextColor = Color.White;
            lblGeastureLable.FontSize = App.DefaultFontSize15;
            lblGeastureLable.SetValue(BiDi.MarginProperty, new Thickness(0, -310, 0, 0));
            lblGeastureLable.HorizontalTextAlignment = TextAlignment.Center;
            lblGeastureLable.VerticalTextAlignment = TextAlignment.Center;
            lblGeastureLable.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            var gestureEnglishTrigger = new DataTrigger(typeof(Label)) {
                Binding = new Binding(Binding.SelfPath, source: BraroDex.UtilityClasses.SettingsImplementationChanges.Lang),
                Value = "en"
            };
            gestureEnglishTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "Drag down to change view" });
            lblGeastureLable.Triggers.Add(gestureEnglishTrigger);
            var gestureSpanishTrigger = new DataTrigger(typeof(Label)) {
                Binding = new Binding(Binding.SelfPath, source: BraroDex.UtilityClasses.SettingsImplementationChanges.Lang),
                Value = "es"
            };
            gestureSpanishTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "Arrastre hacia abajo para cambiar la vista" });
            lblGeastureLable.Triggers.Add(gestureSpanishTrigger);
            MainGrid.Children.Add(lblGeastureLable);

            Grid.SetRow(IconSwipeDownGesture, 2);
            Grid.SetColumn(IconSwipeDownGesture, 0);
            Grid.SetColumnSpan(IconSwipeDownGesture, 3);
            IconSwipeDownGesture.Source = "Navigator_DragDown.png";
            IconSwipeDownGesture.WidthRequest = 120;
            IconSwipeDownGesture.HeightRequest = 120;
            IconSwipeDownGesture.HorizontalOptions = LayoutOptions.Center;
            IconSwipeDownGesture.VerticalOptions = LayoutOptions.Center;
            IconSwipeDownGesture.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            MainGrid.Children.Add(IconSwipeDownGesture);

            mainLayout.Children.Add(MainGrid);
            Content = mainLayout;
        }
    }
}
