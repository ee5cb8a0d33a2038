/*
 * Builds the page's runtime wiring for one game table from objTable. Timer Elapsed handlers are
 * attached first, then a CobraGameTableViewModel is created and its events are routed to this
 * page's handlers. Five BaseGameTable instances are created with the same table id and display
 * name, and then the view model becomes the binding context. Finally the action and pre-play
 * controls are hidden, and tournament tables get a format notification.
 */
using System;
using Xamarin.Forms;
using BraroDex.ViewModels.GameTables;
using BraroDex.UtilityClasses;
using System.Timers;
using System.Threading.Tasks;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage,IDisposable
    {
        #region Initialization

        private async Task InitializeComponentAsync()
        {
            try
            {
                // Each timer is wired only when it exists, so a missing timer is skipped instead
                // of throwing.
                if (this.TableNewGameWattingTimer != null)
                    this.TableNewGameWattingTimer.Elapsed += this.OnTableNewGameWattingTimer;

                if (this.ConformStartGameTimer != null)
                    this.ConformStartGameTimer.Elapsed += this.OnConformStartGameTimer;
                // The view model must exist before the subscriptions below, because += on a null
                // reference would throw, jump to the catch and skip the rest of the setup.
                this.ObjGameTablesViewModel = new CobraGameTableViewModel(objTable);
                this.ObjGameTablesViewModel.UpdateGameTable += this.OnUpdateGameTable;
                this.ObjGameTablesViewModel.UpdateGameTableMove += this.OnUpdateGameTableMove;
                this.ObjGameTablesViewModel.UpdateGameTableAllCommands += this.OnUpdateGameTableAllCommands;
                this.ObjGameTablesViewModel.UpdateGameTablePlayerCommands += this.OnUpdateGameTablePlayerCommands;
                this.ObjGameTablesViewModel.NoInternetConnection += this.OnShowNoInternetView;
                this.ObjGameTablesViewModel.IsTourneyWatcher += this.OnTournamentWatcherChanged;
                this.ObjGameTablesViewModel.SetDefaultSponserSize += this.SetDefaultSponserSize;

                // For a tournament the display name is TournamentName, otherwise TableName. If
                // tableid can't be converted to an int, the exception lands in the catch and
                // nothing after it runs.
                this.objBaseGameTable = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGameTableAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGameTablePrePlayeAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGameTableAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGamePlayerAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.PlayersServerActions();
                // The binding context is set only after every view model event has a handler.
                this.BindingContext = this.ObjGameTablesViewModel;
                this.SetTableTheme();
                // Each hide request goes through its own BaseGameTable instance, with index 0 and
                // a single empty-string argument.
                this.objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                this.objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                if (IsTourney)
                    this.objBaseGameTable?.NotifyPlayerControl(0, "TOURNAMENTSTRINGFORMAT", new string[] { "TOURNAMENTSTRINGFORMAT" });
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the returned task still completes
                // without a fault even when setup stopped partway.
                ModCommon.TraceLog("Error Gametable InitializeComponent" + ex.Message);
            }
        }
        #endregion

    }
}
