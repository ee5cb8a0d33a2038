/*
 * Builds the hand visualizer's on-screen controls and routes their taps to the page's view model,
 * objGameTablesViewModel. AddActionButtons places a menu icon and a close icon over MainGridLayout
 * and a footer grid of seven playback images, each wired to a recognizer whose handler is defined
 * below. VisualizerDetails loads one hand: it creates the view model and subscribes to its events
 * on the first call, and on later calls reuses the view model and reloads it. GetNextHandNumber
 * and GetPreviousHandNumber step through the shared ModCommon.ObjHandVisualizerList by the
 * position of the current hand, objTable, and feed the neighbouring entry back into
 * VisualizerDetails. The playback handlers dereference objGameTablesViewModel inside try blocks,
 * so a tap before VisualizerDetails has run is caught and discarded without effect.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.Models;
using BraroDex.Views.GameTables;
using BraroDex.ViewModels.GameTableVisualizer;
using Rg.Plugins.Popup.Extensions;
using TouchEffect.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// Adds the overlay icons and the footer to MainGridLayout. Each call subscribes every
        /// recognizer's Tapped event again and adds another set of children, so it is meant to run
        /// once per page instance.
        /// </summary>
        public void AddActionButtons()
        {

            #region IconMenu
            // One recognizer serves both the small menu image and the transparent box below, so a
            // tap on either one opens the filter.
            MenuIconRecognizer.Tapped += OnOpenVisualizerFilter;
            // An invisible 60x60 hit area at the top-left of the cell that enlarges the tappable
            // region around the menu icon. It is added after the icon, so it sits above it in the
            // grid and receives the taps.
            BoxView BoxLargeMenu = new BoxView
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = 60,
                WidthRequest = 60
            };

            // Offsets scale with the display and are rounded to one decimal place, e.g.
            // DisplayScaleX 1.234 gives 12.34, which rounds to 12.3.
            IconMenu = new Image
            {
                Source = "icon_menu.png",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = Math.Round(App.DisplayScaleX * 10, 1),
                TranslationY = Math.Round(App.DisplayScaleY * 8, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(54),
                WidthRequest = App.ConvertWidthPixelsToDp(56),
            };
            IconMenu.GestureRecognizers.Add(MenuIconRecognizer);
            Grid.SetRow(IconMenu, 0);
            Grid.SetRowSpan(IconMenu, 2);
            Grid.SetColumn(IconMenu, 0);
            MainGridLayout.Children.Add(IconMenu);

            // The box shares the icon's row, row span and column so that it covers the same area
            // as the icon.
            BoxLargeMenu.GestureRecognizers.Add(MenuIconRecognizer);
            Grid.SetRow(BoxLargeMenu, 0);
            Grid.SetRowSpan(BoxLargeMenu, 2);
            Grid.SetColumn(BoxLargeMenu, 0);
            MainGridLayout.Children.Add(BoxLargeMenu);
            #endregion IconMenu

            #region IconClose
            // The close icon follows the same image-plus-transparent-box pattern as the menu icon,
            // aligned to the end instead of the start.
            CloseIconRecognizer.Tapped += OnCloseVisualizer;
            BoxView BoxLargeClose = new BoxView
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = 60,
                WidthRequest = 60
            };
            // The close image is sized from 88 source pixels on both axes and is pulled inward by
            // -10 scaled units on X, so it sits just inside the right edge.
            IconClose = new Image
            {
                Source = "IconCross_TableTab.png",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = Math.Round(App.DisplayScaleX * -10, 1),
                TranslationY = Math.Round(App.DisplayScaleY * 6, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(88),
                WidthRequest = App.ConvertWidthPixelsToDp(88)
            };
            IconClose.GestureRecognizers.Add(CloseIconRecognizer);
            Grid.SetRow(IconClose, 0);
            Grid.SetRowSpan(IconClose, 2);
            // The close icon also goes in column 0; HorizontalOptions.End, not a separate column,
            // is what pushes it to the right side of that cell.
            Grid.SetColumn(IconClose, 0);
            MainGridLayout.Children.Add(IconClose);

            BoxLargeClose.GestureRecognizers.Add(CloseIconRecognizer);
            Grid.SetRow(BoxLargeClose, 0);
            Grid.SetRowSpan(BoxLargeClose, 2);
            Grid.SetColumn(BoxLargeClose, 0);
            MainGridLayout.Children.Add(BoxLargeClose);
            #endregion IconClose

            // The footer's star sizes each add up to 100, so they read as percentages. Rows
            // 10/1/88/1 give the button row (row 2) 88% of the height. Columns
            // 5.4/1/11/11/11/21/11/11/11/1/5.6 give the centre Play column 21% and each other
            // button 11%.
            Grid Footer = new Grid
            {

                #region--Row Definition 
                RowDefinitions = {
                                    new RowDefinition{Height = new GridLength(10, GridUnitType.Star) },
                                    new RowDefinition{Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition{Height = new GridLength(88, GridUnitType.Star) },
                                    new RowDefinition{Height = new GridLength(1, GridUnitType.Star) },
                        },
                #endregion--Row Definition

                #region--Column Definition 
                ColumnDefinitions = {
                                    new ColumnDefinition { Width = new GridLength(5.4, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(21, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(11, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(5.6, GridUnitType.Star) }
                        },
                #endregion--Column Definition


                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0
            };

            // The speed readout starts at "0x" and is rewritten only by the forward and backward
            // handlers.
            lblVisualizerSpeed = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Green,
                FontSize = 12,
                BackgroundColor = Color.Red,
                Text = "0x"
            };

            // The background strip is added before the buttons, so the buttons draw on top of it.
            Image img1 = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = "Visualizer_Background.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(125),
                WidthRequest = App.ConvertWidthPixelsToDp(880),
            };
            // Children.Add(view, left, top) places the strip at column 1, row 1. The spans below
            // stretch it across columns 1-9 and rows 1-3, framing all seven buttons.
            Footer.Children.Add(img1, 1, 1);
            Grid.SetColumnSpan(img1, 9);
            Grid.SetRowSpan(img1, 3);

            PreviousRecognizer.Tapped += BtnPrevious_Clicked;
            BtnPrevious = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Previous.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(99),
                WidthRequest = App.ConvertWidthPixelsToDp(99),
            };
            BtnPrevious.GestureRecognizers.Add(PreviousRecognizer);
            // Column 2 of row 2. The buttons then occupy columns 2 to 8 in order: previous, slow,
            // stop, play, replay, fast, next.
            Footer.Children.Add(BtnPrevious, 2, 2);

            BackwardRecognizer.Tapped += BtnBackward_Clicked;
            BtnBackward = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Slow.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(99),
                WidthRequest = App.ConvertWidthPixelsToDp(99)
            };
            BtnBackward.GestureRecognizers.Add(BackwardRecognizer);
            Footer.Children.Add(BtnBackward, 3, 2);

            StopRecognizer.Tapped += BtnStop_Clicked;
            BtnStop = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Stop.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(99),
                WidthRequest = App.ConvertWidthPixelsToDp(99)
            };
            BtnStop.GestureRecognizers.Add(StopRecognizer);
            Footer.Children.Add(BtnStop, 4, 2);

            PlayRecognizer.Tapped += BtnPlay_Clicked;
            // Play gets no fixed Source. Its image comes from the binding set below, and it is
            // wider (250 source pixels) to fill the wider centre column.
            BtnPlay = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(99),
                WidthRequest = App.ConvertWidthPixelsToDp(250)
            };

            // The binding resolves against the page's BindingContext, which VisualizerDetails sets
            // to the view model. The play, pause, stop and replay handlers switch
            // PlayImageBackground between Visualizer_Play.png and Visualizer_Pause.png.
            BtnPlay.SetBinding(Image.SourceProperty, new Binding("PlayImageBackground"));
            BtnPlay.GestureRecognizers.Add(PlayRecognizer);
            Footer.Children.Add(BtnPlay, 5, 2);

            ReplayRecognizer.Tapped += BtnReplay_Clicked;
            BtnReplay = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Replay.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(99),
                WidthRequest = App.ConvertWidthPixelsToDp(99)
            };
            BtnReplay.GestureRecognizers.Add(ReplayRecognizer);
            Footer.Children.Add(BtnReplay, 6, 2);

            ForwardRecognizer.Tapped += BtnForward_Clicked;
            BtnForward = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Fast.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(99),
                WidthRequest = App.ConvertWidthPixelsToDp(99)
            };
            BtnForward.GestureRecognizers.Add(ForwardRecognizer);
            Footer.Children.Add(BtnForward, 7, 2);

            NextRecognizer.Tapped += BtnNext_Clicked;
            BtnNext = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "Visualizer_Next.png",
                Aspect = Aspect.AspectFill,
                HeightRequest = App.ConvertHeightPixelsToDp(99),
                WidthRequest = App.ConvertWidthPixelsToDp(99),
            };
            BtnNext.GestureRecognizers.Add(NextRecognizer);
            Footer.Children.Add(BtnNext, 8, 2);

            // The footer takes row 1 of the main grid, while the overlay icons span rows 0-1.
            Grid.SetRow(Footer, 1);
            Grid.SetColumn(Footer, 0);
            MainGridLayout.Children.Add(Footer);
        }

        /// <summary>
        /// "Next" moves to the lower index in the shared hand list (see GetNextHandNumber).
        /// </summary>
        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            GetNextHandNumber();
        }

        /// <summary>
        /// "Previous" moves to the higher index in the shared hand list (see
        /// GetPreviousHandNumber).
        /// </summary>
        private void BtnPrevious_Clicked(object sender, EventArgs e)
        {
            GetPreviousHandNumber();
        }

        /// <summary>
        /// Raises VisualizerSpeed in steps of 2 up to a cap of 4. Trace: 0 becomes 2 and shows
        /// "2x", with the slow button restored to full opacity; 2 becomes 4 and shows "4x", and the
        /// fast button dims to 0.5. At 4 the guard makes further taps do nothing.
        /// </summary>
        private void BtnForward_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (objGameTablesViewModel.VisualizerSpeed < 4)
                {
                    objGameTablesViewModel.VisualizerSpeed += 2;
                    // When the new speed is 0 the label keeps its previous text, e.g. going from
                    // -2 to 0 leaves "-2x" displayed.
                    if(objGameTablesViewModel.VisualizerSpeed != 0)
                    {
                        lblVisualizerSpeed.Text = objGameTablesViewModel.VisualizerSpeed + "x";
                    }

                    // Only the opposite button is restored here; this button's own opacity is set
                    // back to 1 by BtnBackward_Clicked.
                    if (objGameTablesViewModel.VisualizerSpeed < 4)
                    {
                        BtnBackward.Opacity = 1;
                    }
                    else
                    {
                        BtnForward.Opacity = .5;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Mirror of BtnForward_Clicked: lowers VisualizerSpeed by 2 down to -4. Trace: 0 becomes
        /// -2 and shows "-2x", with the fast button restored; -2 becomes -4 and the slow button
        /// dims to 0.5.
        /// </summary>
        private void BtnBackward_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (objGameTablesViewModel.VisualizerSpeed > -4)
                {
                    objGameTablesViewModel.VisualizerSpeed -= 2;
                    if (objGameTablesViewModel.VisualizerSpeed != 0)
                    {
                        lblVisualizerSpeed.Text = objGameTablesViewModel.VisualizerSpeed + "x";
                    }

                    if (objGameTablesViewModel.VisualizerSpeed > -4)
                    {
                        BtnForward.Opacity = 1;
                    }
                    else
                    {
                        BtnBackward.Opacity = .5;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stops playback through the view model, then marks it not running and shows the play
        /// image, so the next Play tap takes the start branch.
        /// </summary>
        private void BtnStop_Clicked(object sender, EventArgs e)
        {
            try
            {
                objGameTablesViewModel.StopVisualizer();
                objGameTablesViewModel.IsRunning = false;
                objGameTablesViewModel.PlayImageBackground = "Visualizer_Play.png";
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Restarts the hand through the view model and marks it running, so the Play button shows
        /// pause and the next tap pauses.
        /// </summary>
        private void BtnReplay_Clicked(object sender, EventArgs e)
        {
            try
            {
                objGameTablesViewModel.ReplayVisualizer();
                objGameTablesViewModel.IsRunning = true;
                objGameTablesViewModel.PlayImageBackground = "Visualizer_Pause.png";
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Toggles on IsRunning: when stopped it clears IsHandPaused and starts playback; when
        /// running it pauses. The button is disabled only for the duration of this handler.
        /// CallCommandAsync is not awaited, so the button is re-enabled as soon as the call
        /// returns.
        /// </summary>
        private void BtnPlay_Clicked(object sender, EventArgs e)
        {
            try
            {
                BtnPlay.IsEnabled = false;
                if (!objGameTablesViewModel.IsRunning)
                {
                    objGameTablesViewModel.IsHandPaused = false;
                    objGameTablesViewModel.CallCommandAsync();
                    objGameTablesViewModel.IsRunning = true;
                    objGameTablesViewModel.PlayImageBackground = "Visualizer_Pause.png";
                }
                else
                {
                    objGameTablesViewModel.PauseVisualizer();
                    objGameTablesViewModel.IsRunning = false;
                    objGameTablesViewModel.PlayImageBackground = "Visualizer_Play.png";

                }
                BtnPlay.IsEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends a clear-details notification through the current table object. The
        /// null-conditional makes this a no-op before VisualizerDetails has created
        /// objBaseGameTable.
        /// </summary>
        public void ClearSeatControls()
        {
            try
            {
                objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new[] { "CLEARDETAILS" });
                return;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Posts OPENVISUALIZERFILTER through MessagingCenter with App as the sender. The payload
        /// tells subscribers which screen opened the visualizer, chosen by VisualizerOpenFromTable.
        /// </summary>
        public void OnOpenVisualizerFilter(object sender, EventArgs e)
        {
            try
            {
                if (!VisualizerOpenFromTable)
                {
                    MessagingCenter.Send(App.Current as App, "OPENVISUALIZERFILTER", new[] { "0" }); //Main screen Visualiser
                }
                else
                {
                    MessagingCenter.Send(App.Current as App, "OPENVISUALIZERFILTER", new[] { "2" }); //Table screen Visualiser
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer-OnOpenVisualizerFilter " + ex.Message);
            }
        }

        /// <summary>
        /// Resets the view model, empties the shared hand list and closes this modal page without
        /// animation. If LoadDefaults throws (for example when no hand was ever loaded), the list
        /// is not cleared and the page stays open; only a trace line is written.
        /// </summary>
        public void OnCloseVisualizer(Object sender, EventArgs e)
        {
            try
            {
                objGameTablesViewModel.LoadDefaults();
                ModCommon.ObjHandVisualizerList.Clear();
                this.Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer-OnCloseVisualizer " + ex.Message);
            }
        }

        /// <summary>
        /// Loads one hand record into the page. It is async void, so callers such as
        /// GetNextHandNumber cannot await it, and its exceptions are only traced here with the
        /// stack trace.
        /// </summary>
        public async void VisualizerDetails(HandVisualizerDataList TableData)
        {
            try
            {
                objTable = TableData;
                SetGameType();
                SetGameTypeToPlayerControl();
                // Three table objects are built from the same id and name. The second and third
                // serve the all-commands events subscribed below. Replacing objBaseGameTable here,
                // before ClearSeatControls, means the clear notification goes to the new instance.
                objBaseGameTable = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(objTable.TableName));
                objBaseGameTableAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(objTable.TableName));
                objBaseGamePlayerAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(objTable.TableName));
                // The view model's events are subscribed only when it is first created, so
                // repeated loads never attach the four handlers twice.
                if (objGameTablesViewModel == null)
                {
                    IsExist = false;

                    // On the first load the constructor receives the hand directly, which is why
                    // LoadViewModel is awaited only on the reuse path below.
                    objGameTablesViewModel = new GameTableVisualizerViewModel(objTable);

                    objGameTablesViewModel.UpdateGameTable += async (obj) => await ObjGameTablesViewModel_UpdateGameTable(obj);
                    objGameTablesViewModel.UpdateGameTableMove += async (obj) => await ObjGameTablesViewModel_UpdateGameTableMove(obj);
                    objGameTablesViewModel.UpdateGameTableAllCommands += async (obj) => await ObjBaseGameTableAllCommandAction_UpdatePlayerControl(obj);
                    objGameTablesViewModel.UpdateGameTablePlayerCommands += async (obj) => await ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(obj);

                }
                else
                {
                    IsExist = true;
                }
                // Each newly loaded hand starts in the stopped state, so the next Play tap starts
                // playback rather than pausing.
                objGameTablesViewModel.IsRunning = false;

                SetTableTheme();

                PlayersServerActions();

                // When the view model is reused, the previous hand's seats and table are cleared
                // without animation before the new data is loaded.
                if (IsExist)
                {
                    objGameTablesViewModel.IsClearTableWithAnimation = false;
                    ClearSeatControls();
                    OnSetClearTableAction();
                    await objGameTablesViewModel.LoadViewModel(objTable);
                }
                objGameTablesViewModel.SetAnimationDuration(false);

                if (IsTourney)
                {
                    objBaseGameTable?.NotifyPlayerControl(0, "TOURNAMENTSTRINGFORMAT", new[] { "TOURNAMENTSTRINGFORMAT" });
                }
                (this).BindingContext = objGameTablesViewModel;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer VisualizerDetails " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Loads the hand just before the current one in the shared list. Example: with 5 hands and
        /// the current one at index 3, index 2 is loaded. At index 0 the target would be -1, so a
        /// "no hand found" toast is shown. If objTable is not in the list, IndexOf returns -1, the
        /// target becomes -2, and the toast is shown.
        /// </summary>
        public void GetNextHandNumber()
        {
            try
            {
                bool IsDataExist = false;
                if (ModCommon.ObjHandVisualizerList.Count > 0)
                {
                    int intCurrentIndex = ModCommon.ObjHandVisualizerList.IndexOf(objTable);

                    intCurrentIndex--;
                    if (intCurrentIndex >= 0)
                    {
                        if (ModCommon.ObjHandVisualizerList.Count > intCurrentIndex)
                        {
                            IsDataExist = true;

                            HandVisualizerDataList objHandVisualiser = ModCommon.ObjHandVisualizerList[intCurrentIndex];

                            VisualizerDetails(objHandVisualiser);

                        }
                    }
                }

                if (!IsDataExist)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgNoHandFound"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer GetNextHandNumber" + ex.Message);
            }
        }

        /// <summary>
        /// Loads the hand just after the current one. Example: with 5 hands, index 3 loads index 4,
        /// but index 4 gives 5, which fails the Count check and shows the toast. If objTable is not
        /// in the list, -1 becomes 0, so the first hand is loaded.
        /// </summary>
        public void GetPreviousHandNumber()
        {
            try
            {
                bool IsDataExist = false;
                if (ModCommon.ObjHandVisualizerList.Count > 0)
                {
                    int intCurrentIndex = ModCommon.ObjHandVisualizerList.IndexOf(objTable);

                    intCurrentIndex++;
                    if (intCurrentIndex >= 0)
                    {
                        if (ModCommon.ObjHandVisualizerList.Count > intCurrentIndex)
                        {
                            IsDataExist = true;

                            HandVisualizerDataList objHandVisualiser = ModCommon.ObjHandVisualizerList[intCurrentIndex];

                            VisualizerDetails(objHandVisualiser);

                        }
                    }
                }

                if (!IsDataExist)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgNoHandFound"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer GetNextHandNumber" + ex.Message);
            }
        }

        private void Gesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
        }
    }
}
