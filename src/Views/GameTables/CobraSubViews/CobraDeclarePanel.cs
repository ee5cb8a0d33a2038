/*
 * Builds a Xamarin.Forms confirm/cancel prompt with a header, a message label, two buttons and a
 * close icon. Its bindable properties drive the child views through bindings on the panel itself,
 * so a caller sets PopupMessage, the button texts and IsEnabledBtns and the views follow. The
 * constructor divides the outer grid into a 3×3 layout and then calls AddBaseGrid, which builds
 * all content into the centre cell. Confirm raises PopupCommand with "CONFORMDECLARE", while
 * cancel and the close icon call HideDeclarePanel. Showing and hiding only change IsPanelVisible;
 * no code here ties that flag to the panel's own IsVisible.
 */
#region NameSpaces
using System;
using Xamarin.Forms;

using BraroDex.Language;
using BraroDex.UtilityClasses;


using BraroDex.Views.ActionButton;
using TouchEffect;
using BraroDex.Base;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.NativeControls;
#endregion
namespace BraroDex.Views.GameTables.CobraSubViews
{
  public class CobraDeclarePanel: Grid, IDisposable
   {

        #region Internal Variables

        /// <summary>
        /// Inner grid placed in the outer centre cell; it holds every visible child of the panel.
        /// </summary>
        Grid BaseGrid;

        Image PopupBackgroundImage;
        Image PopupHeaderImage;
        Image ImgClosePopup;

        NativeLabel lblHeaderText;

        NativeLabel lblWattingMessage;

        /// <summary>
        /// Confirm button: its Completed event raises PopupCommand, whatever its name suggests.
        /// </summary>
        SubmitImage BtnStartGame;
        /// <summary>
        /// Cancel button: its Completed event only hides the panel.
        /// </summary>
        SubmitImage BtnWaitGame;
        #endregion

        #region External Variables

        /// <summary>
        /// The default label is translated once, when the type's static fields are initialised, so
        /// it keeps the text for the language active at that moment.
        /// </summary>
        public static readonly BindableProperty AcceptBtnTextProperty =
            BindableProperty.Create("AcceptBtnText", typeof(String), typeof(CobraDeclarePanel), App.translateExtension.TranslateTextValue("lblConfirm"), BindingMode.TwoWay, null, null, null, null);
        
        public String AcceptBtnText
        {
            get { return (String)GetValue(AcceptBtnTextProperty); }
            set { SetValue(AcceptBtnTextProperty, value); }
        }

        public static readonly BindableProperty RejectBtnTextProperty =
            BindableProperty.Create("RejectBtnText", typeof(String), typeof(CobraDeclarePanel), App.translateExtension.TranslateTextValue("LblCancel"), BindingMode.TwoWay, null, null, null);

        public String RejectBtnText
        {
            get { return (String)GetValue(RejectBtnTextProperty); }
            set { SetValue(RejectBtnTextProperty, value); }
        }

        public static readonly BindableProperty PopupMessageProperty =
            BindableProperty.Create("PopupMessage", typeof(String), typeof(CobraDeclarePanel), "", BindingMode.TwoWay, null, null, null);

        public String PopupMessage
        {
            get { return (String)GetValue(PopupMessageProperty); }
            set { SetValue(PopupMessageProperty, value); }
        }

        /// <summary>
        /// Starts false; ShowDeclarePanel reads it to skip showing when already true.
        /// </summary>
        public static readonly BindableProperty IsPanelVisibleProperty =
            BindableProperty.Create("IsPanelVisible", typeof(bool), typeof(CobraDeclarePanel), false, BindingMode.TwoWay, null, null, null);

        public bool IsPanelVisible
        {
            get { return (bool)GetValue(IsPanelVisibleProperty); }
            set { SetValue(IsPanelVisibleProperty, value); }
        }
        /// <summary>
        /// Defaults to false, so both buttons start disabled until a caller sets this to true.
        /// </summary>
        public  static readonly BindableProperty IsEnabledBtnsProperty =
           BindableProperty.Create("IsEnabledBtns", typeof(bool), typeof(CobraDeclarePanel), false, BindingMode.TwoWay, null, null, null);

        public bool IsEnabledBtns
        {
            get { return (bool)GetValue(IsEnabledBtnsProperty); }
            set { SetValue(IsEnabledBtnsProperty, value); }
        }

        
        #endregion

        #region Constructor
        public CobraDeclarePanel()
        {
            try
            {
                // The Binding paths set up in AddBaseGrid ("PopupMessage", "AcceptBtnText", …)
                // resolve against this object's own properties. Without this line they would
                // resolve against whatever context the parent passes down.
                BindingContext = this;
                RowSpacing = 0;
                ColumnSpacing = 0;
                // As Star sizes these converted values act only as relative weights: the middle
                // row gets 30 of the 20+30+20 parts of the height.
                RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(20), GridUnitType.Star) });
                RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(30), GridUnitType.Star) });
                RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(20), GridUnitType.Star) });


                // Same weighting for width: the content column gets 84 of 8+84+8 parts, leaving a
                // thin margin each side.
                ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(8), GridUnitType.Star) });
                ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(84), GridUnitType.Star) });
                ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(8), GridUnitType.Star) });

                // Must run after the definitions above exist, because BaseGrid is placed at row 1,
                // column 1.
                AddBaseGrid();
            }
            catch (Exception PopupExec)
            {

                // The exception is logged and swallowed, so a failure here leaves a partly built
                // panel rather than failing construction.
                ModCommon.TraceLog("Error CobraWattingPlayersPanel : " + PopupExec.Message + PopupExec.StackTrace);
            }

        }
        /// <summary>
        /// Creates each child, places it in a cell of BaseGrid, wires its bindings and handlers,
        /// and finally adds BaseGrid to this panel.
        /// </summary>
        public void AddBaseGrid()
        { 
           
            try
            {
                BaseGrid=new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
              Grid.SetRow(BaseGrid, 1);
              Grid.SetColumn(BaseGrid, 1);
                //  main Content for base grid
                BaseGrid.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(125), GridUnitType.Absolute) });
                // Top and bottom rows have fixed heights, so this row, the only Star row, takes
                // all the remaining height; its value of 100 has no effect beyond that.
                BaseGrid.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(100), GridUnitType.Star) });
                BaseGrid.RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(125), GridUnitType.Absolute) });


                // Weights 1:49:49:1 give each button almost half the width, with a 1-part gutter
                // at each edge.
                BaseGrid.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(49, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(49, GridUnitType.Star) });
                BaseGrid.ColumnDefinitions.Insert(3, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


            


                // Added first so it draws beneath every later child; it spans all 3 rows and 4
                // columns as the panel backdrop.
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
                // Header strip covers only the fixed-height top row, across all four columns.
                Grid.SetRow(PopupHeaderImage, 0);
                Grid.SetColumn(PopupHeaderImage, 0);
                Grid.SetColumnSpan(PopupHeaderImage, 4);
                BaseGrid.Children.Add(PopupHeaderImage);


                // The icon spans columns 0–2 with End alignment, so it sits at the right end of
                // column 2, inside the last 1-part gutter.
                ImgClosePopup = new Image
                {
                    Source = AnimationCLS.Icon_PopupPageClose,
                    WidthRequest = App.ConvertWidthPixelsToDp(78),
                    HeightRequest = App.ConvertHeightPixelsToDp(78),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(App.ConvertWidthPixelsToDp(5), App.ConvertHeightPixelsToDp(5), App.ConvertWidthPixelsToDp(5), App.ConvertHeightPixelsToDp(9))
                };
                // A tap runs the command, which goes through OnBtnClosePopup to hide the panel.
                ImgClosePopup.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        OnBtnClosePopup();
                    })
                });
                Grid.SetRow(ImgClosePopup, 0);
                Grid.SetColumn(ImgClosePopup, 0);
                Grid.SetColumnSpan(ImgClosePopup, 3);

                BaseGrid.Children.Add(ImgClosePopup);

                // Header text is translated once here; it has no binding, so callers cannot change
                // it later.
                lblHeaderText = new NativeLabel
                {
                    Text = App.translateExtension.TranslateTextValue("lblTips"),
                   Style = ((Style)App.Current.Resources["CommonLabelColor"]),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
             
                CustomeFontName = "cmunssdc",
                FontSize = App.DefaultFontSize18,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"

                };

                // Added after the close icon, so in the same row it draws on top of the icon.
                Grid.SetRow(lblHeaderText, 0);
            Grid.SetColumn(lblHeaderText, 0);
            Grid.SetColumnSpan(lblHeaderText, 4);
                BaseGrid.Children.Add(lblHeaderText);


                lblWattingMessage = new NativeLabel
                {
                  Style = ((Style)App.Current.Resources["CommonLabelColor"]),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
      
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontFamily = "RobotoRegular"
                };
                // Keeps the label text in step with PopupMessage through the panel's own binding
                // context.
                lblWattingMessage.SetBinding(Label.TextProperty, new Binding("PopupMessage"));
                // Placed in the stretchy middle row, spanning both button columns.
                Grid.SetRow(lblWattingMessage, 1);
            Grid.SetColumn(lblWattingMessage, 1);
            Grid.SetColumnSpan(lblWattingMessage, 2);
                BaseGrid.Children.Add(lblWattingMessage);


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
            BtnStartGame.SetBinding(SubmitImage.LabelTextProperty, new Binding("AcceptBtnText"));
            // Enabled state and opacity both come from IsEnabledBtns; the opacity binding passes
            // the flag through BoolenOpacityConverter, so one property controls both behaviour and
            // look.
            BtnStartGame.SetBinding(SubmitImage.IsEnabledProperty, new Binding("IsEnabledBtns"));
            BtnStartGame.SetBinding(SubmitImage.OpacityProperty, new Binding("IsEnabledBtns", BindingMode.Default, new BoolenOpacityConverter()));
            // Completed fires when the touch finishes on the button; the handler raises
            // PopupCommand.
            BtnStartGame.Completed += OnbtnConformDeclare;
	 Grid.SetRow(BtnStartGame, 2);
Grid.SetColumn(BtnStartGame, 1);
                BaseGrid.Children.Add(BtnStartGame);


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
            BtnWaitGame.SetBinding(SubmitImage.IsEnabledProperty, new Binding("IsEnabledBtns"));
            // Same IsEnabledBtns wiring as the confirm button, so both buttons are always enabled
            // or disabled together.
            BtnWaitGame.SetBinding(SubmitImage.OpacityProperty, new Binding("IsEnabledBtns", BindingMode.Default, new BoolenOpacityConverter()));
            BtnWaitGame.Completed += OnbtnCancelDeclare;

	 Grid.SetRow(BtnWaitGame, 2);
Grid.SetColumn(BtnWaitGame, 2);
                BaseGrid.Children.Add(BtnWaitGame);


                
                // BaseGrid joins the panel only after all its children are in place.
                this.Children.Add(BaseGrid);
            }
            catch (Exception PopupExec)
            {

                ModCommon.TraceLog("Error CobraWattingPlayersPanel AddBaseGrid: " + PopupExec.Message + PopupExec.StackTrace);
            }
        }
        /// <summary>
        /// Shared tap path for the close icon; it behaves the same as cancel.
        /// </summary>
        void OnBtnClosePopup()
        {
            
            HideDeclarePanel();
        }
        /// <summary>
        /// Sends a single-element array holding "CONFORMDECLARE" to subscribers. With none, the
        /// null-conditional call does nothing. The panel does not hide itself here, so a subscriber
        /// has to call HideDeclarePanel if that is wanted.
        /// </summary>
        void OnbtnConformDeclare(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                this.PopupCommand?.Invoke(new string[] { "CONFORMDECLARE" });
            }
            catch (Exception PopupExec)
            {

                ModCommon.TraceLog("Error CobraWattingPlayersPanel OnbtnStartGame" + PopupExec.Message);
            }
        }
        /// <summary>
        /// Hides the panel without raising PopupCommand, so subscribers are not told about a
        /// cancel.
        /// </summary>
        void OnbtnCancelDeclare(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                HideDeclarePanel();
            }
            catch (Exception PopupExec)
            {

                ModCommon.TraceLog("Error CobraWattingPlayersPanel OnbtnWaitGame" + PopupExec.Message);
            }
        }
        /// <summary>
        /// Raised only by the confirm button; cancel and close never invoke it.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// When the flag is already true nothing happens. Otherwise a 1-unit, non-repeating linear
        /// animation is started whose callback ignores its value and only sets IsPanelVisible to
        /// true.
        /// </summary>
        public async void ShowDeclarePanel()
        {
            
            try
            {
                if (!IsPanelVisible)
                {
                    // Because the flag is set inside the animation callback, the change happens
                    // when the animation ticks, not at the moment this method returns.
                    this.Animate("SHOWWINPANEL", new Xamarin.Forms.Animation((v) => {
                        IsPanelVisible = true;
                      
                    }, 0, 1), length: 1, repeat: () => false, easing: Xamarin.Forms.Easing.Linear);
                }
            }
            catch (Exception PopupExec)
            {

                ModCommon.TraceLog("Error HideWinnerControl " + PopupExec.Message + PopupExec.StackTrace);
            }
        }
        /// <summary>
        /// Unlike ShowDeclarePanel there is no guard, so calling it while already hidden just sets
        /// the flag to false again.
        /// </summary>
        public void HideDeclarePanel()
        {
            try
            {
                // The animation name differs from the one used for showing, so the show and hide
                // animations are tracked separately on this view.
                this.Animate("HIDEWINNERPANEL", new Animation((v) =>
                {
                    IsPanelVisible = false;
                }, 0, 1), length: 1, repeat: () => false, easing: Easing.Linear);
            }
            catch (Exception PopupExec)
            {

                ModCommon.TraceLog("Error HideWinnerControl " + PopupExec.Message + PopupExec.StackTrace);
            }
        }
        #endregion

        #region IDISPOSABLE
        /// <summary>
        /// Ensures the body of Dispose(bool) runs only once, however many times Dispose is called.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle set to false, so disposing it releases no
        /// operating-system handle.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// Runs only when Dispose was never called, since Dispose calls GC.SuppressFinalize.
        /// </summary>
        ~CobraDeclarePanel()
        {
            Dispose();
        }

        public void Dispose()
        {

            try
            {

                Dispose(true);
                // Removes the object from the finalization queue so the finalizer does not repeat
                // the work.
                GC.SuppressFinalize(this);
            }
            catch (Exception GameExec)
            {

                ModCommon.TraceLog("Error CobraWattingPlayersPanel Dispose" + GameExec.Message + GameExec.StackTrace);
            }


        }

        /// <summary>
        /// After the first call, disposed is true and any later call returns at once. The handle is
        /// disposed only when disposing is true, but the flag is set in either case.
        /// </summary>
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
        #endregion

    }
}
