/*
 * Shows the lobby tab that lists the user's active tables and watched tables, backed by a
 * GameLobbyViewModel that is also the page's binding context. The constructor hooks the view
 * model's UpdateActiveTableLobby event and several app-wide MessagingCenter messages so that each
 * one refreshes the table count, rebinds the list or toggles the menu. BindDataToListView awaits
 * the view model's table load, then SetTab points the flow list at Items or WatcherItems according
 * to ActiveTab, which remembers the chosen tab across reloads. Row taps are gated by IsTapped so
 * one table opens at a time, and the menu panel with FrameTourn is shown or hidden through the
 * play-money flag.
 */
namespace BraroDex.Views.Lobby
{
    using BraroDex.Models;
    using BraroDex.UtilityClasses;
    using BraroDex.ViewModels;
    using BraroDex.ViewModels.Lobby;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Created with the page and set as BindingContext, so every XAML binding and the badge
        /// binding below read from this instance.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();
        string TableID;
        /// <summary>
        /// Holds the most recently tapped row item; Handle_ItemTapped stores it even when a tap is
        /// already in progress.
        /// </summary>
        object TableData;
        /// <summary>
        /// Either "Active" or "Watcher"; BindDataToListView passes it back to SetTab so a reload
        /// keeps the user's current tab.
        /// </summary>
        string ActiveTab = "Active";
        /// <summary>
        /// Tap guard: true while a table is being opened, cleared by OnAppearing and by OnTableTap
        /// once the open call returns or throws.
        /// </summary>
        bool IsTapped;

        /// <summary>
        /// Lets Dispose(bool) run its body at most once.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Built with ownsHandle false, so disposing it in Dispose(bool) does not close the wrapped
        /// handle.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        #region Constructor
        public ActiveTablePage()
        {
            // Set before InitializeComponent so bindings created while loading the XAML resolve
            // against the view model.
            this.BindingContext = vm;
            InitializeComponent();
            // The tab badge text follows the view model's ActiveTableCount property, so count
            // refreshes update the tab header.
            this.SetBinding(Plugin.Badge.Abstractions.TabBadge.BadgeTextProperty, "ActiveTableCount");
            vm.UpdateActiveTableLobby += () =>
            {
                BindDataToListView();
            };

            // Each message flips the menu between shown and hidden rather than setting a fixed
            // state.
            MessagingCenter.Subscribe<App>(Application.Current, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });

            // This message and LoadValuesAfterLogin refresh only the count; the list itself is
            // left as it is.
            MessagingCenter.Subscribe<App>(Application.Current, "ActiveTableList", (sender) =>
            {
                GetActiveTablesCount();
            });

            MessagingCenter.Subscribe<App>(Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                GetActiveTablesCount();
            });

            // Watcher rows are added from tournament data and removed by table id; both go
            // straight to the view model.
            MessagingCenter.Subscribe<App, TournamentInfo>(Application.Current, "AddTourneyWatcherTables", (sender, ObjData) =>
            {
                vm.AddWatcherTourney(ObjData);
            });

            MessagingCenter.Subscribe<App, string>(Application.Current, "RemoveTourneyWatcherTables", (sender, TableId) =>
            {
                vm.CloseWatcherFromTable(TableId);
            });
            // Queued on the main thread because the delayed refresh ends by touching
            // ActiveTableList.
            MessagingCenter.Subscribe<App>(Application.Current, "ActiveTableListAndCount", (sender) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        UpdateActivePlayerList();
                    }
                    catch (Exception e)
                    {

                    }
                });
            });

        }



        #endregion

        #region Methodss Declaration
        /// <summary>
        /// Async void, so senders do not wait: after a four-second delay it starts the count
        /// refresh and rebinds the list, and errors are caught here.
        /// </summary>
        public async void UpdateActivePlayerList()
        {

            try
            {
                await Task.Delay(4000);
                GetActiveTablesCount();
                BindDataToListView();

            }
            catch (Exception e)
            {

            }


        }

        /// <summary>
        /// Async void wrapper so event handlers and messages can start the count refresh without
        /// awaiting it.
        /// </summary>
        public async void GetActiveTablesCount()
        {
            await vm.GetActiveTablesCount();
        }

        /// <summary>
        /// Toggle: a visible menu is hidden with FrameTourn, a hidden one is shown with it.
        /// Play-money users get IPhoneMenuOption, others MenuOption.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }


            }
            catch (Exception e)
            {
            }
        }

        #region Events
        /// <summary>
        /// Background taps only close an open menu; unlike Menuoption, they never open it.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Resets the tap guard so a table can be opened again after returning, reloads list and
        /// count, and forces the menu closed.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsTapped = false;
                BindDataToListView();
                GetActiveTablesCount();
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// IsBusy and the disabled list block interaction during the load; both are restored on
        /// success and in the catch.
        /// </summary>
        public async void BindDataToListView()
        {
            try
            {
                vm.IsBusy = true;
                ActiveTableList.IsEnabled = false;

                await vm.GetActiveTables();
                // Clearing first means SetTab's assignment counts as a change even when it hands
                // back the same collection instance.
                ActiveTableList.FlowItemsSource = null;
                SetTab(ActiveTab);
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;

            }
            catch (Exception ex)
            {

                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + ex.Message.ToString());
            }


        }

        /// <summary>
        /// Null items are ignored. Only the first tap while IsTapped is false shows the loading
        /// screen and starts the open.
        /// </summary>
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                TableData = e.Item;
                if (!IsTapped)
                {
                    IsTapped = true;
                    await ModCommon.ShowGamePageLoading();
                    OnTableTap();
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message.ToString());
            }

        }

       
        /// <summary>
        /// Queues the open on the main thread and returns at once, so the guard resets later,
        /// inside the queued action.
        /// </summary>
        public async Task OnTableTap()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    OpenTableFromActive(this, EventArgs.Empty);
                    IsTapped = false;

                }
                catch (Exception ex)
                {
                    IsTapped = false;
                    ModCommon.TraceLog("Error OnItemTapped " + ex.Message.ToString());
                }

            });

        }
        private void Active_Clicked(object sender, EventArgs e)
        {

            try
            {
                SetTab("Active");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message.ToString());
            }

        }

        private void Watcher_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Watcher");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message.ToString());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Only "Active" and "Watcher" are handled; any other header leaves the page unchanged. For
        /// example, "Watcher" with zero watcher items shows lblActiveTable, two items hide it, and
        /// a null collection leaves the label's visibility as it was.
        /// </summary>
        void SetTab(string Header)
        {
            try
            {

                if (Header == "Active")
                {
                    ImgActiveTabBG.Opacity = 1.0;
                    ImgWatcherTabBG.Opacity = 0.0;
                    ActiveTab = "Active";
                    ActiveTableList.FlowItemsSource = vm.Items;
                    if (vm.Items != null)
                    {
                        if (vm.Items.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
                else if (Header == "Watcher")
                {
                    ImgWatcherTabBG.Opacity = 1.0;
                    ImgActiveTabBG.Opacity = 0.0;
                    ActiveTab = "Watcher";
                    ActiveTableList.FlowItemsSource = vm.WatcherItems;
                    if (vm.WatcherItems != null)
                    {
                        if (vm.WatcherItems.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Sets an explicit state instead of toggling: true shows the menu and FrameTourn, false
        /// hides both, on whichever menu suits the user type.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick == true)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick == true)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }
        #endregion
        #endregion

        #region destructall
        ~ActiveTablePage()
        {
            this.Dispose();
        }

        /// <summary>
        /// After the managed cleanup, suppressing finalization keeps the finalizer from running
        /// Dispose again.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// A repeated call returns at once; the handle is released only on the disposing path, and
        /// the flag is set either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            if (disposing)
            {
                this.handle.Dispose();
            }
            this.disposed = true;
        }
        #endregion



    }
}
