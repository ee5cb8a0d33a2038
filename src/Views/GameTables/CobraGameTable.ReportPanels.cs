/*
 * Builds the overlay views of a game table and registers the table in the app-wide player-card
 * list. Each Add method creates one view, hidden or empty at first, and pins it to row 0, spanning
 * two rows, in column 0 of MainGridLayout, so it covers the table area. Later grid children draw
 * over earlier ones, so the order in which these methods are called sets which overlay is on top.
 * Any exception is written to ModCommon.TraceLog rather than thrown, so a failed step leaves that
 * view missing while the table keeps loading.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

using System.Collections.Generic;
using BraroDex.Models;
using BraroDex.Resource;
using BraroDex.Views.GameTables;
using BraroDex.APIHandler;
using BraroDex.TableMessages;
using BraroDex.Helpers;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.SocketHandler;
using BraroDex.UtilityClasses;
using static BraroDex.UtilityClasses.ModCommon;

namespace BraroDex.Views.GameTables
{
    partial class CobraGameTable
    {
        public void AddSmallTableTabBar()
        {
            try
            {
                // The table key differs by mode: a cash table uses its tableid alone, while a
                // tourney table joins both ids, so Tournamentid 7 with tableid 12 gives "7-12".
                // This keeps tables from different tournaments with the same tableid apart.
                if (!IsTourney)
                {
                    ObjPlayerCards.TableID = Convert.ToString(objTable.tableid);
                    RefererID = Convert.ToString(objTable.tableid);
                }
                else
                {
                    ObjPlayerCards.TableID = Convert.ToString(objTable.Tournamentid + "-" + objTable.tableid);
                    RefererID = Convert.ToString(objTable.Tournamentid + "-" + objTable.tableid);

                }

                ObjPlayerCards.TableName = Convert.ToString(objTable.TableName);
                ObjPlayerCards.IsHighlight = false;

                ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;


                // Looks up existing entries by the key built above, before anything is added.
                List<PlayerCards> Playercardslist = App.PlayerCardsList.Where(x => x.TableID == ObjPlayerCards.TableID).ToList();
                try
                {
                    // Adds the card only when no entry has this TableID, so repeated calls for the
                    // same table keep a single entry. An entry already in the list is not updated
                    // with the new TableName or highlight values.
                    if (Playercardslist is null || Playercardslist.Count == 0)
                        App.PlayerCardsList.Add(ObjPlayerCards);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("GameTable - AddSmallTableTabBar[INNER] {0}<->{1}", ex.Message, ex.StackTrace));
                }

                // Sends the "ChangeTopHeader" message with the current App as sender even when the
                // card was already listed, so subscribers refresh either way.
                MessagingCenter.Send<App>((App)Xamarin.Forms.Application.Current, "ChangeTopHeader");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - AddSmallTableTabBar {0}<->{1}", ex.Message, ex.StackTrace));
            }

        }


        public void AddGameTablesReports()

        {
            try
            {
                // The three report panels are the same CobraWinnerPanel type and differ only in
                // PageHeadding. All of them start hidden and fill the grid cell.
                ObjCobraHandHistoryPanel = new CobraWinnerPanel()
                {
                    PageHeadding = "Hand History",
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(ObjCobraHandHistoryPanel, 0);
                Grid.SetRowSpan(ObjCobraHandHistoryPanel, 2);
                Grid.SetColumn(ObjCobraHandHistoryPanel, 0);
                MainGridLayout.Children.Add(ObjCobraHandHistoryPanel);

                // Hand Details goes in after Hand History, so it draws above it when both are
                // visible.
                ObjCobraHandDetailsPanel = new CobraWinnerPanel
                {
                    PageHeadding = "Hand Details",
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(ObjCobraHandDetailsPanel, 0);
                Grid.SetRowSpan(ObjCobraHandDetailsPanel, 2);
                Grid.SetColumn(ObjCobraHandDetailsPanel, 0);
                MainGridLayout.Children.Add(ObjCobraHandDetailsPanel);

                // Final Report is the last of the three added here, so it draws above the other
                // two.
                ObjCobraFinalReportPanel = new CobraWinnerPanel()
                {
                    PageHeadding = "Final Report",
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(ObjCobraFinalReportPanel, 0);
                Grid.SetRowSpan(ObjCobraFinalReportPanel, 2);
                Grid.SetColumn(ObjCobraFinalReportPanel, 0);
                MainGridLayout.Children.Add(ObjCobraFinalReportPanel);


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable ObjCobraWinnerPanel :" + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public void AddGameMenuOPtion()
        {
            try
            {
                // The menu is placed by translation rather than by layout options. The pixel
                // offsets 120 and 30 pass through App's converters, so the position follows the
                // device density.
                objGameTableMenuOption = new CobraTableMenuOption()
                {
                    TranslationY = App.ConvertHeightPixelsToDp(120),
                    TranslationX = App.ConvertWidthPixelsToDp(30),
                    IsVisible = false
                };
                Grid.SetRow(objGameTableMenuOption, 0);
                Grid.SetRowSpan(objGameTableMenuOption, 2);
                Grid.SetColumn(objGameTableMenuOption, 0);

                // Forwards each string the menu raises to TabMenuOptionCommand, so menu choices
                // are handled by the table rather than by the menu view.
                objGameTableMenuOption.TabMenuCommand += delegate (string obj)
                {
                    TabMenuOptionCommand(obj);
                };
                MainGridLayout.Children.Add(objGameTableMenuOption);


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable GameMenuOPtion :" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public void AddFinalWinnerPanel()
        {
            try
            {
                // The panel is centered rather than filled and drawn at 0.9 opacity, so the table
                // stays faintly visible behind it.
                ObjCobraFinalWinnerPanel = new CobraFinalWinningPanel
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Opacity = 0.9,

                };
                // After this binding, visibility follows IsPanelVisible on the panel's
                // BindingContext. The IsVisible = false above holds only until a context that
                // supplies that property is set.
                ObjCobraFinalWinnerPanel.SetBinding(CobraFinalWinningPanel.IsVisibleProperty, "IsPanelVisible");
                Grid.SetRow(ObjCobraFinalWinnerPanel, 0);
                Grid.SetRowSpan(ObjCobraFinalWinnerPanel, 2);
                Grid.SetColumn(ObjCobraFinalWinnerPanel, 0);

                MainGridLayout.Children.Add(ObjCobraFinalWinnerPanel);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable ObjCobraWinnerPanel :" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public void AddNotificationmessage()
        {
            try
            {

                // The size and DefaultY come from pixel values passed through App's converters.
                // DefaultY is the converted value of 135 pixels, negated. The message starts
                // empty, so the box shows no text until TableNotificationMessage is set.
                OBJTableNotificationBox = new CSTTableNotificationBox
                {
                    HeightRequest = App.ConvertHeightPixelsToDp(310),
                    WidthRequest = App.ConvertWidthPixelsToDp(670),
                    DefaultY = (App.ConvertHeightPixelsToDp(135) * -1),
                    TableNotificationMessage = "",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,

                };
                Grid.SetRow(OBJTableNotificationBox, 0);
                Grid.SetRowSpan(OBJTableNotificationBox, 2);
                Grid.SetColumn(OBJTableNotificationBox, 0);

                MainGridLayout.Children.Add(OBJTableNotificationBox);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraGameTable AddNotificationmessage :" + ex.Message.ToString() + ex.StackTrace);
            }
        }

    }
}
