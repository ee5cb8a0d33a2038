/*
 * A Label with a bindable font-name property and a Tapped event. The constructor attaches a tap
 * recognizer that re-raises each tap as Tapped.
 */
using System;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    public class CSTLabel : Label
    {
        /// <summary>
        /// Defaults to an empty string when nothing is bound or set.
        /// </summary>
        public static readonly BindableProperty CustomeFontNameProperty = BindableProperty.Create(nameof(CustomeFontName), typeof(string), typeof(CSTLabel), string.Empty);

        public string CustomeFontName
        {
            get { return (string)GetValue(CustomeFontNameProperty); }
            set { SetValue(CustomeFontNameProperty, value); }
        }

        public event EventHandler Tapped;

        public CSTLabel()
        {
            var LabelTapRecognizer = new TapGestureRecognizer();
            // The label, not the recognizer, is passed as sender.
            LabelTapRecognizer.Tapped += (sender, e) => { Tapped?.Invoke(this, e); };
            GestureRecognizers.Add(LabelTapRecognizer);
        }
    }
}
