using System;
using Xamarin.Forms;
using BraroDex.UtilityClasses;
using BraroDex.NativeControls;

namespace BraroDex.Views.GameTables
{
    /// <summary>
    /// Chip image with an amount label overlaid in the same grid cell. Its bindings target its own
    /// bindable properties, so its BindingContext is itself.
    /// </summary>
    public class CSTImageChip : Grid, IDisposable
    {

        /// <summary>
        /// Registered under the name "PlayerChipValue", which is the path the label binds to. The
        /// change callback runs only when the value actually changes, so a chip left at the default
        /// 0 keeps its initial visibility until a value is set.
        /// </summary>
        public static readonly BindableProperty PlayerChipProperty = BindableProperty.Create("PlayerChipValue", typeof(double), typeof(CSTImageChip), 0.0, propertyChanged: (bindable, oldValue, newValue) => ((CSTImageChip)bindable).UpdateChipState());

        public static readonly BindableProperty PlayerChipSourceProperty = BindableProperty.Create("PlayerChipSource", typeof(ImageSource), typeof(CSTImageChip), AnimationCLS.Icon_PlayerChip);

        public double DefaultX;
        public double DefaultY;
        public bool IsTourney;
        Image PlayerChip;
        NativeLabel ChipCount;
        CurrencyConverter CurrencyConverter = new CurrencyConverter();
        public CSTImageChip()
        {
            try
            {
                PlayerChip = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                ChipCount = new NativeLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize10,
                    TextColor = Color.White,
                    TranslationX = App.ConvertWidthPixelsToDp(15),
                };

                // Replaced in OnParentSet for tourney chips, which pass "WithoutSymbol" to the
                // converter.
                ChipCount.SetBinding(Label.TextProperty, "PlayerChipValue", converter: CurrencyConverter);
                PlayerChip.SetBinding(Image.SourceProperty, "PlayerChipSource");

                Children.Add(PlayerChip);
                Grid.SetRow(PlayerChip, 0);

                Children.Add(ChipCount);
                Grid.SetRow(ChipCount, 0);

                HeightRequest = App.ConvertHeightPixelsToDp(52);
                WidthRequest = App.ConvertWidthPixelsToDp(118);

                // Both bindings above resolve against this instance. Assigning another
                // BindingContext would detach them.
                BindingContext = this;
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// IsTourney is read only here, so it has to be set before the chip is added to a parent.
        /// Setting it later leaves the binding with the currency symbol in place.
        /// </summary>
        protected override void OnParentSet()
        {
            try
            {
                base.OnParentSet();

                if (Parent != null)
                {
                    if (IsTourney)
                    {
                        ChipCount.SetBinding(Label.TextProperty, new Binding("PlayerChipValue", converter: CurrencyConverter, converterParameter: "WithoutSymbol"));
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTImageChip OnParentSet:" + ex.Message.ToString());
            }
        }

        public double PlayerChipValue
        {
            get
            {
                return (double)(GetValue(PlayerChipProperty));
            }
            set
            {
                SetValue(PlayerChipProperty, value);
            }
        }

        /// <summary>
        /// Any value not above zero, including negatives and NaN, hides the chip and returns it to
        /// DefaultX and DefaultY. A positive value only shows it and leaves the translation
        /// wherever it was moved.
        /// </summary>
        private void UpdateChipState()
        {
                try
                {
                    if (PlayerChipValue > 0)
                    {
                        // One-millisecond animation whose callback ignores the animated value. It
                        // simply applies the assignment through the animation system, under its
                        // own name.
                        this.Animate("SHOWCHIP", new Animation(v =>
                        {
                            this.IsVisible = true;
                        }, 0, 1), 1, 1);
                    }
                    else
                    {
                        this.Animate("HIDECHIP", new Animation(v =>
                        {
                            this.IsVisible = false;
                        }, 0, 1), 1, 1);

                        this.Animate("HIDECHIPX", new Animation(v =>
                        {
                            this.TranslationX = DefaultX;
                        }, 0, 1), 1, 1);

                        this.Animate("HIDECHIPY", new Animation(v =>
                        {
                            this.TranslationY = DefaultY;
                        }, 0, 1), 1, 1);
                    }
                }
                catch (Exception ex)
                {                    
                    ModCommon.TraceLog(string.Format("CSTImageChip - PlayerChipValue", ex.Message, ex.StackTrace));
                }
        }

        public ImageSource PlayerChipSource
        {
            get
            {
                return (ImageSource)(GetValue(PlayerChipSourceProperty));
            }
            set
            {
                SetValue(PlayerChipSourceProperty, value);
            }
        }


        ~CSTImageChip()
        {
            Dispose();
        }
        /// <summary>
        /// Runs when a child view is removed from this grid.
        /// </summary>
        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
            Dispose();
        }

        /// <summary>
        /// Only drops the references to the child views. The disposing flag is not consulted, and
        /// repeated calls have no further effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                PlayerChip = null;
                ChipCount = null;
            }
            catch (Exception)
            {

            }
        }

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
