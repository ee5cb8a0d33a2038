/*
 * Builds a fixed-size popup that tells a player the table is waiting for others, with two buttons
 * whose meaning depends on IsNewGameStartPanel. The panel is its own binding context, so the
 * labels and buttons built in AddBaseGrid read the bindable properties declared below, and callers
 * steer the popup by setting those properties rather than touching the child views. A button tap
 * becomes a one-element string array naming a PopUpEvents value, raised through PopupCommand. Show
 * and hide only flip IsPanelVisible through a one-millisecond animation, and each method catches
 * its own exceptions and writes them to the trace log.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using BraroDex.Views.ActionButton;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using System.Runtime.InteropServices;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    public class CobraWattingPlayersPanel : Grid, IDisposable
    {
        Grid BaseGrid;
        Image PopupBackgroundImage, PopupHeaderImage;
        NativeLabel lblHeaderText, lblWattingMessage, lblTimer;
        SubmitImage BtnStartGame, BtnWaitGame;
        BoolenOpacityConverter OpacityConverter;
        /// <summary>
        /// Raised with a single-element array holding the name of a PopUpEvents value, and only
        /// when at least one handler is attached.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        public static readonly BindableProperty AcceptBtnTextProperty = BindableProperty.Create("AcceptBtnText", typeof(string), typeof(CobraWattingPlayersPanel), "START");
        public static readonly BindableProperty RejectBtnTextProperty = BindableProperty.Create("RejectBtnText", typeof(string), typeof(CobraWattingPlayersPanel), "WAIT");
        public static readonly BindableProperty TableWattingTimeTextProperty = BindableProperty.Create("TableWattingTimeText", typeof(string), typeof(CobraWattingPlayersPanel), "");
        public static readonly BindableProperty WattingMessageProperty = BindableProperty.Create("WattingMessage", typeof(string), typeof(CobraWattingPlayersPanel), "");
        /// <summary>
        /// Starts false, so the first ShowWattingPanel call passes its guard. Nothing inside this
        /// class binds to this flag; it matters only through bindings other views place on it.
        /// </summary>
        public static readonly BindableProperty IsPanelVisibleProperty = BindableProperty.Create("IsPanelVisible", typeof(bool), typeof(CobraWattingPlayersPanel), false);
        /// <summary>
        /// Defaults to false, so both buttons start disabled and stay that way until a caller sets
        /// this to true.
        /// </summary>
        public static readonly BindableProperty IsEnabledBtnsProperty = BindableProperty.Create("IsEnabledBtns", typeof(bool), typeof(CobraWattingPlayersPanel), false);
        /// <summary>
        /// While false, the timer label is hidden and the buttons mean start and wait. While true,
        /// the timer shows and they mean restart and exit.
        /// </summary>
        public static readonly BindableProperty IsNewGameStartPanelProperty = BindableProperty.Create("IsNewGameStartPanel", typeof(bool), typeof(CobraWattingPlayersPanel), false);

        public CobraWattingPlayersPanel()
        {
            try
            {
                // Every child binding below uses a bare property path, so it resolves against this
                // panel's own bindable properties. If a parent later assigns a different
                // BindingContext to the panel, those paths would resolve against that object
                // instead.
                BindingContext = this;
                RowSpacing = 0;
                ColumnSpacing = 0;

                // The outer grid is a 5-pixel frame around one 756 x 576 cell, with each pixel
                // value converted to device-independent units. All visible content goes into that
                // centre cell.
                RowDefinitions.Insert(0, new RowDefinition
                {
                    Height = new GridLength(App.ConvertHeightPixelsToDp(5), GridUnitType.Absolute)
                });

                RowDefinitions.Insert(1, new RowDefinition
                {
                    Height = new GridLength(App.ConvertHeightPixelsToDp(576), GridUnitType.Absolute)
                });

                RowDefinitions.Insert(2, new RowDefinition
                {
                    Height = new GridLength(App.ConvertHeightPixelsToDp(5), GridUnitType.Absolute)
                });

                ColumnDefinitions.Insert(0, new ColumnDefinition
                {
                    Width = new GridLength(App.ConvertWidthPixelsToDp(5), GridUnitType.Absolute)
                });

                ColumnDefinitions.Insert(1, new ColumnDefinition
                {
                    Width = new GridLength(App.ConvertWidthPixelsToDp(756), GridUnitType.Absolute)
                });

                ColumnDefinitions.Insert(2, new ColumnDefinition
                {
                    Width = new GridLength(App.ConvertWidthPixelsToDp(5), GridUnitType.Absolute)
                });

                // AddBaseGrid catches its own exceptions, so the catch below only sees failures
                // while the outer rows and columns are being set up.
                AddBaseGrid();
            }
            catch (Exception exerr)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraWattingPlayersPanel : "+ exerr.Message.ToString()+ exerr.StackTrace);
            }
        }

        /// <summary>
        /// This is meant to run once, from the constructor. Each call creates a new content grid,
        /// new buttons and new event subscriptions, and adds them to the panel alongside any
        /// earlier ones.
        /// </summary>
        public void AddBaseGrid()
        {
            try
            {
                // The content grid is fully built before it is attached at the end of this method.
                // If anything throws first, the panel keeps its frame but shows no content.
                this.BaseGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(BaseGrid, 1);
                Grid.SetColumn(BaseGrid, 1);

                BaseGrid.RowDefinitions.Insert(0, new RowDefinition
                {
                    Height = new GridLength(App.ConvertHeightPixelsToDp(125), GridUnitType.Absolute)
                });

                // This is the only star row, so its weight has no effect and it takes whatever
                // height remains. With a 576 cell and two 125 rows, that leaves about 326 pixels'
                // worth for the message and timer.
                BaseGrid.RowDefinitions.Insert(1, new RowDefinition
                {
                    Height = new GridLength(App.ConvertHeightPixelsToDp(100), GridUnitType.Star)
                });

                BaseGrid.RowDefinitions.Insert(2, new RowDefinition
                {
                    Height = new GridLength(App.ConvertHeightPixelsToDp(125), GridUnitType.Absolute)
                });

                // Star weights of 1:49:49:1 split the 756 width into roughly 7.56, 370.44, 370.44
                // and 7.56. Each 350-wide button therefore fits inside its own middle column.
                BaseGrid.ColumnDefinitions.Insert(0, new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });

                BaseGrid.ColumnDefinitions.Insert(1, new ColumnDefinition
                {
                    Width = new GridLength(49, GridUnitType.Star)
                });

                BaseGrid.ColumnDefinitions.Insert(2, new ColumnDefinition
                {
                    Width = new GridLength(49, GridUnitType.Star)
                });

                BaseGrid.ColumnDefinitions.Insert(3, new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });

                // The background spans all three rows and four columns. It is added first, so
                // everything added later draws over it.
                PopupBackgroundImage = new Image
                {
                    Source = AnimationCLS.Icon_PopupBackground,
                    Aspect = Aspect.Fill
                };
                Grid.SetRow(PopupBackgroundImage, 0);
                Grid.SetRowSpan(PopupBackgroundImage, 3);
                Grid.SetColumn(PopupBackgroundImage, 0);
                Grid.SetColumnSpan(PopupBackgroundImage, 4);
                BaseGrid.Children.Add(PopupBackgroundImage);

                PopupHeaderImage = new Image
                {
                    Source = AnimationCLS.Icon_PopupHeader,
                    Aspect = Aspect.Fill
                };
                Grid.SetRow(PopupHeaderImage, 0);
                Grid.SetColumn(PopupHeaderImage, 0);
                Grid.SetColumnSpan(PopupHeaderImage, 4);
                BaseGrid.Children.Add(PopupHeaderImage);

             
                // The header text is fixed and not bound, unlike the message, timer and button
                // captions.
                lblHeaderText = new NativeLabel
                {
                    Text = "Notice",
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize18,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                Grid.SetRow(lblHeaderText, 0);
                Grid.SetColumn(lblHeaderText, 0);
                Grid.SetColumnSpan(lblHeaderText, 4);
                BaseGrid.Children.Add(lblHeaderText);

                lblWattingMessage = new NativeLabel
                {
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                // The message spans both middle columns, so it can use nearly the full popup width
                // before wrapping.
                lblWattingMessage.SetBinding(Label.TextProperty, new Binding("WattingMessage"));
                Grid.SetRow(lblWattingMessage, 1);
                Grid.SetColumn(lblWattingMessage, 1);
                Grid.SetColumnSpan(lblWattingMessage, 2);
                BaseGrid.Children.Add(lblWattingMessage);

                // The timer shares the message's cell but is pushed 125 pixels lower by
                // TranslationY. This keeps it from overlapping centred message text without adding
                // another row.
                lblTimer = new NativeLabel
                {
                    TextColor = Xamarin.Forms.Color.FromHex("#EBC40A"),
                    BackgroundColor = Xamarin.Forms.Color.Transparent,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "digital-7",
                    FontSize = App.DefaultFontSize25,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                    TranslationY = App.ConvertHeightPixelsToDp(125)
                };
                lblTimer.SetBinding(Label.TextProperty, new Binding("TableWattingTimeText"));
                // The timer is visible only in new-game mode. Its text comes from
                // TableWattingTimeText and is not counted down here.
                lblTimer.SetBinding(Label.IsVisibleProperty, new Binding("IsNewGameStartPanel"));
                Grid.SetRow(lblTimer, 1);
                Grid.SetColumn(lblTimer, 1);
                Grid.SetColumnSpan(lblTimer, 2);
                BaseGrid.Children.Add(lblTimer);

                BtnStartGame = new SubmitImage
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    RegularSource = "BtnBlank",
                    LabelFontSize = "15",
                    RegularScale = 0.9,
                    PressedScale = 0.8,
                    WidthRequest = App.ConvertWidthPixelsToDp(350),
                    HeightRequest = App.ConvertHeightPixelsToDp(90)
                };
                // The caption, enabled state and opacity all follow panel properties, so one
                // IsEnabledBtns assignment disables and dims both buttons together.
                BtnStartGame.SetBinding(SubmitImage.LabelTextProperty, new Binding("AcceptBtnText"));
                BtnStartGame.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledBtns"));
                BtnStartGame.SetBinding(VisualElement.OpacityProperty, new Binding("IsEnabledBtns", BindingMode.Default, new BoolenOpacityConverter()));
                // A tap is handled on the touch-completed event of SubmitImage, not a click.
                BtnStartGame.Completed += OnbtnStartGame;
                Grid.SetRow(BtnStartGame, 2);
                Grid.SetColumn(BtnStartGame, 1);
                BaseGrid.Children.Add(BtnStartGame);

                // Built the same way as the start button, with its own caption property and
                // handler.
                BtnWaitGame = new SubmitImage
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    RegularSource = "BtnBlank",
                    LabelFontSize = "15",
                    RegularScale = 0.9,
                    PressedScale = 0.8,
                    WidthRequest = App.ConvertWidthPixelsToDp(350),
                    HeightRequest = App.ConvertHeightPixelsToDp(90)
                };
                BtnWaitGame.SetBinding(SubmitImage.LabelTextProperty, new Binding("RejectBtnText"));
                BtnWaitGame.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabledBtns"));
                BtnWaitGame.SetBinding(VisualElement.OpacityProperty, new Binding("IsEnabledBtns", BindingMode.Default, new BoolenOpacityConverter()));
                BtnWaitGame.Completed += OnbtnWaitGame;
                Grid.SetRow(BtnWaitGame, 2);
                Grid.SetColumn(BtnWaitGame, 2);
                BaseGrid.Children.Add(BtnWaitGame);

                // Attaching the content grid last puts it in the centre cell of the outer frame.
                this.Children.Add(BaseGrid);
            }
            catch (Exception exerr)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraWattingPlayersPanel AddBaseGrid: " + exerr.Message.ToString() +exerr.StackTrace);
            }
        }

        /// <summary>
        /// In new-game mode the tap locks both buttons and swaps the message before raising
        /// RESTARTGAME. In the other mode it raises STARTGAME and leaves the buttons enabled, so
        /// repeated taps can raise the event again.
        /// </summary>
        private void OnbtnStartGame(object sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (IsNewGameStartPanel)
                {
                    IsEnabledBtns = false;
                    // The wait text is written before the event is raised, so it replaces any
                    // message a caller set earlier, even if no handler is attached.
                    WattingMessage = "Please Wait \n Other players will join shortly.";
                    if (this.PopupCommand != null)
                    {
                        PopupCommand(new string[] { PopUpEvents.RESTARTGAME.ToString() });
                    }
                }
                else
                {
                    if (this.PopupCommand != null)
                    {
                        PopupCommand(new string[] { PopUpEvents.STARTGAME.ToString() });
                    }
                }

            }
            catch (Exception exErr)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraWattingPlayersPanel OnbtnStartGame" + exErr.Message.ToString());
            }
        }

        /// <summary>
        /// Buttons are locked first, before the subscriber check, so a tap always disables both
        /// buttons even when nobody is listening. The event raised is EXITGAME in new-game mode and
        /// WAITGAME otherwise.
        /// </summary>
        private void OnbtnWaitGame(object sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                IsEnabledBtns = false;

                if (this.PopupCommand != null)
                {
                    if(IsNewGameStartPanel)
                    {
                        PopupCommand(new string[] { PopUpEvents.EXITGAME.ToString() });
                    }
                    else
                    {
                        PopupCommand(new string[] { PopUpEvents.WAITGAME.ToString() });
                    }
                }
            }
            catch (Exception exErr)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraWattingPlayersPanel OnbtnWaitGame" + exErr.Message.ToString());
            }
        }

        public string AcceptBtnText
        {
            get { return (string)GetValue(AcceptBtnTextProperty); }
            set { SetValue(AcceptBtnTextProperty, value); }
        }

        public string RejectBtnText
        {
            get { return (string)GetValue(RejectBtnTextProperty); }
            set { SetValue(RejectBtnTextProperty, value); }
        }

        public string TableWattingTimeText
        {
            get { return (string)GetValue(TableWattingTimeTextProperty); }
            set { SetValue(TableWattingTimeTextProperty, value); }
        }

        public string WattingMessage
        {
            get { return (string)GetValue(WattingMessageProperty); }
            set { SetValue(WattingMessageProperty, value); }
        }

        public bool IsPanelVisible
        {
            get { return (bool)GetValue(IsPanelVisibleProperty); }
            set { SetValue(IsPanelVisibleProperty, value); }
        }

        public bool IsEnabledBtns
        {
            get { return (bool)GetValue(IsEnabledBtnsProperty); }
            set { SetValue(IsEnabledBtnsProperty, value); }
        }

        public bool IsNewGameStartPanel
        {
            get { return (bool)GetValue(IsNewGameStartPanelProperty); }
            set { SetValue(IsNewGameStartPanelProperty, value); }
        }

        /// <summary>
        /// The value is not set directly. A named 0-to-1 animation lasting 1 ms sets it from the
        /// animation callback, so the change happens on an animation tick rather than inside this
        /// call.
        /// </summary>
        public async void ShowWattingPanel()
        {
            try
            {
                // Skips the animation when the flag is already true, so repeated show calls start
                // nothing new.
                if (this.IsPanelVisible == false)
                {
                    this.Animate("SHOWWINPANEL", v =>
                    {
                        IsPanelVisible = true;
                    },
                    0, 1, 1, 1, Easing.Linear, null);
                }
            }
            catch (Exception exErr)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error HideWinnerControl " + exErr.Message.ToString() + exErr.StackTrace);
            }
        }

        private void gap(double v)
        {
            IsPanelVisible = true;
        }

        /// <summary>
        /// Unlike ShowWattingPanel, this has no visibility check, so each call starts the short
        /// animation that sets IsPanelVisible to false.
        /// </summary>
        public void HideWattingPanel()
        {
            try
            {
                this.Animate("HIDEWINNERPANEL", v =>
                {
                    IsPanelVisible = false;
                },
                0, 1, 1, 1, Easing.Linear, null);
            }
            catch (Exception exErr)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error HideWinnerControl " + exErr.Message.ToString() + exErr.StackTrace);
            }
        }

        #region IDisposable Support
        private bool disposed = false; // To detect redundant calls

        /// <summary>
        /// The finalizer and explicit calls both go through the public Dispose, so the disposing
        /// branch runs either way. SuppressFinalize there keeps the finalizer from running after an
        /// explicit Dispose.
        /// </summary>
        ~CobraWattingPlayersPanel()
        {
            Dispose();
           
        }

        /// <summary>
        /// The handle wraps IntPtr.Zero with ownsHandle set to false, so disposing it never
        /// releases any native resource.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        public void Dispose()
        {
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception exErr)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CobraWattingPlayersPanel Dispose" + exErr.Message.ToString() + exErr.StackTrace);
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes second and later calls do nothing, whether they come from code or
            // from the finalizer.
            if (!disposed)
            {
                if (disposing)
                {
                    handle.Dispose();
                   
                }
                disposed = true;
            }
        }
        #endregion
    }
}
