/*
 * Handles the lobby page's user events: sorting, binding and switching between two table-list
 * views, opening and closing the menu, legend and filter overlays, opening a game table and the
 * profile page, and releasing a held handle. Table data is read from ObjLobbyTables.RingGameTables
 * and shown in either GameTableList (ItemsSource) or GameTableList2 (FlowItemsSource), whichever
 * is visible. Overlay state lives in flags on vm, and IsBGFrameVisible is shown with any opened
 * overlay and cleared when it closes. Most handlers catch every exception and log it through
 * ModCommon.TraceLog rather than letting it reach the UI.
 */
using System;
using System.Linq;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using BraroDex.Interface;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Plugin.SimpleAudioPlayer;


namespace BraroDex.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Each tap flips isBuyInAscDscClicked and re-sorts by Max_Limit converted to a number, so
        /// the first tap sorts ascending and the next sorts descending. For example, limits "200",
        /// "50" and "1000" show as 50, 200, 1000 and then as 1000, 200, 50.
        /// </summary>
        public void OnBuyInAscDescTap(object sender, System.EventArgs e)
        {
            try
            {
                if (!isBuyInAscDscClicked)
                {
                    // The flag flips before sorting, so if a Max_Limit value cannot be converted,
                    // the exception is swallowed, the list stays empty from the line below, and
                    // the next tap still sorts the other way.
                    isBuyInAscDscClicked = true;
                    this.GameTableList.ItemsSource = null;
                    // ToList builds a separate list, so later changes to RingGameTables do not
                    // reorder what is shown until the list is sorted again.
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBuyInAscDscClicked = false;
                    this.GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses its own isBlindsAscDscClicked flag, so its order toggles apart from the buy-in
        /// toggle, and only GameTableList is bound here.
        /// </summary>
        public void OnBlindAscDescTap(object sender, System.EventArgs e)
        {
            try
            {
                if (!isBlindsAscDscClicked)
                {
                    isBlindsAscDscClicked = true;
                    this.GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    this.GameTableList.ItemsSource = null;
                    this.GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Only the list that is currently visible receives the data and the other is cleared, so
        /// the visibility chosen by ChangeGameTableStyle must already be set for the rows to appear
        /// in the shown view.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.RingGameTables != null)
                    {
                        if (GameTableList.IsVisible)
                        {
                            GameTableList.ItemsSource = null;
                            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList2.FlowItemsSource = null;
                        }
                        else
                        {
                            GameTableList2.FlowItemsSource = null;
                            this.GameTableList2.FlowItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList.ItemsSource = null;
                        }

                        // The no-data icon is hidden whenever the collection exists, even when it
                        // has no rows.
                        vm.IsShowNoDataFoundIcon = false;
                    }
                    else
                    {
                        // A missing collection and a missing ObjLobbyTables end the same way: both
                        // lists are emptied and the no-data icon is shown.
                        GameTableList.ItemsSource = null;
                        this.GameTableList2.FlowItemsSource = null;
                        vm.IsShowNoDataFoundIcon = true;
                    }
                }
                else
                {
                    GameTableList.ItemsSource = null;
                    this.GameTableList2.FlowItemsSource = null;
                    vm.IsShowNoDataFoundIcon = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-SetDataToList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A rotate gesture on a cell and a completed pinch both switch the table layout.
        /// </summary>
        private void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        private void ChangeGameTable_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Pinch updates arrive repeatedly while fingers move, so only the completed gesture
            // switches, once per pinch.
            if (e.Status == GestureStatus.Completed)
            {
                ChangeGameTableStyle();
            }
        }

        /// <summary>
        /// Swaps visibility between the two list views; it does nothing while the filter panel is
        /// open, or if neither list is visible.
        /// </summary>
        public void ChangeGameTableStyle()
        {
            try
            {
                if (!vm.IsFilterVisible)
                {
                    if (this.GameTableList.IsVisible)
                    {
                        this.GameTableList.IsVisible = false;
                        this.GameTableList2.IsVisible = true;
                    }
                    else if (this.GameTableList2.IsVisible)
                    {
                        this.GameTableList2.IsVisible = false;
                        this.GameTableList.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A tap on the background closes whichever overlays are open: the menu belonging to the
        /// user type, the legend, and the filter panel.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                // Play-money users have the IPhone menu rather than the regular one, so only that
                // flag is checked for them.
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (vm.IsIPhoneMenuVisible)
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (vm.IsMenuVisible)
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                if (vm.IsLegendinfoVisible)
                {
                    vm.IsLegendinfoVisible = false;
                }
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    // Closing the filter panel by tapping outside applies the chosen filters and
                    // then reloads the lobby data.
                    Models.LobbyFilters.ApplyFilters();
                    this.LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the filter panel. Closing it reloads the lobby and shows a translated toast,
        /// without the ApplyFilters call that the background tap makes; opening it hides both menus
        /// so only the filter overlay sits over the background frame.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    this.LoadLobbydata();
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgGLobbySettingSet"));
                }
                else
                {
                    vm.IsFilterVisible = true;
                    vm.IsBGFrameVisible = true;
                    vm.IsMenuVisible = false;
                    vm.IsIPhoneMenuVisible = false;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ItemClicked_Reset" + ex.Message.ToString());
            }
        }
        public void OnMainLobbyItemClicked(string SomeData)
        {

        }
        /// <summary>
        /// Open Active Table From Lobbies
        /// </summary>
        /// <param name="TableInfo"></param>
        public void OpenTableFromActive(object TableInfo)
        {
            try
            {
                // The work is queued to the UI thread, so the outer try only covers queuing;
                // failures inside the lambda are handled by the inner catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The dynamic cast defers overload resolution of
                        // NotifyMultiGameTableControl to run time, based on the actual type of
                        // TableInfo.
                        BraroDex.UtilityClasses.ModCommon.ImplemultiTable.NotifyMultiGameTableControl((dynamic)TableInfo);
                        if (!ModCommon.IsGameTableOpen)//Code For Multigametable
                        {
                            // On iOS, one modal page is popped, if any are open, before the table
                            // page is requested.
                            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                            {
                                if (Navigation.ModalStack.Count > 0)
                                    await Navigation.PopModalAsync();
                            }
                            MessagingCenter.Send<App, bool>((App)App.Current, "ShowTableGameTable", true);
                        }
                        // The loading page is removed on success and again in the catch, so it is
                        // not left on screen after a failure.
                        MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "RemoveGameLoadingPage");
                    }
                    catch (Exception ex1)
                    {
                        MessagingCenter.Send<App>((App)App.Current, "RemoveGameLoadingPage");
                        BraroDex.UtilityClasses.ModCommon.TraceLog("Error Lobby-OpenTableFromActive [INNER] " + ex1.Message.ToString() + ex1.StackTrace.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error Lobby-OpenTableFromActive " + ex.Message.ToString());
            }
        }
        #region Menu Button
        /// <summary>
        /// IsClick true opens the menu and the background frame, false closes both; the menu flag
        /// used depends on whether the user plays for play money.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        vm.IsIPhoneMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        vm.IsMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }
        #endregion

        #region  OnNickname_Tapped 
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The profile page is pushed only when it is not already the top modal, so
                    // repeated taps do not stack duplicate profile pages.
                    if (!(Navigation.ModalStack.Count > 0 && Navigation.ModalStack.Last().GetType() == typeof(BraroDex.Views.Profile.ProfilePage)))
                    {
                        // Set before pushing so the profile page shows its back button.
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new BraroDex.Views.Profile.ProfilePage());
                    }
                });
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message.ToString());
            }

        }
        #endregion

        ~NewGameLobby()
        {
            Dispose();
        }
        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is suppressed, so cleanup does not run a
            // second time from the garbage collector.
            GC.SuppressFinalize(this);
        }
        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeat calls return at once, so handle is disposed at most
            // once.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // handle is released only on the disposing path; a call with false just marks the
                // object as disposed.
                handle.Dispose();
            }

            disposed = true;
        }

    }
}
