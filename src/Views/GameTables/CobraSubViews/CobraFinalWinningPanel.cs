/*
 * Builds a fixed-size winner popup for the Cobra table in code: an outer grid with thin margins
 * holds an inner grid that layers a background image, a header strip with the text "Winner", a
 * winner picture and a message label. The control is its own binding context, so the picture and
 * the label follow the WinnerImageSource and WinningMessage bindable properties. ShowWinnerPanel
 * and HideWinnerPanel only change IsPanelVisible, and they do it from the callback of a
 * one-millisecond animation rather than directly. Layout errors are caught and written to the
 * trace log, so a failure leaves a partly built panel instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    public class CobraFinalWinningPanel : Grid, IDisposable
    {
        /// <summary>
        /// Inner grid that fills the centre cell of the outer grid and holds every visual of the
        /// panel; it is created in AddBaseGrid.
        /// </summary>
        private Grid BaseGrid;

        private Image PopupBackgroundImage;
        private Image PopupHeaderImage;
        private Image WinnerImage;

        private NativeLabel lblHeaderText;
        private NativeLabel lblWattingMessage;

        #region EventHandler

        public event PopupCommandDelegate PopupCommand;

        #endregion

        #region BindableProperties

        /// <summary>
        /// Backs WinningMessage, which the message label shows through its binding; the default is
        /// an empty string.
        /// </summary>
        public static readonly BindableProperty WattingMessageProperty = BindableProperty.Create(
            "WinningMessage",
            typeof(string),
            typeof(CobraWattingPlayersPanel),
            "",
            BindingMode.TwoWay);

        /// <summary>
        /// Set by ShowWinnerPanel and HideWinnerPanel; ShowWinnerPanel also reads it to skip work
        /// when it is already true.
        /// </summary>
        public static readonly BindableProperty IsPanelVisibleProperty = BindableProperty.Create(
            "IsPanelVisible",
            typeof(bool),
            typeof(CobraWattingPlayersPanel),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// The default matches the literal source given to WinnerImage, so the picture looks the
        /// same before and after the binding takes over.
        /// </summary>
        public static readonly BindableProperty WinnerImageSourceProperty = BindableProperty.Create(
            "WinnerImageSource",
            typeof(string),
            typeof(CobraWattingPlayersPanel),
            "TourneyWinner1.png",
            BindingMode.TwoWay);

        #endregion

        #region Properties
        public string WinningMessage
        {
            get { return (string)GetValue(WattingMessageProperty); }
            set { SetValue(WattingMessageProperty, value); }
        }

        public bool IsPanelVisible
        {
            get { return (bool)(GetValue(IsPanelVisibleProperty)); }
            set { SetValue(IsPanelVisibleProperty, value); }
        }

        public string WinnerImageSource
        {
            get { return (string)GetValue(WinnerImageSourceProperty); }
            set { SetValue(WinnerImageSourceProperty, value); }
        }

        #endregion
        public CobraFinalWinningPanel()
        {
            try
            {
                // Pointing the binding context at the control itself lets the "WinnerImageSource"
                // and "WinningMessage" paths set in AddBaseGrid resolve to this class's
                // properties, instead of to whatever context a parent passes down.
                this.BindingContext = this;

                RowSpacing = 0;
                ColumnSpacing = 0;

                // The outer layout is a 3x3 grid: a 5 px border on every side around an 800 x 700
                // px content cell, each size converted by the App helpers.
                RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(5), GridUnitType.Absolute) });
                RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(700), GridUnitType.Absolute) });
                RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(5), GridUnitType.Absolute) });

                ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(5), GridUnitType.Absolute) });
                ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(800), GridUnitType.Absolute) });
                ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(5), GridUnitType.Absolute) });

                // This must run after the definitions exist, because it places BaseGrid in row 1,
                // column 1.
                AddBaseGrid();
            }
            catch (Exception err)
            {
                ModCommon.TraceLog("Error CobraWattingPlayersPanel : " + err.Message.ToString() + err.StackTrace);
            }
        }

        public void AddBaseGrid()
        {
            try
            {
                BaseGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Grid.SetRow(BaseGrid, 1);
                Grid.SetColumn(BaseGrid, 1);

                BaseGrid.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(125), GridUnitType.Absolute) });
                // This is the only star row, so its weight (the converted 100) does not matter:
                // the row takes whatever height the two 125 px rows leave.
                BaseGrid.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(100), GridUnitType.Star) });
                BaseGrid.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(125), GridUnitType.Absolute) });

                // Beside the fixed 250 px column, the leftover width is split 1:50:1 between
                // columns 0, 2 and 3, e.g. 520 units left gives 10, 500 and 10.
                BaseGrid.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(App.ConvertHeightPixelsToDp(250), GridUnitType.Absolute) });
                BaseGrid.ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(3, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                #region PopupBackground Image

                PopupBackgroundImage = new Image
                {
                    Source = AnimationCLS.Icon_PopupBackground,
                    Aspect = Aspect.Fill
                };
                // It spans all three rows and four columns so it sits behind the whole panel; it
                // is added first, so later children draw on top of it.
                Grid.SetRow(PopupBackgroundImage, 0);
                Grid.SetRowSpan(PopupBackgroundImage, 3);
                Grid.SetColumn(PopupBackgroundImage, 0);
                Grid.SetColumnSpan(PopupBackgroundImage, 4);

                BaseGrid.Children.Add(PopupBackgroundImage);

                #endregion

                #region PopupHeaderBackground Image

                PopupHeaderImage = new Image
                {
                    Source = AnimationCLS.Icon_PopupHeader,
                    Aspect = Aspect.Fill
                };
                // The header strip covers row 0 across all four columns, over the background.
                Grid.SetRow(PopupHeaderImage, 0);
                Grid.SetColumn(PopupHeaderImage, 0);
                Grid.SetColumnSpan(PopupHeaderImage, 4);

                BaseGrid.Children.Add(PopupHeaderImage);

                #endregion

                #region HredderText Label

                lblHeaderText = new NativeLabel
                {
                    Text = "Winner",
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize18,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };

                // The label shares the header image's cell and is added after it, so the text
                // draws above the strip.
                Grid.SetRow(lblHeaderText, 0);
                Grid.SetColumn(lblHeaderText, 0);
                Grid.SetColumnSpan(lblHeaderText, 4);

                BaseGrid.Children.Add(lblHeaderText);

                #endregion

                // The binding below overwrites this literal source once it resolves against this
                // control.
                WinnerImage = new Image
                {
                    Source = "TourneyWinner1.png",
                    WidthRequest = App.ConvertWidthPixelsToDp(140),
                    HeightRequest = App.ConvertHeightPixelsToDp(194),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                };
                WinnerImage.SetBinding(Image.SourceProperty, new Binding("WinnerImageSource", BindingMode.Default));

                // The picture spans the 250 px column and the 50-star column and is centred across
                // both, at the top of the middle row.
                Grid.SetRow(WinnerImage, 1);
                Grid.SetColumn(WinnerImage, 1);
                Grid.SetColumnSpan(WinnerImage, 2);

                BaseGrid.Children.Add(WinnerImage);

                lblWattingMessage = new NativeLabel
                {
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular",
                    TranslationY = App.ConvertHeightPixelsToDp(60)
                };
                lblWattingMessage.SetBinding(Label.TextProperty, new Binding("WinningMessage", BindingMode.Default));

                // The label is centred across rows 1 and 2 and then shifted down 60 px, which
                // moves it toward the bottom row and away from the picture near the top of row 1.
                Grid.SetRow(lblWattingMessage, 1);
                Grid.SetRowSpan(lblWattingMessage, 2);
                Grid.SetColumn(lblWattingMessage, 1);
                Grid.SetColumnSpan(lblWattingMessage, 2);

                BaseGrid.Children.Add(lblWattingMessage);


                // BaseGrid joins the visual tree only here, after all its children are placed; an
                // exception earlier skips this line, so none of the popup is shown.
                this.Children.Add(BaseGrid);
            }
            catch (Exception err)
            {
                ModCommon.TraceLog("Error CobraWinnerPanel AddBaseGrid: " + err.Message.ToString() + err.StackTrace);
            }
        }


        async public void ShowWinnerPanel()
        {
            try
            {

                // This guard makes repeated calls do nothing while the flag is already true;
                // HideWinnerPanel has no such guard.
                if ((IsPanelVisible == false))
                {
                    // The animation runs over 0..1 with rate 1 and length 1 ms; its callback sets
                    // the flag, so the change happens on the animation's tick rather than inside
                    // this call.
                    this.Animate("SHOWWINPANEL", new Animation((v) => { IsPanelVisible = true; }, 0, 1), 1, 1);
                }
            }
            catch (Exception err)
            {
                ModCommon.TraceLog("Error HideWinnerControl " + err.Message.ToString() + err.StackTrace);
            }
        }

        public void HideWinnerPanel()
        {
            try
            {
                // This mirrors the show path without a guard, so it sets the flag to false even
                // when it is already false.
                this.Animate("HIDEWINNERPANEL", new Animation((v) => { IsPanelVisible = false;  }, 0, 1), 1, 1);
            }
            catch (Exception err)
            {
                ModCommon.TraceLog("Error HideWinnerControl " + err.Message.ToString() + err.StackTrace);
            }
        }

        #region Dispose
        /// <summary>
        /// This is the only resource released by Dispose(true); it wraps a zero pointer with
        /// ownsHandle false, so disposing it closes no operating-system handle.
        /// </summary>
        private SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        // use C# destructor syntax for finalization code
        ~CobraFinalWinningPanel()
        {
            // Finalization goes through the public Dispose, so the disposed flag also guards this
            // path.
            Dispose();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after cleanup keeps the finalizer from running for an
            // already disposed panel.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This flag makes Dispose idempotent: after the first call, every later call returns at
        /// once.
        /// </summary>
        private bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            // The handle is released only on the disposing path, while the flag below is set
            // either way.
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }

        #endregion

        #endregion
    }
}
