/*
 * Builds a pop-up table menu: a dimmed full-screen grid whose middle cell holds a 4×4 panel of
 * tappable icons around a central button, and reports each tap to listeners as a menu-name string
 * through OnNewSliderClicked. The constructor must run AddParentGrid before InitializeControls,
 * because InitializeControls fills the inner grid that AddParentGrid creates. It must also create
 * the shared close gesture before InitializeControls, so that panel_btn and the overlay use the
 * same recognizer. ShowHideMenuControl opens and closes the panel by scaling the inner grid and
 * swapping the two sitout images, while IsSitout and _userTapped carry state from one tap to the
 * next. IsTournamentWatcher and IsActiveThreshold dim and disable single icons on the main thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    /// <summary>
    /// Listeners receive only this string; the handlers below pass fixed upper-case names, plus
    /// "SliderClose" after the hide animation and "Blank" for empty cells.
    /// </summary>
    public delegate void SliderControlMenuClickEvent(string MenuName);
    public class CSTGameTableMenuControl : Grid, IDisposable
    {
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it releases no native resource; it
        /// is touched only by Dispose(bool).
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// Shared by the outer grid and panel_btn, so a tap on the dimmed overlay or on the centre
        /// button reaches OnGridTap and closes the panel.
        /// </summary>
        TapGestureRecognizer panel_btn_gesture;

        /// <summary>
        /// Raised with STATS, CREDIT, HANDHISTORY, SITOUT, CASHIER, VISUALIZER, SETTINGS, INFO,
        /// Blank or SliderClose; these strings are the only data listeners get.
        /// </summary>
        public event SliderControlMenuClickEvent OnNewSliderClicked;

        /// <summary>
        /// Last sitout state given to ShowHideMenuControl; OnGridTap and SliderOpenClose pass it
        /// back in, so closing the panel keeps the same sitout image.
        /// </summary>
        public bool IsSitout = false;

        /// <summary>
        /// Inner 4×4 panel, created by AddParentGrid and filled by InitializeControls; it is the
        /// element that is scaled and hidden.
        /// </summary>
        Grid grdSliderControl;

        Image BgImage;
        Image icon_stats;
        Image icon_reload;
        /// <summary>
        /// Images without a Source that fill otherwise empty cells; all share blankTapGesture, so a
        /// tap on an empty cell raises "Blank".
        /// </summary>
        Image blank1, blank2;

        Image icon_settings;
        Image icon_info;
        Image blank3, blank4;

        Image icon_cashier;
        Image icon_visualizer;
        Image blank5, blank6;

        Image icon_hand_details;
        Image icon_sitout;
        /// <summary>
        /// Sits in the same cell as icon_sitout; only opacity tells the two apart, and both raise
        /// "SITOUT".
        /// </summary>
        Image icon_sitout_disabled;
        Image blank7, blank8;

        Image panel_btn;
        TapGestureRecognizer blankTapGesture;

        public CSTGameTableMenuControl()
        {
            // Must run first: it creates grdSliderControl, which InitializeControls fills and the
            // Children.Add below places.
            AddParentGrid();
            // Created before InitializeControls because panel_btn attaches this same recognizer
            // there.
            panel_btn_gesture = new TapGestureRecognizer();
            panel_btn_gesture.Tapped += OnGridTap;

            InitializeControls();
            // Column 1, row 1 is the middle column (72.23 of 100 star units) and the middle row
            // (35.42 of 100).
            Children.Add(grdSliderControl, 1, 1);

            GestureRecognizers.Add(panel_btn_gesture);
            // ARGB hex: alpha 0x99 is 153 of 255, about 60% opacity, a dark overlay over the table
            // behind the menu.
            BackgroundColor = Color.FromHex("#9907080A"); ;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
        }


        /// <summary>
        /// Each column is inserted at index 0, so the columns end up in reverse call order; both
        /// outer widths are 13.885, so the result is still 13.885 / 72.23 / 13.885. Rows and
        /// columns each sum to 100 star units, so each weight reads as a percentage of the
        /// control's size.
        /// </summary>
        public void AddParentGrid()
        {
            this.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(54.58, GridUnitType.Star) });
            this.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(35.42, GridUnitType.Star) });
            this.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(13.885, GridUnitType.Star) });
            this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(72.23, GridUnitType.Star) });
            this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(13.885, GridUnitType.Star) });

            // Centred with fixed requested sizes, so the panel keeps its own proportions rather
            // than stretching to fill the middle cell; the sizes are pixel values passed through
            // App conversion helpers.
            grdSliderControl = new Grid()
            {
                HorizontalOptions= LayoutOptions.Center,
                VerticalOptions= LayoutOptions.Center,
                RowSpacing= 7,
                ColumnSpacing=5,
                HeightRequest= App.ConvertHeightPixelsToDp(620),
                WidthRequest= App.ConvertWidthPixelsToDp(780),
            };

            // Four equal star rows and columns give 16 equal cells: icons or blanks fill the 12
            // outer cells, and panel_btn covers the central 2×2 block.
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });

            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grdSliderControl.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
        }

        void InitializeControls()
        {
            // A single recognizer instance serves every blank image.
            blankTapGesture = new TapGestureRecognizer();
            blankTapGesture.Tapped += BlankImageTapped;


            BgImage = new Image()
            {
                Aspect = Aspect.Fill,
                Source="slider_panel_bg.png",
            };

            // Added first and spanning all 16 cells, so each icon added afterwards draws on top of
            // it.
            grdSliderControl.Children.Add(BgImage, 0,0);
            Grid.SetRowSpan(BgImage, 4);
            Grid.SetColumnSpan(BgImage, 4);

            #region first-row
            // Children.Add takes column, then row; the finished panel is, top row: blank, cashier,
            // info, blank; second row: reload and stats at the edges; third row: settings and
            // visualizer at the edges; bottom row: blank, sitout, hand details, blank. Each icon
            // uses its "_es" image when Lang is "es" and the default image otherwise.
            icon_stats = new Image()
            {
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_stats_es.png" : "slider_icon_stats.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            // Routed to SliderStatsClicked1, which raises the same "STATS" name as
            // SliderStatsClicked.
            var tap1 = new TapGestureRecognizer();
            tap1.Tapped += SliderStatsClicked1;
            icon_stats.GestureRecognizers.Add(tap1);

            grdSliderControl.Children.Add(icon_stats, 3, 1);

            icon_reload = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_reload_es.png" : "slider_icon_reload.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            var tap2 = new TapGestureRecognizer();
            tap2.Tapped += SliderReloadClicked1;
            icon_reload.GestureRecognizers.Add(tap2);

            grdSliderControl.Children.Add(icon_reload, 0, 1);

            // blank1 and blank2 fill the top-left and top-right corners.
            blank1 = new Image();
            blank1.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank1, 0, 0);

            blank2 = new Image();
            blank2.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank2,3,0);

            #endregion

            #region second-row
            icon_settings = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_settings_es.png" : "slider_icon_settings.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            var tap3 = new TapGestureRecognizer();
            tap3.Tapped += SliderSettingsClicked;
            icon_settings.GestureRecognizers.Add(tap3);

            grdSliderControl.Children.Add(icon_settings, 0, 2);


            icon_info = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_info_es.png" : "slider_icon_info.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            var tap4 = new TapGestureRecognizer();
            tap4.Tapped += SliderInfoClicked;
            icon_info.GestureRecognizers.Add(tap4);

            grdSliderControl.Children.Add(icon_info, 2, 0);

            // blank3 to blank6 fill the central 2×2 block; panel_btn is added after them over the
            // same cells and draws on top.
            blank3 = new Image();
            blank3.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank3, 1, 1);

            blank4 = new Image();
            blank4.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank4, 2, 1);
            #endregion

            #region third-row
            icon_cashier = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_cashier_es.png" : "slider_icon_cashier.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            var tap5 = new TapGestureRecognizer();
            tap5.Tapped += SliderCashierClicked;
            icon_cashier.GestureRecognizers.Add(tap5);

            grdSliderControl.Children.Add(icon_cashier, 1, 0);


            icon_visualizer = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_visualizer_es.png" : "slider_icon_visualizer.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            var tap6 = new TapGestureRecognizer();
            tap6.Tapped += SliderVisualizerClicked;
            icon_visualizer.GestureRecognizers.Add(tap6);

            grdSliderControl.Children.Add(icon_visualizer, 3, 2);

            blank5 = new Image();
            blank5.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank5, 1, 2);

            blank6 = new Image();
            blank6.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank6, 2, 2);
            #endregion

            #region fourth-row
            icon_hand_details = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_hand_details_es.png" : "slider_icon_hand_details.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            var tap7 = new TapGestureRecognizer();
            tap7.Tapped += SliderHandDetailClicked;
            icon_hand_details.GestureRecognizers.Add(tap7);

            grdSliderControl.Children.Add(icon_hand_details, 2, 3);

            // Starts at opacity 1, while icon_sitout_disabled starts at 0, so the normal sitout
            // image shows until ShowHideMenuControl is called with isSitout true.
            icon_sitout = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Opacity = 1,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_sitout_es.png" : "slider_icon_sitout.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            var tap8 = new TapGestureRecognizer();
            tap8.Tapped += SliderSitoutClicked;
            icon_sitout.GestureRecognizers.Add(tap8);

            grdSliderControl.Children.Add(icon_sitout, 1, 3);

            icon_sitout_disabled = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Opacity = 0,
                Source = SettingsImplementationChanges.Lang == "es" ? "slider_icon_sitout_disabled_es.png" : "slider_icon_sitout_disabled.png",
                HeightRequest = App.ConvertHeightPixelsToDp(130),
                WidthRequest = App.ConvertWidthPixelsToDp(150)
            };

            // Both sitout images route to SliderSitoutClicked, so the raised name is "SITOUT"
            // whichever image is showing.
            var tap81 = new TapGestureRecognizer();
            tap81.Tapped += SliderSitoutClicked;
            icon_sitout_disabled.GestureRecognizers.Add(tap81);

            grdSliderControl.Children.Add(icon_sitout_disabled, 1, 3);

            blank7 = new Image();
            blank7.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank7, 0, 3);

            blank8 = new Image();
            blank8.GestureRecognizers.Add(blankTapGesture);
            grdSliderControl.Children.Add(blank8, 3, 3);
            #endregion

            panel_btn = new Image()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = "slider_panel_btn.png",
                HeightRequest = App.ConvertHeightPixelsToDp(182),
                WidthRequest = App.ConvertWidthPixelsToDp(182)
            };           
            
            // Shares panel_btn_gesture with the outer grid, so tapping the centre button closes
            // the panel through OnGridTap.
            panel_btn.GestureRecognizers.Add(panel_btn_gesture);
            grdSliderControl.Children.Add(panel_btn, 1, 1);
            // Spanning rows 1–2 and columns 1–2 centres the button over the panel.
            Grid.SetRowSpan(panel_btn, 2);
            Grid.SetColumnSpan(panel_btn, 2);
        }

        //------------------------------------------------EVENTS-------------------------------------

        private async void CloseSliderIfOpen(object s, EventArgs e)
        {
            // Acts only while the panel is visible: it clears the dim background, shrinks the
            // panel from scale 1 to 0 over 300 ms at 60 ms per frame, and after a 300 ms delay
            // sets IsVisible false through a one-tick animation, so the panel vanishes once the
            // shrink has ended.
            if (grdSliderControl.IsVisible)
            {
                BackgroundColor = Color.Transparent;
                grdSliderControl.Animate("anim1", d => grdSliderControl.Scale = d, 1, 0, 60, 300, Easing.CubicOut);
                await Task.Delay(300).ContinueWith((v) =>
                {
                    grdSliderControl.Animate("GRDVISIBLE", d => grdSliderControl.IsVisible = false, 1, 0, 1, 1, Easing.CubicOut);
                });
            }
        }

        /// <summary>
        /// Toggles on IsVisible and passes the stored IsSitout, so the sitout images stay as they
        /// are.
        /// </summary>
        private void SliderOpenClose(object sender, EventArgs e)
        {
            try
            {
                // _userTapped blocks further toggles until a hide path clears it, either the hide
                // branch of ShowHideMenuControl or CloseSliderWithoutAnimation.
                if (_userTapped)
                    return;
                _userTapped = true;
                if (!grdSliderControl.IsVisible)
                    ShowHideMenuControl(true, IsSitout);
                else
                    ShowHideMenuControl(false, IsSitout);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Each handler below forwards one fixed name, so changing a string changes what every
        /// listener receives.
        /// </summary>
        private void SliderStatsClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("STATS");
        }

        private void SliderReloadClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("CREDIT");
        }

        private void SliderStatsClicked1(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("STATS");
        }

        private void SliderReloadClicked1(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("CREDIT");
        }

        private void SliderHandDetailClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("HANDHISTORY");
        }

        private void SliderSitoutClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("SITOUT");
        }

        private void SliderCashierClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("CASHIER");
        }

        private void SliderVisualizerClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("VISUALIZER");
        }

        private void SliderSettingsClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("SETTINGS");
        }

        private void SliderInfoClicked(object s, EventArgs e)
        {
            OnNewSliderClicked.Invoke("INFO");
        }

        /// <summary>
        /// Set only by SliderOpenClose; cleared only by the hide branch of ShowHideMenuControl and
        /// by CloseSliderWithoutAnimation.
        /// </summary>
        bool _userTapped;
        public async void ShowHideMenuControl(bool IsShow, bool isSitout)
        {
            try
            {
                // Stored before the swap, so later calls from OnGridTap and SliderOpenClose reuse
                // it.
                IsSitout = isSitout;
                if (IsSitout)
                {
                    // Each callback ignores its animated value and sets a fixed opacity, so the
                    // images swap in a single step on the animation loop instead of fading.
                    icon_sitout.Animate("PLAYERSETED", d => icon_sitout.Opacity = 0, 0, 1, 1, 1);
                    icon_sitout_disabled.Animate("PLAYERSITOUT", d => icon_sitout_disabled.Opacity = 1, 0, 1, 1, 1);

                }
                else
                {
                    icon_sitout.Animate("PLAYERSETED1", d => icon_sitout.Opacity = 1, 0, 1, 1, 1);
                    icon_sitout_disabled.Animate("PLAYERSITOUT1", d => icon_sitout_disabled.Opacity = 0, 0, 1, 1, 1);
                }

                if (IsShow)
                {
                    // Set before the scale-up from 0, because CloseSliderIfOpen and
                    // CloseSliderWithoutAnimation leave the panel with IsVisible false.
                    grdSliderControl.IsVisible = true;
                    grdSliderControl.Animate("anim", d => grdSliderControl.Scale = d, 0, 1, 60, 300, Easing.CubicIn);
                }
                else
                {
                    // Hiding here only scales to 0 and leaves IsVisible as it was; listeners learn
                    // of the close through "SliderClose", raised in the finished callback when the
                    // 300 ms shrink ends.
                    grdSliderControl.Animate("anim11", d => grdSliderControl.Scale = d, 1, 0, 60, 300, Easing.CubicOut, (v, c) =>
                    {
                        OnNewSliderClicked.Invoke("SliderClose");
                    });
                    // Cleared as soon as the shrink starts, not when it ends, so SliderOpenClose
                    // accepts the next tap at once.
                    _userTapped = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error CSTGameTableMenuControl ShowHideMenuControl {ex.Message.ToString()} , {ex.StackTrace} ");
            }
        }

        public async void IsTournamentWatcher(bool IsWatcher)
        {
            // Marshalled to the main thread so callers on any thread can change the icon; the
            // try/catch sits inside the lambda because any exception there is thrown when the main
            // thread runs it, not within this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // For a watcher, hand details is disabled and dimmed to 0.7; otherwise it is
                    // enabled again at full opacity.
                    if (IsWatcher)
                    {
                        icon_hand_details.IsEnabled = false;
                        icon_hand_details.Opacity = 0.7;
                    }
                    else
                    {
                        icon_hand_details.IsEnabled = true;
                        icon_hand_details.Opacity = 1;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog($"Error CSTGameTableMenuControl IsTournamentWatcher {ex.Message.ToString()} , {ex.StackTrace} ");
                }
            });
        }

        public async void IsActiveThreshold(bool IsActive)
        {
            try
            {
                // The outer try only covers scheduling the work; errors while changing the icon
                // are logged by the inner catch on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // The reverse sense of IsTournamentWatcher: true enables the reload icon,
                        // false disables it and dims it to 0.7.
                        if (IsActive)
                        {
                            icon_reload.IsEnabled = true;
                            icon_reload.Opacity = 1;
                        }
                        else
                        {
                            icon_reload.IsEnabled = false;
                            icon_reload.Opacity = 0.7;
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog($"Error CSTGameTableMenuControl IsActiveThreshold[INNER] {ex.Message.ToString()} , {ex.StackTrace} ");
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error CSTGameTableMenuControl IsActiveThreshold {ex.Message.ToString()} , {ex.StackTrace} ");
            }

        }

        void OnGridTap(object sender, EventArgs args) 
        {
            // Always closes, and passes IsSitout back so the sitout images keep their current
            // state.
            ShowHideMenuControl(false, IsSitout);
        }

        public void CloseSliderWithoutAnimation()
        {
            try
            {
                // A 5 ms animation whose callback sets IsVisible false, so the panel hides with no
                // shrink and its scale is left unchanged; the next show scales it from 0 again
                // anyway.
                grdSliderControl.Animate("SETVISISBILITY", d => grdSliderControl.IsVisible = false, 0, 1, 1, 5);
                _userTapped = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error CSTGameTableMenuControl ShowSlider2 {ex.Message.ToString()} , {ex.StackTrace} ");
            }
        }

        /// <summary>
        /// Raised by every blank image through the shared blankTapGesture.
        /// </summary>
        public void BlankImageTapped(object sender, EventArgs e)
        {
            OnNewSliderClicked.Invoke("Blank");
        }

        /// <summary>
        /// Calls the public Dispose, which also suppresses finalization; Dispose(true) disposes
        /// only the handle that owns nothing.
        /// </summary>
        ~CSTGameTableMenuControl()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Makes a second or later Dispose call return at once.
        /// </summary>
        bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();

            }

            disposed = true;

        }

    }
}
