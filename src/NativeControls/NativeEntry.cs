/*
 * Entry with bindable flags and a PlayerNote property. The constructor hooks TextChanged so that,
 * when IsOnlyNumbers, IsMobileNumbers or IsISDT is set, every edit is filtered down to digits
 * (plus '+' for IsISDT) and written back to Text. PlayerNote pushes its value into Text when it
 * changes; the remaining flags are only stored here.
 */
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class NativeEntry : Entry
    {
        /// <summary>
        /// These flags default to false; only the three numeric ones change behaviour in this
        /// class.
        /// </summary>
        public static readonly BindableProperty IsShowBGProperty = BindableProperty.Create(nameof(IsShowBG), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsCustomtPasswordProperty = BindableProperty.Create(nameof(IsCustomtPassword), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsLoginPassBGProperty = BindableProperty.Create(nameof(IsLoginPassBG), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsPlaneTextBGProperty = BindableProperty.Create(nameof(IsPlaneTextBG), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsOnlyNumbersProperty = BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsMobileNumbersProperty = BindableProperty.Create(nameof(IsMobileNumbers), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsISDTProperty = BindableProperty.Create(nameof(IsISDT), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsShowBGCProperty = BindableProperty.Create(nameof(IsShowBGC), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsBorderlessProperty = BindableProperty.Create(nameof(IsBorderless), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsPlayerEntryProperty = BindableProperty.Create(nameof(IsPlayerEntry), typeof(bool), typeof(NativeEntry), false);
        /// <summary>
        /// This is one-way: a new PlayerNote replaces Text, but typing never updates PlayerNote.
        /// The callback fires only when the value differs, so setting the same note again leaves
        /// the user's edits in place.
        /// </summary>
        public static readonly BindableProperty PlayerNoteProperty = BindableProperty.Create(nameof(PlayerNote), typeof(string), typeof(NativeEntry), string.Empty, propertyChanged: (bindable, oldValue, newValue) => ((NativeEntry)bindable).Text = (string)newValue);

        public NativeEntry()
        {
            // Subscribed once per instance, so the filter applies to text set from code and
            // bindings as well as to typing.
            TextChanged += OnNativeEntryTextChanged;
        }

        public bool IsShowBG
        {
            get => (bool)GetValue(IsShowBGProperty);
            set => SetValue(IsShowBGProperty, value);
        }

        public bool IsCustomtPassword
        {
            get => (bool)GetValue(IsCustomtPasswordProperty);
            set => SetValue(IsCustomtPasswordProperty, value);
        }

        public bool IsLoginPassBG
        {
            get => (bool)GetValue(IsLoginPassBGProperty);
            set => SetValue(IsLoginPassBGProperty, value);
        }

        public bool IsPlaneTextBG
        {
            get => (bool)GetValue(IsPlaneTextBGProperty);
            set => SetValue(IsPlaneTextBGProperty, value);
        }

        public bool IsOnlyNumbers
        {
            get => (bool)GetValue(IsOnlyNumbersProperty);
            set => SetValue(IsOnlyNumbersProperty, value);
        }

        public bool IsMobileNumbers
        {
            get => (bool)GetValue(IsMobileNumbersProperty);
            set => SetValue(IsMobileNumbersProperty, value);
        }

        public bool IsISDT
        {
            get => (bool)GetValue(IsISDTProperty);
            set => SetValue(IsISDTProperty, value);
        }

        public bool IsShowBGC
        {
            get => (bool)GetValue(IsShowBGCProperty);
            set => SetValue(IsShowBGCProperty, value);
        }

        public bool IsBorderless
        {
            get => (bool)GetValue(IsBorderlessProperty);
            set => SetValue(IsBorderlessProperty, value);
        }

        public bool IsPlayerEntry
        {
            get => (bool)GetValue(IsPlayerEntryProperty);
            set => SetValue(IsPlayerEntryProperty, value);
        }

        public string PlayerNote
        {
            get => (string)GetValue(PlayerNoteProperty);
            set => SetValue(PlayerNoteProperty, value);
        }

        private void OnNativeEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // Filtering runs only for the three numeric modes and skips an empty or cleared field.
            if ((IsOnlyNumbers || IsMobileNumbers || IsISDT) && !string.IsNullOrEmpty(e.NewTextValue))
            {
                // Keeps digits, plus '+' anywhere in the string in ISD mode only: with
                // IsMobileNumbers, "98a-76" becomes "9876"; with IsISDT, "+91 98" becomes "+9198".
                string Digits = new string(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(e.NewTextValue, (c) => char.IsDigit(c) || (IsISDT && c == '+'))));
                // Writing Text raises TextChanged again, but the filtered text is already clean
                // then, so the second pass changes nothing and the loop ends.
                if (Digits != e.NewTextValue)
                {
                    Text = Digits;
                }
            }
        }
    }
}
