/*
 * A touchable button made of an image with a bold, white, centered caption laid over it in one
 * grid. Three bindable properties push their values into the inner controls from their
 * propertyChanged callbacks: RegularSource into the image, LabelText into the label, and
 * LabelFontSize, a string, into the label's font size. The image, the label and the grid are all
 * input-transparent, so touches reach the TouchView base.
 */
using System;
using System.Globalization;
using TouchEffect;
using Xamarin.Forms;

namespace BraroDex.Views.ActionButton
{
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null, propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).imgButton.Source = (ImageSource)newValue);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), string.Empty, propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).lblButton.Text = (string)newValue);
        /// <summary>
        /// The default is the string "15"; propertyChanged does not fire for a default value, so
        /// the constructor applies it itself.
        /// </summary>
        public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create(nameof(LabelFontSize), typeof(string), typeof(SubmitImage), "15", propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).SetLabelFontSize((string)newValue));

        private readonly Image imgButton;
        private readonly Label lblButton;

        public SubmitImage()
        {
            imgButton = new Image { Aspect = Aspect.Fill, InputTransparent = true };
            lblButton = new Label
            {
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
            // Gives the label size 15 from the default until LabelFontSize is set.
            SetLabelFontSize(LabelFontSize);
            Grid objGrid = new Grid { InputTransparent = true };
            objGrid.Children.Add(imgButton);
            objGrid.Children.Add(lblButton);
            Content = objGrid;
        }

        public ImageSource RegularSource
        {
            get => (ImageSource)GetValue(RegularSourceProperty);
            set => SetValue(RegularSourceProperty, value);
        }

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public string LabelFontSize
        {
            get => (string)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }

        private void SetLabelFontSize(string FontSize)
        {
            double Size;
            // Parsed with the invariant culture, so "12.5" gives 12.5 on any device; text that
            // fails to parse, or a value of zero or less, leaves the current font size as it is.
            if (double.TryParse(FontSize, NumberStyles.Any, CultureInfo.InvariantCulture, out Size) && Size > 0)
            {
                lblButton.FontSize = Size;
            }
        }
    }
}
