/*
 * Builds a poker game table page from a table object and wires its controls and event handlers.
 * The constructor decodes the game type into flags, builds the XAML layout and then adds the
 * cards, buttons, popups and tab bar. It ends by starting the async LoadGameTable without waiting
 * for it. OnAppearing and OnDisappearing keep the view model's IsGameTabActive in step with
 * whether the page is showing.
 */
using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// The order matters. SetGameType must set IsRITTable and IsTourney before the slide-up
        /// panel is built from them, and InitializeComponent must run before any named element is
        /// used. An exception is logged and leaves the page only partly built.
        /// </summary>
        public GameTable(object TempObj)
        {
            try
            {
                objTable = TempObj;
                // GameID goes through Convert.ToInt32 and is then cast to the GameType enum.
                SetGameType((GameType)Convert.ToInt32(objTable.GameID));
                ObjPlayerCards = new PlayerCards();
                BackgroundColor = Color.FromRgb(19, 22, 25);
                // With DisplayScaleY of 1.5 this gives -180.0, rounded to one decimal place.
                defualtCardYLocation = Math.Round(App.DisplayScaleY * -120.0f, 1);

                InitializeComponent();
                slideUp = new CSTGameTableSlideUpPanel(IsRITTable, IsTourney) { IsVisible = false, VerticalOptions = LayoutOptions.End };
                // Inserting at the close view's index puts the panel just before it in the child
                // order, so the close view stays drawn above the panel.
                MainGridLayout.Children.Insert(MainGridLayout.Children.IndexOf(ObjCloseGameTableView), slideUp);
                foreach (CSTPlayerControl Player in new[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 })
                    Player.OnSeatHereClicked += PlayerControl_OnSeatHereClicked;

                DealCards();
                AddCommunityCards();
                EmojiMover();
                AddActionButtons();
                AddPREPOSTActionButtons();
                AddPopups();
                MultiTableTabBarView.AddMessaginCenterForTopCards();
                AddSmallTableTabBar();
                MultiTableTabBarView.CloseBtnClicked += OnCloseClicked;
                MultiTableTabBarView.LobbyClicked += OnLobbyClicked;
                MultiTableTabBarView.TabCardCommand += TabCardCommand;
                TapGestureRecognizer SliderRecognizer = new TapGestureRecognizer();
                SliderRecognizer.Tapped += (sender, e) => ShowMenuControl(true);
                imgSlider.GestureRecognizers.Add(SliderRecognizer);
                PlayerMenuControl.OnNewSliderClicked += PlayerMenuControl_OnNewSliderClicked;
                // Both subscriptions are keyed to this page and only receive messages whose sender
                // is App.
                MessagingCenter.Subscribe<App, string>(this, "ChangePlayerAvatar", (sender, Avatar) => ChangePlayerProfile(Avatar));
                MessagingCenter.Subscribe<App, string[]>(this, "SetPlayerNoteColor", (sender, PlayerColorCode) => SetColorCode(PlayerColorCode));
                // LoadGameTable is async void, so the constructor returns before it finishes.
                LoadGameTable();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-GameTable " + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (objGameTablesViewModel != null)
                objGameTablesViewModel.IsGameTabActive = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (objGameTablesViewModel != null)
                objGameTablesViewModel.IsGameTabActive = false;
        }

        /// <summary>
        /// The flags can overlap: OMAHARIT sets both IsOmahaTable and IsRITTable, and OMAHASTT sets
        /// both IsTourney and IsOmahaTourney. OMAHA5, OMAHA6 and OMAHA7 set only their own numbered
        /// flag, not IsOmahaTable.
        /// </summary>
        private void SetGameType(GameType objGameType)
        {
            IsTourney = objGameType == GameType.TEXASSTT || objGameType == GameType.TEXASMTT || objGameType == GameType.OMAHASTT || objGameType == GameType.OMAHAMTT;
            IsOmahaTable = objGameType == GameType.OMAHA || objGameType == GameType.OMAHAHILO || objGameType == GameType.OMAHARIT;
            IsOmahaTourney = objGameType == GameType.OMAHASTT || objGameType == GameType.OMAHAMTT;
            IsOmahaTable5 = objGameType == GameType.OMAHA5 || objGameType == GameType.OMAHA5RIT;
            IsOmahaTable6 = objGameType == GameType.OMAHA6 || objGameType == GameType.OMAHA6RIT;
            IsOmahaTable7 = objGameType == GameType.OMAHA7 || objGameType == GameType.OMAHA7RIT;
            IsRITTable = objGameType == GameType.TEXASRIT || objGameType == GameType.OMAHARIT || objGameType == GameType.OMAHA5RIT || objGameType == GameType.OMAHA6RIT || objGameType == GameType.OMAHA7RIT;
        }

        /// <summary>
        /// IsAnonymous is copied before SetGameTypeToPlayerControl runs, and both are skipped when
        /// there is no view model.
        /// </summary>
        private async void LoadGameTable()
        {
            try
            {
                await InitializeComponentAsync();
                if (objGameTablesViewModel != null)
                {
                    IsAnonymous = objGameTablesViewModel.IsAnonymous;
                    SetGameTypeToPlayerControl();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-LoadGameTable " + ex.Message + ex.StackTrace);
            }
        }
    }
}
