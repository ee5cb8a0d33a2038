/*
 * Shows callout text in a custom native label over a stretched background image. Size, text, text
 * colour, background image and visibility are bindable properties of the control. The constructor
 * binds the grid's HeightRequest, WidthRequest and IsVisible, the label's Text and TextColor, and
 * the image's Source to those properties, naming this control as the source of each binding. Text
 * colour is kept as a hex string, and a property-changed callback converts it for the label.
 * Removing a child view or disposing clears the two child references.
 */
using BraroDex.NativeControls;
using System;
using Xamarin.Forms;
using ImageSource = Xamarin.Forms.ImageSource;

namespace BraroDex.Views.GameTables
{
    public class CSTImageCallOuts : Grid, IDisposable
    {
        public static readonly BindableProperty CallOutTextProperty = BindableProperty.Create("CallOutText", typeof(string), typeof(CSTImageCallOuts), "");

        /// <summary>
        /// Defaults are 74 and 250 pixels converted to dp; the constructor's bindings push these
        /// into HeightRequest and WidthRequest.
        /// </summary>
        public static readonly BindableProperty CallOutHeightProperty = BindableProperty.Create("CallOutHeight", typeof(double), typeof(CSTImageCallOuts), App.ConvertWidthPixelsToDp(74));

        public static readonly BindableProperty CallOutWidthProperty = BindableProperty.Create("CallOutWidth", typeof(double), typeof(CSTImageCallOuts), App.ConvertWidthPixelsToDp(250));

        /// <summary>
        /// The callback parses the new hex string, for example "#FF0000" gives red, and writes it
        /// straight to the label; it fires only on a change, so the white default never passes
        /// through it. Bindings to this property are TwoWay unless a binding chooses otherwise.
        /// </summary>
        public static readonly BindableProperty CallOutTextColorProperty = BindableProperty.Create("CallOutTextColor", typeof(string), typeof(CSTImageCallOuts), "#FFFFFF",
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (CSTImageCallOuts)bindable;
                control.lblCallOutText.TextColor = Color.FromHex((string)newValue);
            }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Default is the "RED" entry of AnimationCLS.PlayerCallOutDict, read once when this static
        /// field is initialised, so every callout without its own BGImageSource shares that image
        /// source.
        /// </summary>
        public static readonly BindableProperty BGImageSourceProperty = BindableProperty.Create("BGImageSource", typeof(ImageSource), typeof(CSTImageCallOuts), BraroDex.UtilityClasses.AnimationCLS.PlayerCallOutDict["RED"]);

        /// <summary>
        /// Drives the grid's IsVisible through the constructor's binding and defaults to visible.
        /// </summary>
        public static readonly BindableProperty IsVisibleControlProperty = BindableProperty.Create("IsVisibleControl", typeof(bool), typeof(CSTImageCallOuts), true);
        Image BGImage;
        NativeLabel lblCallOutText;
        public CSTImageCallOuts()
        {
            try
            {
                BGImage = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                // The text is raised 7 design pixels above centre through TranslationY and drawn
                // in the cmunssdc font through NativeLabel's CustomeFontName.
                lblCallOutText = new NativeLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize11,
                    TranslationY = App.ConvertHeightPixelsToDp(-7),
                };

                Children.Add(BGImage);
                Grid.SetRow(BGImage, 0);

                Children.Add(lblCallOutText);
                Grid.SetRow(lblCallOutText, 0);

                // These fixed sizes are set first and then replaced by the CallOutHeight and
                // CallOutWidth values once the bindings below apply.
                HeightRequest = App.ConvertHeightPixelsToDp(74);
                WidthRequest = App.ConvertWidthPixelsToDp(250);


                // Each binding names this control as its explicit source, so it keeps resolving
                // even if a parent later replaces the BindingContext set below.
                SetBinding(HeightRequestProperty, new Binding("CallOutHeight", BindingMode.Default, source: this));
                SetBinding(WidthRequestProperty, new Binding("CallOutWidth", BindingMode.Default, source: this));
                lblCallOutText.SetBinding(Label.TextProperty, new Binding("CallOutText", BindingMode.Default, source: this));
                // TextColor is fed both by this binding and by the property-changed callback of
                // CallOutTextColorProperty.
                lblCallOutText.SetBinding(Label.TextColorProperty, new Binding("CallOutTextColor", BindingMode.Default, source: this));
                BGImage.SetBinding(Image.SourceProperty, new Binding("BGImageSource", BindingMode.Default, source: this));
                SetBinding(IsVisibleProperty, new Binding("IsVisibleControl", BindingMode.Default, source: this));

                BindingContext = this;
            }
            catch (Exception)
            {

            }
        }

        public string CallOutText
        {
            get
            {
                return (string)(GetValue(CallOutTextProperty));
            }
            set
            {
                SetValue(CallOutTextProperty, value);
            }
        }

        public double CallOutHeight
        {
            get
            {
                return (double)(GetValue(CallOutHeightProperty));
            }
            set
            {
                SetValue(CallOutHeightProperty, value);
            }
        }

        public double CallOutWidth
        {
            get
            {
                return (double)(GetValue(CallOutWidthProperty));
            }
            set
            {
                SetValue(CallOutWidthProperty, value);
            }
        }

        public string CallOutTextColor
        {
            get
            {
                return (string)(GetValue(CallOutTextColorProperty));
            }
            set
            {
                SetValue(CallOutTextColorProperty, value);
            }
        }

        public ImageSource BGImageSource
        {
            get
            {
                return (ImageSource)(GetValue(BGImageSourceProperty));
            }
            set
            {
                SetValue(BGImageSourceProperty, value);
            }
        }

        public bool IsVisibleControl
        {
            get
            {
                return (bool)(GetValue(IsVisibleControlProperty));
            }
            set
            {
                SetValue(IsVisibleControlProperty, value);
            }
        }

        ~CSTImageCallOuts()
        {
            Dispose();
        }
        /// <summary>
        /// Runs when a child view is removed from this grid and then drops the references to the
        /// image and label.
        /// </summary>
        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
            Dispose();
        }

        /// <summary>
        /// Only nulls the two child fields, whatever the disposing flag; the views themselves stay
        /// in Children.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                BGImage = null;
                lblCallOutText = null;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears the child references and suppresses finalization, so the finalizer does not run
        /// the clear a second time.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception)
            {

            }
        }
    }
}
