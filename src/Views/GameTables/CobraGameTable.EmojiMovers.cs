/*
 * Creates ten hidden 50x50 emoji images on the page's main grid, each bound to its own
 * EmojiMoverSrcN property, and holds the page's handlers for seat animation completion and three
 * countdown timers. When a seat animation ends, the tab bar is lowered and the chosen player's
 * view is raised. After 1.2 seconds a polling loop waits until Player1 exists and has a nonzero
 * vertical translation, then calls OnSetAllPlayerAction with "SETPOSITIONS". Each timer handler
 * moves to the main thread, decrements its own counter, shows the rest as mm:ss, and at zero
 * clears its text, resets the counter and stops its timer.
 */
using BraroDex.UtilityClasses;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Views.GameTables.SubViews;
using System.Timers;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.ViewModels.GameTables;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage
    {
        /// <summary>
        /// Builds the ten emoji images and adds them to MainGridLayout. Each call replaces the
        /// EmojiMover fields and adds ten more children without removing earlier ones, so it is
        /// meant to run once per page.
        /// </summary>
        public void EmojiMover()
        {
            try
            {
                // Every image starts with IsVisible false, and this method never shows one.
                EmojiMover1 = new Image() //------ EmojiMover 1
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                // A Binding with no Source resolves against the image's BindingContext, which
                // Xamarin.Forms inherits from the grid once the image is added. The image then
                // follows EmojiMoverSrc1 whenever the context raises PropertyChanged for it.
                EmojiMover1.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc1"));

                // Row 0 spanning two rows in column 0, centered, is the same cell for all ten
                // images. They start stacked on one spot, and later additions draw above earlier
                // ones.
                Grid.SetRow(EmojiMover1, 0);
                Grid.SetRowSpan(EmojiMover1, 2);
                Grid.SetColumn(EmojiMover1, 0);
                MainGridLayout.Children.Add(EmojiMover1);

                // Same setup as image 1, bound to EmojiMoverSrc2; images 3 to 10 repeat it with
                // their own source names.
                EmojiMover2 = new Image() //------ EmojiMover 2
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover2.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc2"));

                Grid.SetRow(EmojiMover2, 0);
                Grid.SetRowSpan(EmojiMover2, 2);
                Grid.SetColumn(EmojiMover2, 0);
                MainGridLayout.Children.Add(EmojiMover2);

                EmojiMover3 = new Image() //------ EmojiMover 3
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover3.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc3"));

                Grid.SetRow(EmojiMover3, 0);
                Grid.SetRowSpan(EmojiMover3, 2);
                Grid.SetColumn(EmojiMover3, 0);
                MainGridLayout.Children.Add(EmojiMover3);

                EmojiMover4 = new Image() //------ EmojiMover 4
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover4.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc4"));

                Grid.SetRow(EmojiMover4, 0);
                Grid.SetRowSpan(EmojiMover4, 2);
                Grid.SetColumn(EmojiMover4, 0);
                MainGridLayout.Children.Add(EmojiMover4);

                EmojiMover5 = new Image() //------ EmojiMover 5
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover5.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc5"));

                Grid.SetRow(EmojiMover5, 0);
                Grid.SetRowSpan(EmojiMover5, 2);
                Grid.SetColumn(EmojiMover5, 0);
                MainGridLayout.Children.Add(EmojiMover5);

                EmojiMover6 = new Image() //------ EmojiMover 6
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover6.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc6"));

                Grid.SetRow(EmojiMover6, 0);
                Grid.SetRowSpan(EmojiMover6, 2);
                Grid.SetColumn(EmojiMover6, 0);
                MainGridLayout.Children.Add(EmojiMover6);

                EmojiMover7 = new Image() //------ EmojiMover 7
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover7.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc7"));

                Grid.SetRow(EmojiMover7, 0);
                Grid.SetRowSpan(EmojiMover7, 2);
                Grid.SetColumn(EmojiMover7, 0);
                MainGridLayout.Children.Add(EmojiMover7);

                EmojiMover8 = new Image() //------ EmojiMover 8
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover8.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc8"));

                Grid.SetRow(EmojiMover8, 0);
                Grid.SetRowSpan(EmojiMover8, 2);
                Grid.SetColumn(EmojiMover8, 0);
                MainGridLayout.Children.Add(EmojiMover8);

                EmojiMover9 = new Image() //------ EmojiMover 9
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover9.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc9"));

                Grid.SetRow(EmojiMover9, 0);
                Grid.SetRowSpan(EmojiMover9, 2);
                Grid.SetColumn(EmojiMover9, 0);
                MainGridLayout.Children.Add(EmojiMover9);

                EmojiMover10 = new Image() //------ EmojiMover 10
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50,
                    HeightRequest = 50,
                };

                EmojiMover10.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc10"));

                Grid.SetRow(EmojiMover10, 0);
                Grid.SetRowSpan(EmojiMover10, 2);
                Grid.SetColumn(EmojiMover10, 0);
                MainGridLayout.Children.Add(EmojiMover10);

            }
            catch (Exception Ep)
            {
                // Only the message and stack trace are logged. Images added before the failure
                // stay in the grid, and the fields after it keep their old values.
                ModCommon.TraceLog($"Error EmojiMover Msg ={Ep.Message.ToString()} , StackTrace ={Ep.StackTrace} ");

            }

        }

       

        /// <summary>
        /// Forwards ActionType to the overload of the same name that takes only a string.
        /// </summary>
        async void ActionControl_OnButtonClickEvent(string ActionType, double ActionValue )
        {
            ActionControl_OnButtonClickEvent(ActionType);
        }

        /// <summary>
        /// v1 is a seat number compared as a double: 1 to 10 raise Player1 to Player10. Any other
        /// value, including a fractional one, raises nobody but still lowers the tab bar and
        /// schedules repositioning.
        /// </summary>
        void OnCompleteSeatControlAnimation(double v1, bool v2)
        {
            try
            {
                // Sends MultiTableTabBarView to the back of PlayerControlSet's z-order so the
                // raised seat and other children draw above it.
                PlayerControlSet.LowerChild(MultiTableTabBarView);
                // Example: v1 = 3 matches case 3, and Player3 moves to the top of the z-order.
                switch (v1)
                {
                    case 1:
                        PlayerControlSet.RaiseChild(Player1);
                        break;
                    case 2:
                        PlayerControlSet.RaiseChild(Player2);
                        break;
                    case 3:
                        PlayerControlSet.RaiseChild(Player3);
                        break;
                    case 4:
                        PlayerControlSet.RaiseChild(Player4);
                        break;
                    case 5:
                        PlayerControlSet.RaiseChild(Player5);
                        break;
                    case 6:
                        PlayerControlSet.RaiseChild(Player6);
                        break;
                    case 7:
                        PlayerControlSet.RaiseChild(Player7);
                        break;
                    case 8:
                        PlayerControlSet.RaiseChild(Player8);
                        break;
                    case 9:
                        PlayerControlSet.RaiseChild(Player9);
                        break;
                    case 10:
                        PlayerControlSet.RaiseChild(Player10);
                        break;
                }


                // The continuation runs on a thread-pool thread about 1200 ms later. The returned
                // task is not awaited, so this method returns at once, and errors inside the
                // continuation are not caught by the catch below.
                Task.Delay(1200).ContinueWith((v) =>
                {
                    SetPositionsInPlayerControl();
                });
            }
            catch (Exception ep)
            {
                ModCommon.TraceLog("Error OnCompleteSeatControlAnimation " + ep.Message.ToString() + ep.StackTrace);
            }
          

        }

        /// <summary>
        /// Polls every 500 ms until Player1 exists and has a nonzero TranslationY, then issues
        /// SETPOSITIONS once. Polling goes on for as long as either condition fails. The returned
        /// task is already complete, so callers cannot await the actual positioning.
        /// </summary>
        public Task SetPositionsInPlayerControl()
        {
            try
            {
                if (Player1 != null)
                {
                 
                    // A nonzero TranslationY is taken as the sign that the seat has moved into
                    // place. Zero means try again later.
                    if (Player1.TranslationY != 0)
                    {
                        OnSetAllPlayerAction("SETPOSITIONS");
                    }
                    else
                    {
                        // Reschedules itself rather than looping, so no thread is held while
                        // waiting.
                        Task.Delay(500).ContinueWith((v) =>
                        {

                            SetPositionsInPlayerControl();
                        });
                    }
                }
                else
                {

                    // Player1 is not created yet; retry on the same 500 ms schedule.
                    Task.Delay(500).ContinueWith((v) =>
                    {

                        SetPositionsInPlayerControl();
                    });
                }
                   
            }
            catch (Exception ep)
            {
                ModCommon.TraceLog("Error SetPositionsInPlayerControl " + ep.Message.ToString() + ep.StackTrace);
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread. BeginInvokeOnMainThread moves the
        /// counter change and the bound text updates onto the UI thread.
        /// </summary>
        void OnTableNewGameWattingTimer(object sender, ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

            try
            {
                // The counter is decremented before the check, so a counter of 1 reaches zero on
                // this tick and takes the else branch.
                NewGameWattingTimeCounter--;
                if (NewGameWattingTimeCounter > 0)
                {
                    // Example: 125 becomes 124, and 124 / 60 = 2 and 124 % 60 = 4, which the D2
                    // format shows as "02:04".
                    int minutes = NewGameWattingTimeCounter / 60;
                    int seconds = NewGameWattingTimeCounter % 60;
                    ActionControl.TableNewGameWattingTimeText = string.Format("{0:D2}:{1:D2}", minutes, seconds);

                }
                else
                {

                    // At zero the action panel is hidden, and both this countdown text and the
                    // view model's table waiting text are cleared.
                    ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                    ActionControl.TableNewGameWattingTimeText = "";
                    ObjGameTablesViewModel.TableWattingTimeText = "";
                    // If the counter was already 0 when a tick arrived, it is now -1. Resetting it
                    // to 0 keeps later ticks from counting further below zero.
                    NewGameWattingTimeCounter = 0;
                    // The null check allows the counter to run out before the timer field is
                    // assigned. Stop halts further Elapsed events for this countdown.
                    if (TableNewGameWattingTimer != null)
                        TableNewGameWattingTimer.Stop();

                }
            }
            catch (Exception ep)
            {

                ModCommon.TraceLog("Error GameTable -  OnWattingPlayersTimerStart " + ep.Message.ToString() + ep.StackTrace);
            }

            });
        }


        /// <summary>
        /// Same countdown pattern for WattingTimeCounter. It writes only the view model's
        /// TableWattingTimeText and leaves the action panel as it is.
        /// </summary>
        void OnWattingPlayersTimerStart(object sender, ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

            try
            {
                WattingTimeCounter--;
                if (WattingTimeCounter > 0)
                {
                    int minutes = WattingTimeCounter / 60;
                    int seconds = WattingTimeCounter % 60;
                    // The mm:ss text goes to the view model rather than ActionControl, so it shows
                    // wherever TableWattingTimeText is bound.
                    ObjGameTablesViewModel.TableWattingTimeText = string.Format("{0:D2}:{1:D2}", minutes, seconds);

                }
                else
                {

                    // Clearing the text to "" at zero removes the countdown display, and the
                    // counter is pinned to 0 for the same reason as the new game timer.
                    ObjGameTablesViewModel.TableWattingTimeText = "";
                    WattingTimeCounter = 0;
                    if (TableWattingPlayersTimer != null)
                    {
                        TableWattingPlayersTimer.Stop();
                    }

                }
            }
            catch (Exception ep)
            {

                ModCommon.TraceLog("Error GameTable -  OnWattingPlayersTimerStart " + ep.Message.ToString() + ep.StackTrace);
            }

            });
        }



        // ------------------------ ConFormStartGameTimer

        void OnConformStartGameTimer(object sender, ElapsedEventArgs e)
        {
            // Marshals to the main thread because ActionControl properties drive on-screen
            // controls. The Elapsed event itself arrives off the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
            try
            {
                // Same pre-decrement rule: a counter of 1 ends the countdown on this tick, and
                // values of 60 or more show whole minutes, such as 61 becoming "01:00".
                ConformStartGameTimeCounter--;
                if (ConformStartGameTimeCounter > 0)
                {
                    int minutes = ConformStartGameTimeCounter / 60;
                    int seconds = ConformStartGameTimeCounter % 60;
                    ActionControl.ConformPanelTimeText = string.Format("{0:D2}:{1:D2}", minutes, seconds);

                }
                else
                {

                    // At zero the panel is hidden and ConformPanelText is cleared. The timer is
                    // then stopped if it was assigned.
                    ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                    ActionControl.ConformPanelText = "";
                    ConformStartGameTimeCounter = 0;
                    if (ConformStartGameTimer != null)
                        ConformStartGameTimer.Stop();

                }
            }
            catch (Exception ep)
            {

                ModCommon.TraceLog("Error GameTable -  OnWattingPlayersTimerStart " + ep.Message.ToString() + ep.StackTrace);
            }

            });
        }
    }
} //---------------------------- CobraGameTable CS
