/*
 * Drives the tournament lobby page. On appearing it binds the view model, registers
 * LoadTourneyData as the view model's refresh callback and loads the tournaments. Every list
 * refresh goes through SetDataToList, which filters the fetched MTTTables with IsTourneyShown
 * against the current tab (filterType) and the TournamentFilters flags, then gives the same result
 * to both list views. Tab taps, closing the filter panel and background taps all refresh through
 * it, so changed filter flags show once one of these runs. IsTapped guards item taps so that a
 * double tap opens one details page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GlobalTournaments;
using Xamarin.Forms;
using static BraroDex.ModelViews.Competition.GameFilter;

namespace BraroDex.Views.Lobby
{
    public partial class NewTourneyLobby
    {
        #region Forms Overrides
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsTapped = false;
                // Binding and the callback are set only on the first appearance; later appearances
                // only reload.
                if (BindingContext != vm)
                {
                    BindingContext = vm;
                    vm.UpdateTournamentLobby = LoadTourneyData;
                }
                // Reloads on every appearance, so returning to the page fetches the list again.
                LoadTourneyData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-OnAppearing " + ex.Message);
            }
        }
        #endregion

        #region Tourney List
        /// <summary>
        /// Callers don't wait on this async void method. IsBusy is cleared both after success and
        /// in the catch, so a failed fetch doesn't leave the busy state on.
        /// </summary>
        public async void LoadTourneyData()
        {
            try
            {
                vm.IsBusy = true;
                ObjTourneyTables = await vm.GetAllTournaments();
                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-LoadTourneyData " + ex.Message);
            }
        }

        public void SetDataToList()
        {
            try
            {
                List<TournamentInfo> TourneyList = new List<TournamentInfo>();
                // With no fetched data the empty list is bound, which clears both views and shows
                // the no-data image.
                if (ObjTourneyTables != null && ObjTourneyTables.TourneyList != null)
                {
                    TourneyList = ObjTourneyTables.TourneyList.Where(IsTourneyShown).ToList();
                }
                TourneyList1.ItemsSource = TourneyList;
                TourneyList2.FlowItemsSource = TourneyList;
                ImgNoDataFound.IsVisible = TourneyList.Count == 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-SetDataToList " + ex.Message);
            }
        }

        /// <summary>
        /// A tournament passes only if the tab matches its game, its game-type flag is on, and it
        /// passes the free-roll, late-registration and full checks. Its status flag must also be
        /// on, and a status outside the five known ones is shown.
        /// </summary>
        bool IsTourneyShown(TournamentInfo Tourney)
        {
            bool IsTexas = Tourney.GameID == "8" || Tourney.GameID == "9";
            bool IsOmaha = Tourney.GameID == "10" || Tourney.GameID == "11";
            // The All tab lets every game id through here, including ids other than 8 to 11.
            if (filterType == TournamentFilter.Texas && !IsTexas)
                return false;
            if (filterType == TournamentFilter.Omaha && !IsOmaha)
                return false;

            if (Tourney.GameID == "8" && !TournamentFilters.b_TexasSng) return false;
            if (Tourney.GameID == "9" && !TournamentFilters.b_TexasMtt) return false;
            if (Tourney.GameID == "10" && !TournamentFilters.b_OmahaSng) return false;
            if (Tourney.GameID == "11" && !TournamentFilters.b_OmahaMtt) return false;

            // Only a buy-in of exactly "Free" counts as a free roll.
            if (Tourney.BuyInPts == "Free" && !TournamentFilters.b_FreeRoll) return false;
            if (TournamentFilters.b_LateRegistration && !Tourney.IsLateReg) return false;
            // Players is read as two counts around a slash. "9/9" has equal halves and is hidden
            // as full, while "3/9" stays. A value without exactly one slash is never treated as
            // full.
            if (TournamentFilters.b_HideFullTourn && !string.IsNullOrEmpty(Tourney.Players))
            {
                string[] Players = Tourney.Players.Split('/');
                if (Players.Length == 2 && Players[0].Trim() == Players[1].Trim())
                    return false;
            }

            // Status is compared in lower case and a null status counts as empty, which falls
            // through to true.
            switch ((Tourney.Status ?? "").ToLower())
            {
                case "announced": return TournamentFilters.b_AnnouncedStatus;
                case "registering": return TournamentFilters.b_RegisteringStatus;
                case "running": return TournamentFilters.b_RunningStatus;
                case "cancelled": return TournamentFilters.b_CancelledStatus;
                case "finished": return TournamentFilters.b_FinishStatus;
            }
            return true;
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // IsTapped drops taps while a details page is being opened. It is reset inside the
            // main-thread block after the push finishes or fails.
            if (e.Item == null || IsTapped)
            {
                return;
            }
            try
            {
                IsTapped = true;
                TournamentInfo Tourney = (TournamentInfo)e.Item;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Skips the push if a TournamentGameDetails page is already on top of the
                        // modal stack, but still clears IsTapped.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                        {
                            await Navigation.PushModalAsync(new TournamentGameDetails(Tourney.TourID, true, Tourney.Password));
                        }
                        IsTapped = false;
                    }
                    catch (Exception ex)
                    {
                        IsTapped = false;
                        ModCommon.TraceLog("Error TourneyLobby-Handle_ItemTapped [INNER] " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error TourneyLobby-Handle_ItemTapped " + ex.Message);
            }
        }
        #endregion

        #region Tabs
        /// <summary>
        /// Records the tab in filterType and swaps opacities so the chosen tab shows its
        /// highlighted image and the others their plain images. It then refilters the already
        /// fetched list without a new fetch.
        /// </summary>
        void SetTourneyTab(TournamentFilter Filter)
        {
            try
            {
                filterType = Filter;
                TopTabFilter = Filter != TournamentFilter.All;
                BtnAllGames_Over.Opacity = Filter == TournamentFilter.All ? 1 : 0;
                BtnAllGames.Opacity = Filter == TournamentFilter.All ? 0 : 1;
                BtnTexas_Over.Opacity = Filter == TournamentFilter.Texas ? 1 : 0;
                BtnTexas.Opacity = Filter == TournamentFilter.Texas ? 0 : 1;
                BtnOmaha_Over.Opacity = Filter == TournamentFilter.Omaha ? 1 : 0;
                BtnOmaha.Opacity = Filter == TournamentFilter.Omaha ? 0 : 1;
                SetDataToList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-SetTourneyTab " + ex.Message);
            }
        }

        void OnAllTab_Tapped(object sender, EventArgs e)
        {
            SetTourneyTab(TournamentFilter.All);
        }

        void OnBtnTexasTab_Tapped(object sender, EventArgs e)
        {
            SetTourneyTab(TournamentFilter.Texas);
        }

        void OnBtnOmahaTab_Tapped(object sender, EventArgs e)
        {
            SetTourneyTab(TournamentFilter.Omaha);
        }

        /// <summary>
        /// Toggles the filter panel. When it is open, closing goes through ItemClicked_Reset, which
        /// applies the filters. When it is closed, it opens together with the overlay frame and
        /// both menus are hidden.
        /// </summary>
        void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (TourneyFilterOption.IsVisible)
                {
                    ItemClicked_Reset(sender, e);
                }
                else
                {
                    TourneyFilterOption.IsVisible = true;
                    FrameTourn.IsVisible = true;
                    MenuOption.IsVisible = false;
                    IPhoneMenuOption.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-OnBtnTourneyFilter_Tapped " + ex.Message);
            }
        }

        /// <summary>
        /// Hides the filter panel and overlay and refilters the list, so flag changes made in the
        /// panel take effect.
        /// </summary>
        void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                TourneyFilterOption.IsVisible = false;
                FrameTourn.IsVisible = false;
                SetDataToList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-ItemClicked_Reset " + ex.Message);
            }
        }
        #endregion

        #region Menu and Gestures
        /// <summary>
        /// Closes whichever menu matches the user type and hides the overlay. It also closes the
        /// filter panel, refiltering only if the panel was open.
        /// </summary>
        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    IPhoneMenuOption.IsVisible = false;
                }
                else
                {
                    MenuOption.IsVisible = false;
                }
                if (TourneyFilterOption.IsVisible)
                {
                    TourneyFilterOption.IsVisible = false;
                    SetDataToList();
                }
                FrameTourn.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-OnImageBGTap " + ex.Message);
            }
        }

        /// <summary>
        /// Shows or hides the play-money or the regular menu, together with the overlay frame,
        /// according to IsClick.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    IPhoneMenuOption.IsVisible = IsClick;
                }
                else
                {
                    MenuOption.IsVisible = IsClick;
                }
                FrameTourn.IsVisible = IsClick;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-MenuOption_OnMenuClicked " + ex.Message);
            }
        }

        /// <summary>
        /// A rotate gesture swaps which of the two list views is shown, keeping one visible at a
        /// time. It is ignored while the filter panel is open.
        /// </summary>
        void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            try
            {
                if (!TourneyFilterOption.IsVisible)
                {
                    TourneyList1.IsVisible = !TourneyList1.IsVisible;
                    TourneyList2.IsVisible = !TourneyList1.IsVisible;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-Cell_Rotated " + ex.Message);
            }
        }
        #endregion

        #region IDisposable implementation
        ~NewTourneyLobby()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The body runs only once because disposed blocks repeats, and handle is released only on
        /// the explicit path where disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
