/*
 * A popup page shows the shared list of running tournaments and lets the user tick any of them. On
 * Join it asks the view model to load data for each ticked tournament, but only if the open-table
 * limit allows. OnAppearing binds ModCommon.RunningTourneyList, and taps flip IsTourneyChecked and
 * the tick image on the bound items. OnDisappearing clears that shared list, so it must be
 * refilled before the popup shows again. The close and cancel handlers only remove the popup from
 * the popup stack.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.CommanPages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Views.ActionButton;
using TouchEffect.EventArgs;

namespace BraroDex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPopupTournament : Rg.Plugins.Popup.Pages.PopupPage
    {

        /// <summary>
        /// Reset to false in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;


        /// <summary>
        /// View model that Join uses to fetch each selected tournament's data.
        /// </summary>
        CommonPagesViewModel vm = new CommonPagesViewModel();

        public AutoPopupTournament()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {

                base.OnAppearing();
                this.BindRunningTourneyList();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-OnAppearing " + ex.Message.ToString());
            }
        }
        #region -> [Tourney Lists] <-
        public void BindRunningTourneyList()
        {
            try
            {
                // Binds the shared list object itself, so tick state set by taps lives in those
                // shared items, and OnBtnJoinClick later filters the same items.
                this.ActiveTourneyList.ItemsSource = ModCommon.RunningTourneyList;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-BindRunningTourneyList " + ex.Message.ToString());
            }
        }
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // dynamic reads and sets the item's members without a cast; if a member is
                    // missing, the runtime error is caught and logged below.
                    dynamic Item = e.Item;
                    // Toggle step: a ticked item becomes unticked with the TickOff image, and vice
                    // versa, keeping the image name in step with the flag.
                    if (Item.IsTourneyChecked)
                    {
                        Item.IsTourneyChecked = false;
                        Item.TournamentCheckBoxImage = "Tourney_TickOff";
                    }
                    else
                    {
                        Item.IsTourneyChecked = true;
                        Item.TournamentCheckBoxImage = "Tourney_TickOn";
                    }


                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-Handle_ItemTapped " + ex.Message.ToString());
            }
        } 
        #endregion
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        #region >> For Item Selection <<
        private void OnBtnCancelClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private async void OnBtnJoinClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Ids of ticked tournaments, in list order; an empty result shows the "select a
                // tournament" toast instead.
                var SelectedTourneyList = ModCommon.RunningTourneyList.Where(m => m.IsTourneyChecked).Select(m => m.TournamentId).ToList();
                if (SelectedTourneyList.Count > 0)
                {
                    // Example: with 2 active games and a limit of 4, picking 1 gives 3 < 4 and
                    // Join proceeds, while picking 2 gives 4 and shows the limit toast.
                    if (SetOpenTableLimit(SelectedTourneyList.Count))
                    {
                        // The popup is closed and the loading-page message sent before the
                        // per-tournament requests start.
                        ClosePopup();
                        MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "AddGameLoadingPage");
                        for (int i = 0; i < SelectedTourneyList.Count; i++)
                        {
                            vm.GetRunningTourneyData(SelectedTourneyList[i]);
                        }
                        // Afterwards also pops one modal page if any is on the modal stack.
                        if (Navigation.ModalStack.Count > 0)
                            await Navigation.PopModalAsync();


                    }
                    else
                    {

                        CustomToast.LongMessage(SettingsImplementationChanges.Lang == "es" ? "¡¡¡Puedes jugar "
                            + ModCommon.MaxTableOpenCount + " mesas a la vez!!!" : "You can play " +
                            ModCommon.MaxTableOpenCount + " tables at a time!!!");
                    }

                }
                else
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSelectTourToJoin"));


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnBtnJoinClick " + ex.Message.ToString());
            }
        }

        public bool SetOpenTableLimit(int tableCount)
        {
            try
            {
                // Rejects when the total would reach the maximum, so the open count stays strictly
                // below MaxTableOpenCount.
                if (ModCommon.ActiveGameList.Count + tableCount >= ModCommon.MaxTableOpenCount)
                {

                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GameTable - SetTableLimit{ex.Message}{ex.StackTrace}");
            }

            // Reached only after an exception; the limit is then treated as not reached and Join
            // proceeds.
            return true;
        }

        #endregion


        public void ClosePopup()
        {
            try
            {

                // Removal happens only while this page is on the popup stack, so a second close
                // does nothing; RemovePageAsync is not awaited, so this method returns before
                // removal finishes.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);

                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament ClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        protected override void OnDisappearing()
        {
            try
            {

                base.OnDisappearing();
                this.IsPageOpen = false;
                // Clearing the shared list also drops the tick state of every item.
                ModCommon.RunningTourneyList.Clear();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
