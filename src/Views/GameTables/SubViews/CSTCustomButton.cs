/*
 * Builds a tappable text button: a bold white caption is centred over a stretched background
 * image, and both fill a single grid cell. As in the action tile, the control acts as its own
 * binding context, so the child bindings read ImageSource, ButtonText and ActionFontSize from its
 * bindable properties. A tap anywhere on the grid raises OnButtonClickClicked with ButtonType and
 * a fixed amount of 0.0.
 */
using System;
using Xamarin.Forms;
using BraroDex;
using BraroDex.Utils;
using BraroDex.UtilityClasses;
using static BraroDex.App;
using TouchEffect;
using BraroDex.Models;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTCustomButton : Grid, IDisposable
    {
        Image btnImage;
        Label btnText;
        /// <summary>
        /// Handlers receive ButtonType and, from this button, always 0.0 as the amount.
        /// </summary>
        public event ButtonClickDelegate OnButtonClickClicked;

        TapGestureRecognizer OnButtonClickRecognizer = new TapGestureRecognizer();

        public CSTCustomButton()
        {
            AddControl();
            // The bindings set up in AddControl resolve against this instance rather than against
            // an inherited binding context.
            this.BindingContext = this;
            this.IsVisible = true;
            OnButtonClickRecognizer.Tapped += (object sender, EventArgs e) => { OnButtonClick(); };            
            this.GestureRecognizers.Add(OnButtonClickRecognizer);
        }

        public void AddControl()
        {
            // A single full-size cell holds both the image and the caption, so the centred text
            // sits in the middle of the image.
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            // There is no size request here, so the image takes the space the parent gives the
            // grid, and Aspect.Fill stretches it to fit.
            btnImage = new Image
            {
                Aspect=Aspect.Fill
            };
            // The default image name comes from ImageSourceProperty below; it differs from the
            // action tile's default.
            btnImage.SetBinding(Image.SourceProperty, "ImageSource");
            SetRow(btnImage, 0);
            SetColumn(btnImage, 0);
            Children.Add(btnImage);

            // HorizontalTextAlignment centres each wrapped line inside the label. The initial
            // DefaultFontSize12 is replaced by the ActionFontSize binding, which defaults to
            // DefaultFontSize14.
            btnText = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalOptions=LayoutOptions.CenterAndExpand,
                VerticalOptions=LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = DefaultFontSize12
            };
            btnText.SetBinding(Label.TextProperty, "ButtonText");
            btnText.SetBinding(Label.FontSizeProperty, "ActionFontSize");
            SetRow(btnText, 0);
            SetColumn(btnText, 0);
            Children.Add(btnText);
        }
        #region Redefining properties
        public static readonly BindableProperty ActionTypeProperty = BindableProperty.Create
            (
                propertyName: "ActionType",
                returnType: typeof(string),
                declaringType: typeof(CSTActionButtons),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create
            (
                propertyName: "ImageSource",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomButton),
                defaultValue: "ActionBtn_Blue",
                defaultBindingMode: BindingMode.TwoWay
            );

        /// <summary>
        /// A tag passed to click handlers to identify which button was tapped.
        /// </summary>
        public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create
            (
                propertyName: "ButtonType",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomButton),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create
            (
                propertyName: "ButtonText",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomButton),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ActionButtonsProperty = BindableProperty.Create
            (
                propertyName: "ActionButtons",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomButton),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        /// <summary>
        /// Unless a caller sets this property, the caption ends up at DefaultFontSize14 rather than
        /// the label's initial DefaultFontSize12.
        /// </summary>
        public static readonly BindableProperty ActionFontSizeProperty = BindableProperty.Create
            (
                propertyName: "ActionFontSize",
                returnType: typeof(double),
                declaringType: typeof(CSTCustomButton),
                defaultValue: App.DefaultFontSize14,
                defaultBindingMode: BindingMode.TwoWay
            );
        #endregion
        public string ActionType
        {
            get { return (string)GetValue(ActionTypeProperty); }
            set { SetValue(ActionTypeProperty, value); }
        }

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public string ButtonType
        {
            get { return (string)GetValue(ButtonTypeProperty); }
            set { SetValue(ButtonTypeProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public string ActionButtons
        {
            get { return (string)GetValue(ActionButtonsProperty); }
            set { SetValue(ActionButtonsProperty, value); }
        }

        public double ActionFontSize
        {
            get { return (double)GetValue(ActionFontSizeProperty); }
            set { SetValue(ActionFontSizeProperty, value); }
        }

        private void OnButtonClick()
        {
            // The amount argument is fixed at 0.0: handlers that share ButtonClickDelegate with
            // the value tile get no amount from this button.
            OnButtonClickClicked?.Invoke(ButtonType, 0.0);
        }

        #region Disposing
        ~CSTCustomButton()
        {
            Dispose();
        }

        // The bulk of the clean-up code is implemented in Dispose(bool)
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // Mark that we have cleaned up
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here and do not touch the handle again.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        // Flag: Has Dispose already been called?
        bool disposed = false;
        // Instantiate a SafeHandle instance.
        System.Runtime.InteropServices.SafeHandle handle =
          new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        #endregion
    }
}
