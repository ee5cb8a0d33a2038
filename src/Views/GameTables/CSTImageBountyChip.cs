/*
 * Shows a chip count as bold white text centred over a stretched image, in a fixed box converted
 * from a 132 by 39 pixel design. The control is its own binding context, so the label's text and
 * the image's source follow the PlayerChipValue and PlayerChipSource bindable properties.
 * Assigning PlayerChipValue above zero shows the chip. Assigning zero or less hides it and moves
 * it back to DefaultX and DefaultY. Removing a child view or disposing clears the references to
 * the inner image and label.
 */
using System;
using Xamarin.Forms;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTables
{
    class CSTImageBountyChip : Grid, IDisposable
    {

        /// <summary>
        /// Stored as a double with default 0.0, so a new chip starts at zero; the registered name
        /// matches the CLR property that the label's binding path uses.
        /// </summary>
        public static readonly BindableProperty PlayerChipProperty = BindableProperty.Create("PlayerChipValue", typeof(double), typeof(CSTImageBountyChip), 0.0);

        /// <summary>
        /// String image source, default "deskchip", passed to the inner Image through the binding
        /// set up in the constructor.
        /// </summary>
        public static readonly BindableProperty PlayerChipSourceProperty = BindableProperty.Create("PlayerChipSource", typeof(string), typeof(CSTImageBountyChip), "deskchip");

        /// <summary>
        /// Resting translation restored whenever PlayerChipValue is set to zero or less; both start
        /// at 0, so callers set them before that happens.
        /// </summary>
        public double DefaultX;
        public double DefaultY;

        Image PlayerChip;
        Label ChipCount;
        public CSTImageBountyChip()
        {
            try
            {
                PlayerChip = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                ChipCount = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize9,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 0, 0, 4),
                };

                ChipCount.SetBinding(Label.TextProperty, "PlayerChipValue");
                PlayerChip.SetBinding(Image.SourceProperty, "PlayerChipSource");

                Children.Add(PlayerChip);
                Grid.SetRow(PlayerChip, 0);

                Children.Add(ChipCount);
                Grid.SetRow(ChipCount, 0);

                WidthRequest = App.ConvertWidthPixelsToDp(132);
                HeightRequest = App.ConvertHeightPixelsToDp(39);

                // Binding to itself makes the two paths above resolve against this control's own
                // properties.
                BindingContext = this;
            }
            catch (Exception)
            {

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
                // The show and hide logic below runs only when the value is assigned through this
                // CLR setter; a binding or SetValue on PlayerChipProperty stores the value and
                // updates the label without it.
                SetValue(PlayerChipProperty, value);


                try
                {
                    // Reads back the stored value: for example 3 shows the chip, while 0 or a
                    // negative count hides it and resets its position.
                    if (PlayerChipValue > 0)
                    {
                        // Each step runs as a one-shot animation of length 1 ms, so the change
                        // lands from the animation callback instead of inline; distinct names let
                        // the three hide steps run together.
                        this.Animate("SHOWBOUNTYCHIP", new Animation(v =>
                        {
                            this.IsVisible = true;
                        }, 0, 1), 1, 1);
                    }
                    else
                    {
                        this.Animate("HIDEBOUNTYCHIP", new Animation(v =>
                        {
                            this.IsVisible = false;
                        }, 0, 1), 1, 1);

                        this.Animate("HIDEBOUNTYCHIPX", new Animation(v =>
                        {
                            this.TranslationX = DefaultX;
                        }, 0, 1), 1, 1);

                        this.Animate("HIDEBOUNTYCHIPY", new Animation(v =>
                        {
                            this.TranslationY = DefaultY;
                        }, 0, 1), 1, 1);
                        
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("CSTImageBountyChip - PlayerChipValue", ex.Message, ex.StackTrace));
                }
            }
        }

        public string PlayerChipSource
        {
            get
            {
                return (string)(GetValue(PlayerChipSourceProperty));
            }
            set
            {
                SetValue(PlayerChipSourceProperty, value);
            }
        }


        ~CSTImageBountyChip()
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
