/*
 * Prepares a game table page asynchronously by building the table notifiers and the view model
 * from objTable, then hooking the view model's events to this page's handlers. It binds the view
 * model, applies the theme, hides the action, pre-play and bet controls, and attaches the swipe
 * gesture. If the view model's socket client reports it is not connected, or any setup step
 * throws, the page offers a table reload with a translated could-not-connect message.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Net;
using Newtonsoft.Json;
using BraroDex.AsyncTCP;
using BraroDex.Common;
using BraroDex.Effects;
using BraroDex.Interfaces;
using BraroDex.ViewModels;
using BraroDex.ViewModels.BaseViewModels;
using BraroDex.ViewModels.GameTables;
using BraroDex.ViewModels.SignalRChat;
using BraroDex.ViewModels.SocketMessages;
using BraroDex.ViewModels.Socials;
using BraroDex.Views.BaseView;
using BraroDex.Views.SignalRViews;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.UtilityClasses.ModCommon;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        private async Task InitializeComponentAsync()
        {
            try
            {
                // Five BaseGameTable instances are built with the same id and title, taking the
                // tournament name when IsTourney is true and the table name otherwise; the later
                // calls here use objBaseGameTable, objBaseGameTableAction and
                // objBaseGameTablePrePlayeAction.
                this.objBaseGameTable = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGameTableAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGameTablePrePlayeAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGameTableAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                this.objBaseGamePlayerAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                objGameTablesViewModel = new GameTablesViewModel(objTable);

                // The four command events forward their CmdEventArgs to the matching page handlers
                // and await them inside async lambdas.
                objGameTablesViewModel.UpdateGameTable += async (CmdEventArgs obj) => await ObjGameTablesViewModel_UpdateGameTable(obj);

                objGameTablesViewModel.UpdateGameTableMove += async (CmdEventArgs obj) => await ObjGameTablesViewModel_UpdateGameTableMove(obj);

                objGameTablesViewModel.UpdateGameTableAllCommands += async (CmdEventArgs obj) => await ObjBaseGameTableAllCommandAction_UpdatePlayerControl(obj);

                objGameTablesViewModel.UpdateGameTablePlayerCommands += async (CmdEventArgs obj) => await ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(obj);


                // The remaining view model events pass a single flag on to page methods that show
                // or hide the no-internet view, the GPS loader, the tournament watcher view and
                // the default sponsor sizing.
                objGameTablesViewModel.NoInternetConnection += (IsShow) => ShowNoInternetView(IsShow);

                objGameTablesViewModel.GettingGpsLocationLodder += (IsShow) => ShowGpsLodderView(IsShow);

                objGameTablesViewModel.IsTourneyWatcher += (IsWatcher) => IsShowTournamentWatcher(IsWatcher);

                objGameTablesViewModel.SetDefaultSponserSize += (IsExists) => SetDefaultSponserSize(IsExists);
               
                PlayersServerActions();

                this.BindingContext = objGameTablesViewModel;

                SetTableTheme();

                // Player index 0 with one empty argument is passed with the HIDECONTROL and
                // HIDEPREPLAY commands, so the action and pre-play controls start hidden.
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });

                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
              
                ShowHideBetBar(false);
             
                if (IsTourney)
                {
                    // Only tournament tables are sent TOURNAMENTSTRINGFORMAT, which takes the
                    // command name as its own argument.
                    objBaseGameTable?.NotifyPlayerControl(0, "TOURNAMENTSTRINGFORMAT", new string[] { "TOURNAMENTSTRINGFORMAT" });
                }
               

                // The handler is subscribed before the recognizer is added to MainGridLayout.
                SwipeUpGeasture.Swiped += SwipeGestureRecognizer_Swiped;

                MainGridLayout.GestureRecognizers.Add(SwipeUpGeasture);
                HideActionControlButtons();
                // This inner try keeps a failure while reading Connected in the log only, so it
                // does not reach the outer catch and its reload prompt.
                try
                {
                    if (!objGameTablesViewModel.objAsyncSocketClient.Connected)
                    {
                        OnReloadTable(App.translateExtension.TranslateTextValue("lblCouldntConnecttoServer"));
                    }
                }
                catch (Exception ex)
                {
                    TraceLog("Error GameTable InitializeComponent " + ex.Message.ToString() + ex.StackTrace);
                }
                // The view model's SetAnimationDuration is called with false only after the
                // connection check has run.
                objGameTablesViewModel.SetAnimationDuration(false);
            }
            catch (Exception ex)
            {
                // Any setup failure leads to the reload prompt, and only the exception message is
                // logged here, without the stack trace that the inner catch records.
                OnReloadTable(App.translateExtension.TranslateTextValue("lblCouldntConnecttoServer"));
                TraceLog("Error Gametable InitializeComponent" + ex.Message);

            }
        }
    }
}
