using System;
using Xamarin.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
namespace BraroDex.Views.GameTables.CobraSubViews
{
    /// <summary>
    /// Popup that shows a web page in a web view under a header, with a close image that hides the
    /// panel.
    /// </summary>
    public class CobraWinnerPanel : Xamarin.Forms.Grid, IDisposable
    {
        Grid BaseGrid;
        Image PopupBackgroundImage;
        Image PopupHeaderImage;
        NativeLabel lblHeaderText;
        Image ImgClosePopup;
        NativeWebView WV_CobraHandHistory;

        public CobraWinnerPanel()
        {
            try {
                // Set before AddBaseGrid so the PageHeadding and Url1 bindings resolve against
                // this panel as soon as they are created.
                this.BindingContext = this;
                this.RowSpacing = 0;
                this.ColumnSpacing = 0;
                // The star weights give 92% of the height and 99% of the width to the content
                // cell, e.g. 4:92:4 and 0.5:99:0.5.
                this.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });
                this.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
                this.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });
                this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                this.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(99, GridUnitType.Star) });
                this.ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                AddBaseGrid();
            } catch (Exception ex) {
                ModCommon.TraceLog("Error CobraWinnerPanel: " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public void AddBaseGrid()
        {
            try {
                BaseGrid = new Grid() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                Grid.SetRow(BaseGrid, 1);
                Grid.SetColumn(BaseGrid, 1);
                BaseGrid.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(125), GridUnitType.Absolute) });
                BaseGrid.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(100), GridUnitType.Star) });
                // The bottom row is only 1 px, so the web view in row 1 takes all height except
                // the 125 px header.
                BaseGrid.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(1), GridUnitType.Absolute) });
                BaseGrid.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(99.6, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(2, new ColumnDefinition {Width = new GridLength(0.2, GridUnitType.Star) });

                PopupBackgroundImage = new Image { Source = AnimationCLS.Icon_PopupBackground, Aspect = Aspect.Fill };
                Grid.SetRow(PopupBackgroundImage, 0);
                Grid.SetRowSpan(PopupBackgroundImage, 3);
                Grid.SetColumn(PopupBackgroundImage, 0);
                Grid.SetColumnSpan(PopupBackgroundImage, 3);
                BaseGrid.Children.Add(PopupBackgroundImage);

                PopupHeaderImage = new Image { Source = AnimationCLS.Icon_PopupHeader, Aspect = Aspect.Fill };
                Grid.SetRow(PopupHeaderImage, 0);
                Grid.SetColumn(PopupHeaderImage, 0);
                Grid.SetColumnSpan(PopupHeaderImage, 3);
                BaseGrid.Children.Add(PopupHeaderImage);

                lblHeaderText = new NativeLabel
                {
                    Text = "Players Points",
                    Style = (Style)Application.Current.Resources["CommonLabelColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize12,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = "RobotoRegular"
                };

                // The binding replaces the "Players Points" text above with PageHeadding, whose
                // default is "Hand History".
                lblHeaderText.SetBinding(NativeLabel.TextProperty, "PageHeadding");
                Grid.SetRow(lblHeaderText, 0);
                Grid.SetColumn(lblHeaderText, 0);
                Grid.SetColumnSpan(lblHeaderText, 3);
                BaseGrid.Children.Add(lblHeaderText);

                // Added after the header pieces so it draws on top of them at the right end of row
                // 0.
                ImgClosePopup = new Image
                {
                    Source = AnimationCLS.Icon_PopupPageClose,
                    WidthRequest = App.ConvertWidthPixelsToDp(78),
                    HeightRequest = App.ConvertHeightPixelsToDp(78),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(App.ConvertWidthPixelsToDp(5), App.ConvertHeightPixelsToDp(5), App.ConvertWidthPixelsToDp(5), App.ConvertHeightPixelsToDp(9)),
                };
                ImgClosePopup.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => { OnBtnClosePopup(); })
                });
                Grid.SetRow(ImgClosePopup, 0);
                Grid.SetColumn(ImgClosePopup, 0);
                Grid.SetColumnSpan(ImgClosePopup, 3);
                BaseGrid.Children.Add(ImgClosePopup);
                WV_CobraHandHistory = new NativeWebView
                {
                    BackgroundColor = Color.Black,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                HtmlWebViewSource http_Html_String1 = new HtmlWebViewSource();
                http_Html_String1.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
                WV_CobraHandHistory.Source = http_Html_String1;
                // The binding applies at once and replaces the inline HTML source with Url1.
                // Url1's default is one UrlWebViewSource instance shared by every panel.
                WV_CobraHandHistory.SetBinding(WebView.SourceProperty, "Url1");
                Grid.SetRow(WV_CobraHandHistory, 1);
                Grid.SetColumn(WV_CobraHandHistory, 1);
                BaseGrid.Children.Add(WV_CobraHandHistory);
                this.Children.Add(BaseGrid);
            } catch (Exception ex) {
                ModCommon.TraceLog("Error CobraWinnerPanel AddBaseGrid: " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {


        }

        void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
        }

        void OnBtnClosePopup()
        {
            HideWinnerControl();
        }


        #region Html To String

        public static readonly BindableProperty UrlProperty1 =
              BindableProperty.Create("Url1", typeof(UrlWebViewSource), typeof(CobraWinnerPanel), new UrlWebViewSource());

        public UrlWebViewSource Url1
        {
            get { return (UrlWebViewSource)GetValue(UrlProperty1); }
            set { SetValue(UrlProperty1, value); }
        }

        #endregion

        public static readonly BindableProperty PageHeaddingProperty =
             BindableProperty.Create("PageHeadding", typeof(string), typeof(CobraWinnerPanel), "Hand History");
        public string PageHeadding
        {
            get { return (string)GetValue(PageHeaddingProperty); }
            set { SetValue(PageHeaddingProperty, value); }
        }

        private bool disposed = false;

        ~CobraWinnerPanel()
        {
            Dispose();
        }

        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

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

        /// <summary>
        /// Hides only when visible. The 1 ms animation sets IsVisible on its first tick, not
        /// synchronously.
        /// </summary>
        public void HideWinnerControl()
        {
            try {
                if (this.IsVisible) {
                    this.Animate("HIDEWINNERPANEL", new Animation(v => { this.IsVisible = false; }), 1, 1);
                }
            } catch (Exception ex) {
                ModCommon.TraceLog("Error HideWinnerControl " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Url1 is replaced on every call, even while visible, so the web view reloads. The URL is
        /// BaseURL and WebUrl joined as-is, so any separator must be part of one of them. A null
        /// WebUrl concatenates as empty.
        /// </summary>
        public void ShowWinnerPanel(string WebUrl) {
            try {
                this.Url1 = new UrlWebViewSource() { Url = ModCommon.BaseURL + WebUrl };
                if (!this.IsVisible) {
                    this.Animate("SHOWWINPANEL", new Animation(v => { this.IsVisible = true; }), 1, 1);
                }
            } catch (Exception ex) {
                ModCommon.TraceLog("Error HideWinnerControl " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
