/*
 * A tappable bet-bar button drawn as a background image with a bold centred label bound to
 * ButtonText. It is its own binding context, so VisibilityBTN drives visibility, while EnableBTN
 * drives both enablement and, through ActionButtonOpacityConverter, opacity. A tap raises
 * OnButtonClickClicked with the current ButtonType and ButtonValue, so a parent can act on the
 * button without holding a reference to it.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BraroDex.Views.GameTables.SubViews
{
    [Preserve(AllMembers = true)]
    public class CSTButtonBetBar : Grid, IDisposable
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSource", typeof(string),
            typeof(CSTButtonBetBar), "commonbgdown.png", BindingMode.TwoWay);

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create("ButtonText", typeof(string), typeof(CSTButtonBetBar), "Button", BindingMode.TwoWay);

        public static readonly BindableProperty ButtonTypeProperty =
            BindableProperty.Create("ButtonType", typeof(string), typeof(CSTButtonBetBar), "", BindingMode.TwoWay);

        /// <summary>
        /// The amount reported with each tap; it stays 0 until a caller sets it.
        /// </summary>
        public static readonly BindableProperty ButtonValueProperty =
            BindableProperty.Create("ButtonValue", typeof(double), typeof(CSTButtonBetBar), (double)0, BindingMode.TwoWay);

        public static readonly BindableProperty VisibilityBTNProperty =
            BindableProperty.Create("VisibilityBTN", typeof(bool), typeof(CSTButtonBetBar), true, BindingMode.TwoWay);

        /// <summary>
        /// Bound to both IsEnabled and Opacity in the constructor, so this one flag both disables
        /// the button and changes how it looks.
        /// </summary>
        public static readonly BindableProperty EnableBTNProperty =
            BindableProperty.Create("EnableBTN", typeof(bool), typeof(CSTButtonBetBar), true, BindingMode.TwoWay);

        public static readonly BindableProperty ActionFontSizeProperty =
            BindableProperty.Create("ActionFontSize", typeof(double), typeof(CSTButtonBetBar), App.DefaultFontSize14, BindingMode.TwoWay);

        private Image btnImage;
        private Label btnText;
        private BraroDex.UtilityClasses.ActionButtonOpacityConverter ObjConverter = new BraroDex.UtilityClasses.ActionButtonOpacityConverter();

        private TapGestureRecognizer OnButtonClickRecognizer = new TapGestureRecognizer();

        public CSTButtonBetBar()
        {
            // Children are built before BindingContext is set. The label's ButtonText binding
            // resolves once the context is assigned on the next line.
            AddControl();
            BindingContext = this;
            Padding = 0;

            SetBinding(IsVisibleProperty, new Binding("VisibilityBTN"));
            SetBinding(IsEnabledProperty, new Binding("EnableBTN"));
            SetBinding(OpacityProperty, new Binding("EnableBTN", converter: ObjConverter));

            // The recognizer sits on the whole grid, so touching either the image or the label
            // raises the click.
            OnButtonClickRecognizer.Tapped += delegate { OnButtonClick(); };
            GestureRecognizers.Add(OnButtonClickRecognizer);
        }

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public string ButtonType
        {
            get => (string)GetValue(ButtonTypeProperty);
            set => SetValue(ButtonTypeProperty, value);
        }

        public double ButtonValue
        {
            get => (double)GetValue(ButtonValueProperty);
            set => SetValue(ButtonValueProperty, value);
        }

        public bool VisibilityBTN
        {
            get => (bool)GetValue(VisibilityBTNProperty);
            set => SetValue(VisibilityBTNProperty, value);
        }

        public bool EnableBTN
        {
            get => (bool)GetValue(EnableBTNProperty);
            set => SetValue(EnableBTNProperty, value);
        }

        public double ActionFontSize
        {
            get => (double)GetValue(ActionFontSizeProperty);
            set => SetValue(ActionFontSizeProperty, value);
        }

        public void AddControl()
        {
            RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });


            // Sized from pixel measurements through App's width and height conversion helpers;
            // Aspect.Fill stretches the image to that box.
            btnImage = new Image
            {
                Source = "commonbgdown.png",
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.ConvertWidthPixelsToDp(191.25f),
                HeightRequest = App.ConvertHeightPixelsToDp(76.5f)
            };

            SetRow(btnImage, 0);
            SetColumn(btnImage, 0);
            Children.Add(btnImage);


            // Added after the image in the same cell, so the text is drawn on top of it.
            btnText = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = App.DefaultFontSize14
            };
            btnText.SetBinding(Label.TextProperty, new Binding("ButtonText"));

            SetRow(btnText, 0);
            SetColumn(btnText, 0);
            Children.Add(btnText);
        }

        /// <summary>
        /// Reads ButtonType and ButtonValue at tap time, so subscribers get whatever values were
        /// set last. With no subscriber the tap is ignored.
        /// </summary>
        private void OnButtonClick()
        {
            if (OnButtonClickClicked != null) OnButtonClickClicked(ButtonType, ButtonValue);
        }
        public event Action<string, double> OnButtonClickClicked;

        #region IDisposable implementation
        ~CSTButtonBetBar()
        {
            Dispose();
        }

        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        bool disposed;

        /// <summary>
        /// The disposed flag lets only the first call dispose the handle; later calls, including
        /// the finalizer's, return immediately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                // Free other state (managed objects).
                handle.Dispose();
            }

            disposed = true;
        }

        #endregion
    }
}
