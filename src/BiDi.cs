/*
 * Defines attached properties that take sizes, margins, vertical offsets and grid row heights in
 * design pixels. Setting one runs its change callback, which writes the converted value onto the
 * element's own property: WidthRequest, HeightRequest, Margin, TranslationY or
 * RowDefinition.Height. The attached property keeps the pixel value while the target holds the
 * device-unit value. Horizontal amounts go through App.ConvertWidthPixelsToDp and vertical ones
 * through App.ConvertHeightPixelsToDp. Change callbacks fire only when the value differs from the
 * current one, so setting the default has no effect.
 */
using System;
using Xamarin.Forms;

namespace BraroDex
{
    public static class BiDi
    {
        #region Attached Properties

        /// <summary>
        /// The default of -1 means unset; the callbacks ignore negative widths and heights, so
        /// setting -1 leaves the element's existing request untouched.
        /// </summary>
        public static readonly BindableProperty WidthProperty = BindableProperty.CreateAttached("Width", typeof(double), typeof(BiDi), -1d, propertyChanged: OnWidthChanged);
        public static readonly BindableProperty HeightProperty = BindableProperty.CreateAttached("Height", typeof(double), typeof(BiDi), -1d, propertyChanged: OnHeightChanged);
        public static readonly BindableProperty MarginProperty = BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(BiDi), default(Thickness), propertyChanged: OnMarginChanged);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.CreateAttached("TranslationY", typeof(double), typeof(BiDi), 0d, propertyChanged: OnTranslationYChanged);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.CreateAttached("RowHeight", typeof(GridLength), typeof(BiDi), GridLength.Star, propertyChanged: OnRowHeightChanged);

        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);
        public static void SetWidth(BindableObject view, double value) => view.SetValue(WidthProperty, value);

        public static double GetHeight(BindableObject view) => (double)view.GetValue(HeightProperty);
        public static void SetHeight(BindableObject view, double value) => view.SetValue(HeightProperty, value);

        public static Thickness GetMargin(BindableObject view) => (Thickness)view.GetValue(MarginProperty);
        public static void SetMargin(BindableObject view, Thickness value) => view.SetValue(MarginProperty, value);

        public static double GetTranslationY(BindableObject view) => (double)view.GetValue(TranslationYProperty);
        public static void SetTranslationY(BindableObject view, double value) => view.SetValue(TranslationYProperty, value);

        public static GridLength GetRowHeight(BindableObject view) => (GridLength)view.GetValue(RowHeightProperty);
        public static void SetRowHeight(BindableObject view, GridLength value) => view.SetValue(RowHeightProperty, value);

        #endregion

        #region Scale Design Pixels To Device Units

        private static void OnWidthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only VisualElement targets are sized; on other objects the value is stored but
            // changes nothing. Zero passes the check and is converted like any other size.
            if (bindable is VisualElement objView && (double)newValue >= 0)
            {
                // The boxed value must be unboxed as double before narrowing to float, because
                // casting a boxed double straight to float throws InvalidCastException.
                objView.WidthRequest = App.ConvertWidthPixelsToDp((float)(double)newValue);
            }
        }

        private static void OnHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement objView && (double)newValue >= 0)
            {
                objView.HeightRequest = App.ConvertHeightPixelsToDp((float)(double)newValue);
            }
        }

        private static void OnMarginChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Margin exists on View rather than VisualElement, hence the narrower type check here.
            if (bindable is View objView)
            {
                Thickness objMargin = (Thickness)newValue;
                // Left and right scale with the width conversion, top and bottom with the height
                // conversion, so a uniform pixel margin can become uneven in device units.
                objView.Margin = new Thickness(App.ConvertWidthPixelsToDp((float)objMargin.Left), App.ConvertHeightPixelsToDp((float)objMargin.Top),
                    App.ConvertWidthPixelsToDp((float)objMargin.Right), App.ConvertHeightPixelsToDp((float)objMargin.Bottom));
            }
        }

        private static void OnTranslationYChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement objView)
            {
                objView.TranslationY = App.ConvertHeightPixelsToDp((float)(double)newValue);
            }
        }

        private static void OnRowHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is RowDefinition objRow)
            {
                GridLength objHeight = (GridLength)newValue;
                // Only absolute lengths are scaled: an absolute 40 becomes
                // ConvertHeightPixelsToDp(40), while Star, the default, and Auto are copied
                // unchanged.
                objRow.Height = objHeight.IsAbsolute ? new GridLength(App.ConvertHeightPixelsToDp((float)objHeight.Value)) : objHeight;
            }
        }

        #endregion
    }
}
