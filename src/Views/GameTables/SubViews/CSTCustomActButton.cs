/*
 * Builds a tappable action tile: a bold caption sits above a currency-formatted amount, both on a
 * stretched background image, and each tap reports the tile's type and amount. The constructor
 * lays out the child views and then makes the control its own binding context. The child bindings
 * therefore read the bindable properties declared below, so changing ButtonText, ButtonValue,
 * ImageSource or the font sizes updates the visuals directly. A tap anywhere on the grid calls
 * OnButtonClick, which raises OnButtonClickClicked. The amount label is formatted by a
 * CurrencyConverter, which leaves out the symbol on tournament tables.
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
    public class CSTCustomActButton : Grid, IDisposable
    {
        Image btnImage;
        Label btnText, btnTextvalue;

        /// <summary>
        /// Raised on every tap with ButtonType and ButtonValue as arguments; when nothing is
        /// subscribed, the null-conditional invoke makes the tap do nothing.
        /// </summary>
        public event ButtonClickDelegate OnButtonClickClicked;
        /// <summary>
        /// One recognizer per instance, attached to the grid itself, so a tap on the image or on
        /// either label counts as a click.
        /// </summary>
        TapGestureRecognizer OnButtonClickRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// Held in a field so that the binding made in AddControl and the rebinding in the
        /// IsTourney setter use the same converter instance.
        /// </summary>
        CurrencyConverter CurrencyConverter = new CurrencyConverter();

        public CSTCustomActButton()
        {
            AddControl();
            // Path-only bindings such as "ButtonText" and "ButtonValue" now resolve against this
            // instance instead of an inherited context, so they follow this control's own bindable
            // properties.
            BindingContext = this;
            OnButtonClickRecognizer.Tapped += (object sender, EventArgs e) => { OnButtonClick(); };
            GestureRecognizers.Add(OnButtonClickRecognizer);
        }

        public void AddControl()
        {
            // Negative spacing makes the two half-height rows overlap by two units, which pulls
            // the caption and the amount closer together.
            RowSpacing = -2;
            // Two star rows with equal weights (50:50) split the height: the caption goes in the
            // top row and the amount in the bottom row. The single column takes the full width.
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            // The size request comes from pixel values converted to device units. Aspect.Fill
            // stretches the image to that box without keeping its ratio.
            btnImage = new Image
            {
                Aspect=Aspect.Fill,
                WidthRequest=App.ConvertWidthPixelsToDp(260),
                HeightRequest=App.ConvertHeightPixelsToDp(110),
                HorizontalOptions=LayoutOptions.Center,
                VerticalOptions=LayoutOptions.Center
            };
            btnImage.SetBinding(Image.SourceProperty, "ImageSource");
            SetRow(btnImage, 0);
            // Spanning both rows puts the image behind both labels; it is added first, so the
            // labels added after it draw on top.
            SetRowSpan(btnImage, 2);
            SetColumn(btnImage, 0);
            Children.Add(btnImage);

            btnText = new Label
            {
                TextColor = Color.White,
                HorizontalOptions=LayoutOptions.CenterAndExpand,
                VerticalOptions=LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                FontSize = DefaultFontSize14
            };
            btnText.SetBinding(Label.TextProperty, "ButtonText");
            // The binding replaces the initial DefaultFontSize14 once the context applies;
            // ActionFontSize defaults to that same value, so the look only changes when a caller
            // sets it.
            btnText.SetBinding(Label.FontSizeProperty, "ActionFontSize");
            SetRow(btnText, 0);
            SetColumn(btnText, 0);
            Children.Add(btnText);

            btnTextvalue = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                FontSize = DefaultFontSize13
            };
            // On tournament tables the parameter "WithoutSymbol" tells the converter to drop the
            // currency symbol; otherwise the converter runs without a parameter. The IsTourney
            // setter applies the tournament binding again when it is set to true after
            // construction.
            if(IsTourney)
                btnTextvalue.SetBinding(Label.TextProperty, "ButtonValue", converter: CurrencyConverter, converterParameter: "WithoutSymbol");
            else
                btnTextvalue.SetBinding(Label.TextProperty, "ButtonValue", converter: CurrencyConverter);
            btnTextvalue.SetBinding(Label.FontSizeProperty, "ActionValueFontSize");
            // The amount goes in the lower row and is aligned to that row's top, so it sits just
            // under the caption.
            SetRow(btnTextvalue, 1);
            SetColumn(btnTextvalue, 0);
            Children.Add(btnTextvalue);
        }
        #region Redefining properties
        /// <summary>
        /// Every property here defaults to two-way binding, so a value changed on the control flows
        /// back to a bound source.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create
            (
                propertyName: "ImageSource",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomActButton),
                defaultValue: "ActionBtn_Green",
                defaultBindingMode: BindingMode.TwoWay
            );

        /// <summary>
        /// An opaque tag that is passed unchanged to click handlers so they can tell buttons apart.
        /// </summary>
        public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create
            (
                propertyName: "ButtonType",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomActButton),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        /// <summary>
        /// The amount shown through CurrencyConverter and passed as the second argument of
        /// OnButtonClickClicked; its default is 0.0.
        /// </summary>
        public static readonly BindableProperty ButtonValueProperty = BindableProperty.Create
            (
                propertyName: "ButtonValue",
                returnType: typeof(double),
                declaringType: typeof(CSTCustomActButton),
                defaultValue: 0.0,
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create
            (
                propertyName: "ButtonText",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomActButton),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ActionButtonsProperty = BindableProperty.Create
            (
                propertyName: "ActionButtons",
                returnType: typeof(string),
                declaringType: typeof(CSTCustomActButton),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ActionTypeProperty = BindableProperty.Create
            (
                propertyName: "ActionType",
                returnType: typeof(string),
                declaringType: typeof(CSTActionButtons),
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay
            );

        /// <summary>
        /// Registered under the name "IsTourney" even though the field is named
        /// IsTourneyTableProperty; the IsTourney CLR property below reads and writes it.
        /// </summary>
        public static readonly BindableProperty IsTourneyTableProperty = BindableProperty.Create
            (
                propertyName: "IsTourney",
                returnType: typeof(bool),
                declaringType: typeof(CSTCustomActButton),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ActionFontSizeProperty = BindableProperty.Create
            (
                propertyName: "ActionFontSize",
                returnType: typeof(double),
                declaringType: typeof(CSTActionButtons),
                defaultValue: App.DefaultFontSize14,
                defaultBindingMode: BindingMode.TwoWay
            );

        public static readonly BindableProperty ActionValueFontSizeProperty = BindableProperty.Create
            (
                propertyName: "ActionValueFontSize",
                returnType: typeof(double),
                declaringType: typeof(CSTActionButtons),
                defaultValue: App.DefaultFontSize13,
                defaultBindingMode: BindingMode.TwoWay
            );
        #endregion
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

        public double ButtonValue
        {
            get { return (double)GetValue(ButtonValueProperty); }
            set { SetValue(ButtonValueProperty, value); }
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

        public string ActionType
        {
            get { return (string)GetValue(ActionTypeProperty); }
            set { SetValue(ActionTypeProperty, value); }
        }

        public bool IsTourney
        {
            get { return (bool)GetValue(IsTourneyTableProperty); }
            // The rebinding replaces the Text binding already on btnTextvalue. It runs only when
            // this CLR setter is called; a value applied through a binding or SetValue reaches the
            // bindable property without passing through here. Setting the property to false leaves
            // the current binding in place.
            set { SetValue(IsTourneyTableProperty, value);
                if (value)
                    btnTextvalue.SetBinding(Label.TextProperty, "ButtonValue", converter: CurrencyConverter, converterParameter: "WithoutSymbol");
            }
        }

        public double ActionFontSize
        {
            get { return (double)GetValue(ActionFontSizeProperty); }
            set { SetValue(ActionFontSizeProperty, value); }
        }

        public double ActionValueFontSize
        {
            get { return (double)GetValue(ActionValueFontSizeProperty); }
            set { SetValue(ActionValueFontSizeProperty, value); }
        }

        private void OnButtonClick()
        {
            // Property values are read at tap time, so the handler receives whatever ButtonType
            // and ButtonValue hold at that moment.
            OnButtonClickClicked?.Invoke(ButtonType, ButtonValue);
        }

        #region Disposing
        ~CSTCustomActButton()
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
            // The flag turns repeated Dispose calls into a no-op, so the handle is disposed at
            // most once.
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
