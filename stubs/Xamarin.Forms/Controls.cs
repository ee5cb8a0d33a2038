// Stand-in for Xamarin.Forms: controls (Label/Span/FormattedString, Entry/Editor, Button, Image and image sources, BoxView, ActivityIndicator, ProgressBar, Slider, CheckBox, Picker, WebView) and their event args
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    internal static class BP
    {
        public static BindableProperty Create<TOwner, T>(string name, object defaultValue = null, BindingMode mode = BindingMode.OneWay,
            BindableProperty.BindingPropertyChangedDelegate changed = null, BindableProperty.CoerceValueDelegate coerce = null)
            => BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, mode, propertyChanged: changed, coerceValue: coerce);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public string OldTextValue { get; }
        public string NewTextValue { get; }
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public double OldValue { get; }
        public double NewValue { get; }
        public ValueChangedEventArgs(double oldValue, double newValue) { OldValue = oldValue; NewValue = newValue; }
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public bool Value { get; }
        public CheckedChangedEventArgs(bool value) { Value = value; }
    }

    // ----- text -----

    [ContentProperty("Text")]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BP.Create<Label, string>(nameof(Text),
            changed: (b, o, n) => { if (n != null && ((Label)b).FormattedText != null) b.SetValueCore(FormattedTextProperty, null, BindableObject.ValueSource.Code); });
        public static readonly BindableProperty FormattedTextProperty = BP.Create<Label, FormattedString>(nameof(FormattedText),
            changed: (b, o, n) => ((Label)b).FormattedTextChanged((FormattedString)o, (FormattedString)n));
        public static readonly BindableProperty TextColorProperty = BP.Create<Label, Color>(nameof(TextColor), Color.Default);
        /// <summary>
        /// The default size is fixed at 14 here, as it is on Span, InputView and Button.
        /// Xamarin.Forms takes the default font size from the platform.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BP.Create<Label, double>(nameof(FontSize), 14.0);
        public static readonly BindableProperty FontFamilyProperty = BP.Create<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Create<Label, FontAttributes>(nameof(FontAttributes), FontAttributes.None);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Create<Label, TextAlignment>(nameof(HorizontalTextAlignment), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BP.Create<Label, TextAlignment>(nameof(VerticalTextAlignment), TextAlignment.Start);
        public static readonly BindableProperty LineBreakModeProperty = BP.Create<Label, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = BP.Create<Label, int>(nameof(MaxLines), -1);
        public static readonly BindableProperty PaddingProperty = BP.Create<Label, Thickness>(nameof(Padding), default(Thickness));
        public static readonly BindableProperty TextTransformProperty = BP.Create<Label, TextTransform>(nameof(TextTransform), TextTransform.Default);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

        void FormattedTextChanged(FormattedString oldValue, FormattedString newValue)
        {
            if (oldValue != null && oldValue.Parent == this) oldValue.Parent = null;
            if (newValue != null)
            {
                newValue.Parent = this;
                SetInheritedBindingContext(newValue, BindingContext);
                if (Text != null) SetValueCore(TextProperty, null, ValueSource.Code);
            }
        }

        internal override IEnumerable<BindableObject> ContextDependents()
            => FormattedText == null ? base.ContextDependents() : base.ContextDependents().Concat(new[] { FormattedText });
    }

    [ContentProperty("Spans")]
    public class FormattedString : Element
    {
        readonly ObservableCollection<Span> _spans = new ObservableCollection<Span>();
        public FormattedString()
        {
            _spans.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (Span sp in e.OldItems) RemoveLogicalChild(sp);
                if (e.NewItems != null) foreach (Span sp in e.NewItems) AddLogicalChild(sp);
                OnPropertyChanged(nameof(Spans));
            };
        }
        public IList<Span> Spans => _spans;
        public static implicit operator FormattedString(string text) => new FormattedString { Spans = { new Span { Text = text } } };
        public static explicit operator string(FormattedString formatted) => formatted?.ToString();
        public override string ToString() => string.Concat(_spans.Select(s => s.Text));
    }

    public class GestureElement : Element
    {
        readonly ObservableCollection<IGestureRecognizer> _gestures = new ObservableCollection<IGestureRecognizer>();
        public GestureElement()
        {
            _gestures.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (var g in e.NewItems) if (g is Element ge) { ge.Parent = this; SetInheritedBindingContext(ge, BindingContext); }
            };
        }
        public IList<IGestureRecognizer> GestureRecognizers => _gestures;
        internal override IEnumerable<BindableObject> ContextDependents() => _gestures.OfType<BindableObject>();
    }

    [ContentProperty("Text")]
    public class Span : GestureElement
    {
        public static readonly BindableProperty TextProperty = BP.Create<Span, string>(nameof(Text), "");
        public static readonly BindableProperty TextColorProperty = BP.Create<Span, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty BackgroundColorProperty = BP.Create<Span, Color>(nameof(BackgroundColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BP.Create<Span, double>(nameof(FontSize), 14.0);
        public static readonly BindableProperty FontFamilyProperty = BP.Create<Span, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Create<Span, FontAttributes>(nameof(FontAttributes), FontAttributes.None);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    }

    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = BP.Create<InputView, string>(nameof(Text), null, BindingMode.TwoWay,
            (b, o, n) => ((InputView)b).OnTextChanged((string)o, (string)n));
        public static readonly BindableProperty PlaceholderProperty = BP.Create<InputView, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = BP.Create<InputView, Color>(nameof(PlaceholderColor), Color.Default);
        public static readonly BindableProperty TextColorProperty = BP.Create<InputView, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BP.Create<InputView, double>(nameof(FontSize), 14.0);
        public static readonly BindableProperty FontFamilyProperty = BP.Create<InputView, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Create<InputView, FontAttributes>(nameof(FontAttributes), FontAttributes.None);
        public static readonly BindableProperty KeyboardProperty = BP.Create<InputView, Keyboard>(nameof(Keyboard), Keyboard.Default);
        public static readonly BindableProperty MaxLengthProperty = BP.Create<InputView, int>(nameof(MaxLength), int.MaxValue);
        public static readonly BindableProperty IsReadOnlyProperty = BP.Create<InputView, bool>(nameof(IsReadOnly), false);
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BP.Create<InputView, bool>(nameof(IsSpellCheckEnabled), true);
        public static readonly BindableProperty TextTransformProperty = BP.Create<InputView, TextTransform>(nameof(TextTransform), TextTransform.Default);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public bool IsSpellCheckEnabled { get => (bool)GetValue(IsSpellCheckEnabledProperty); set => SetValue(IsSpellCheckEnabledProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        protected virtual void OnTextChanged(string oldValue, string newValue) => TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BP.Create<Entry, bool>(nameof(IsPassword), false);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BP.Create<Entry, TextAlignment>(nameof(HorizontalTextAlignment), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BP.Create<Entry, TextAlignment>(nameof(VerticalTextAlignment), TextAlignment.Center);
        public static readonly BindableProperty ReturnTypeProperty = BP.Create<Entry, ReturnType>(nameof(ReturnType), ReturnType.Default);
        public static readonly BindableProperty ReturnCommandProperty = BP.Create<Entry, ICommand>(nameof(ReturnCommand));
        public static readonly BindableProperty ClearButtonVisibilityProperty = BP.Create<Entry, ClearButtonVisibility>(nameof(ClearButtonVisibility), ClearButtonVisibility.Never);
        public static readonly BindableProperty CursorPositionProperty = BP.Create<Entry, int>(nameof(CursorPosition), 0);
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
        public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }
        public ClearButtonVisibility ClearButtonVisibility { get => (ClearButtonVisibility)GetValue(ClearButtonVisibilityProperty); set => SetValue(ClearButtonVisibilityProperty, value); }
        public int CursorPosition { get => (int)GetValue(CursorPositionProperty); set => SetValue(CursorPositionProperty, value); }
        public event EventHandler Completed;

        /// <summary>The user pressed the return key: raises Completed and runs ReturnCommand.</summary>
        public void SendCompleted()
        {
            if (!IsEnabled) return;
            Completed?.Invoke(this, EventArgs.Empty);
            if (ReturnCommand?.CanExecute(null) == true) ReturnCommand.Execute(null);
        }
    }

    public class Editor : InputView
    {
        public static readonly BindableProperty AutoSizeProperty = BP.Create<Editor, EditorAutoSizeOption>(nameof(AutoSize), EditorAutoSizeOption.Disabled);
        public EditorAutoSizeOption AutoSize { get => (EditorAutoSizeOption)GetValue(AutoSizeProperty); set => SetValue(AutoSizeProperty, value); }
        public event EventHandler Completed;
        public void SendCompleted() { if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty); }
    }

    public enum EditorAutoSizeOption { Disabled, TextChanges }

    // ----- buttons -----

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BP.Create<Button, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = BP.Create<Button, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BP.Create<Button, double>(nameof(FontSize), 14.0);
        public static readonly BindableProperty FontFamilyProperty = BP.Create<Button, string>(nameof(FontFamily));
        public static readonly BindableProperty FontAttributesProperty = BP.Create<Button, FontAttributes>(nameof(FontAttributes), FontAttributes.None);
        public static readonly BindableProperty ImageSourceProperty = BP.Create<Button, ImageSource>(nameof(ImageSource));
        /// <summary>
        /// Setting a command does not tie IsEnabled to its CanExecute here, unlike Xamarin.Forms,
        /// which disables the button while CanExecute is false.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BP.Create<Button, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Create<Button, object>(nameof(CommandParameter));
        public static readonly BindableProperty CornerRadiusProperty = BP.Create<Button, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty BorderColorProperty = BP.Create<Button, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BP.Create<Button, double>(nameof(BorderWidth), -1.0);
        public static readonly BindableProperty PaddingProperty = BP.Create<Button, Thickness>(nameof(Padding), default(Thickness));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        /// <summary>The user tapped the button: Pressed, Released, Clicked, then the Command (when it can execute).</summary>
        public void SendClicked()
        {
            // Pressed and Released are raised here too, and the command runs only when CanExecute
            // allows it. In Xamarin.Forms, SendClicked raises Clicked and runs the command, while
            // Pressed and Released come from SendPressed and SendReleased.
            if (!IsEnabled) return;
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            Clicked?.Invoke(this, EventArgs.Empty);
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
        }
    }

    // ----- images -----

    [System.ComponentModel.TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri)
        {
            if (uri != null && !uri.IsAbsoluteUri) throw new ArgumentException("uri is relative");
            return new UriImageSource { Uri = uri };
        }
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = token => Task.Run(stream, token) };
        public static ImageSource FromResource(string resource, Type resolvingType) => FromResource(resource, resolvingType?.Assembly);
        public static ImageSource FromResource(string resource, System.Reflection.Assembly sourceAssembly = null)
            => new StreamImageSource { Stream = token => Task.FromResult(sourceAssembly?.GetManifestResourceStream(resource)), ResourceName = resource };

        public virtual bool IsEmpty => false;
        /// <summary>
        /// Always a completed false here, because nothing loads. In Xamarin.Forms it cancels a load
        /// that is in progress.
        /// </summary>
        public virtual Task<bool> Cancel() => Task.FromResult(false);

        public static implicit operator ImageSource(string source)
            => Uri.TryCreate(source, UriKind.Absolute, out Uri uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);
        public static implicit operator ImageSource(Uri uri)
        {
            if (uri == null) return null;
            if (!uri.IsAbsoluteUri) throw new ArgumentException("uri is relative");
            return FromUri(uri);
        }
    }

    public sealed class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BP.Create<FileImageSource, string>(nameof(File));
        public string File { get => (string)GetValue(FileProperty); set => SetValue(FileProperty, value); }
        public override bool IsEmpty => string.IsNullOrEmpty(File);
        public static implicit operator FileImageSource(string file) => (FileImageSource)FromFile(file);
        public static implicit operator string(FileImageSource file) => file?.File;
        public override string ToString() => File;
    }

    public sealed class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BP.Create<UriImageSource, Uri>(nameof(Uri));
        public Uri Uri { get => (Uri)GetValue(UriProperty); set => SetValue(UriProperty, value); }
        /// <summary>
        /// Plain properties in this stub, whereas Xamarin.Forms makes CachingEnabled and
        /// CacheValidity bindable properties.
        /// </summary>
        public bool CachingEnabled { get; set; } = true;
        public TimeSpan CacheValidity { get; set; } = TimeSpan.FromDays(1);
        public override bool IsEmpty => Uri == null;
        public override string ToString() => Uri?.ToString();
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
        internal string ResourceName { get; set; }
        public override bool IsEmpty => Stream == null;
        public override string ToString() => ResourceName ?? "(stream)";
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BP.Create<Image, ImageSource>(nameof(Source),
            changed: (b, o, n) => { if (n is Element e) SetInheritedBindingContext(e, b.BindingContext); });
        public static readonly BindableProperty AspectProperty = BP.Create<Image, Aspect>(nameof(Aspect), Aspect.AspectFit);
        public static readonly BindableProperty IsOpaqueProperty = BP.Create<Image, bool>(nameof(IsOpaque), false);
        public static readonly BindableProperty IsAnimationPlayingProperty = BP.Create<Image, bool>(nameof(IsAnimationPlaying), false);
        static readonly BindablePropertyKey IsLoadingPropertyKey = BindableProperty.CreateReadOnly(nameof(IsLoading), typeof(bool), typeof(Image), false);
        public static readonly BindableProperty IsLoadingProperty = IsLoadingPropertyKey.BindableProperty;

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool IsOpaque { get => (bool)GetValue(IsOpaqueProperty); set => SetValue(IsOpaqueProperty, value); }
        public bool IsAnimationPlaying { get => (bool)GetValue(IsAnimationPlayingProperty); set => SetValue(IsAnimationPlayingProperty, value); }
        /// <summary>
        /// Nothing in this stub sets IsLoading, so it stays false. Xamarin.Forms sets it while the
        /// source is loading.
        /// </summary>
        public bool IsLoading => (bool)GetValue(IsLoadingProperty);
    }

    // ----- simple views -----

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = BP.Create<BoxView, Color>(nameof(Color), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BP.Create<BoxView, CornerRadius>(nameof(CornerRadius), default(CornerRadius));
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BP.Create<ActivityIndicator, bool>(nameof(IsRunning), false);
        public static readonly BindableProperty ColorProperty = BP.Create<ActivityIndicator, Color>(nameof(Color), Color.Default);
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public class ProgressBar : View
    {
        public static readonly BindableProperty ProgressProperty = BP.Create<ProgressBar, double>(nameof(Progress), 0.0,
            coerce: (b, v) => Math.Min(1, Math.Max(0, (double)v)));
        public static readonly BindableProperty ProgressColorProperty = BP.Create<ProgressBar, Color>(nameof(ProgressColor), Color.Default);
        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }
        /// <summary>
        /// Sets Progress at once and returns a completed true, ignoring length and easing. In
        /// Xamarin.Forms the value animates, and the task's result tells whether the animation was
        /// cancelled.
        /// </summary>
        public Task<bool> ProgressTo(double value, uint length, Easing easing) { Progress = value; return Task.FromResult(true); }
    }

    public class Slider : View
    {
        public static readonly BindableProperty MinimumProperty = BP.Create<Slider, double>(nameof(Minimum), 0.0, changed: (b, o, n) => ((Slider)b).Clamp());
        public static readonly BindableProperty MaximumProperty = BP.Create<Slider, double>(nameof(Maximum), 1.0, changed: (b, o, n) => ((Slider)b).Clamp());
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Slider), 0.0, BindingMode.TwoWay,
            coerceValue: (b, v) => { var s = (Slider)b; var d = (double)v; return s.Minimum <= s.Maximum ? Math.Min(s.Maximum, Math.Max(s.Minimum, d)) : d; },
            propertyChanged: (b, o, n) => ((Slider)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));
        public static readonly BindableProperty MinimumTrackColorProperty = BP.Create<Slider, Color>(nameof(MinimumTrackColor), Color.Default);
        public static readonly BindableProperty MaximumTrackColorProperty = BP.Create<Slider, Color>(nameof(MaximumTrackColor), Color.Default);
        public static readonly BindableProperty ThumbColorProperty = BP.Create<Slider, Color>(nameof(ThumbColor), Color.Default);
        public static readonly BindableProperty ThumbImageSourceProperty = BP.Create<Slider, ImageSource>(nameof(ThumbImageSource));

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public Color MinimumTrackColor { get => (Color)GetValue(MinimumTrackColorProperty); set => SetValue(MinimumTrackColorProperty, value); }
        public Color MaximumTrackColor { get => (Color)GetValue(MaximumTrackColorProperty); set => SetValue(MaximumTrackColorProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }
        public ImageSource ThumbImageSource { get => (ImageSource)GetValue(ThumbImageSourceProperty); set => SetValue(ThumbImageSourceProperty, value); }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
        public event EventHandler DragStarted;
        public event EventHandler DragCompleted;

        void Clamp() { if (Minimum <= Maximum && (Value < Minimum || Value > Maximum)) Value = Math.Min(Maximum, Math.Max(Minimum, Value)); }

        /// <summary>The user dragged the thumb to value: DragStarted, Value, DragCompleted.</summary>
        public void SendDrag(double value)
        {
            DragStarted?.Invoke(this, EventArgs.Empty);
            Value = value;
            DragCompleted?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));
        public static readonly BindableProperty ColorProperty = BP.Create<CheckBox, Color>(nameof(Color), Color.Default);
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = BP.Create<Picker, string>(nameof(Title));
        public static readonly BindableProperty TextColorProperty = BP.Create<Picker, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty ItemsSourceProperty = BP.Create<Picker, IList>(nameof(ItemsSource), changed: (b, o, n) => ((Picker)b).ItemsSourceChanged());
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            coerceValue: (b, v) => { var p = (Picker)b; int i = (int)v; int n = p.Count; return n == 0 ? -1 : Math.Max(-1, Math.Min(i, n - 1)); },
            propertyChanged: (b, o, n) => ((Picker)b).IndexChanged());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).ItemChanged(n));

        readonly ObservableCollection<string> _items = new ObservableCollection<string>();
        bool _syncing;
        public Picker() { _items.CollectionChanged += (s, e) => { if (ItemsSource == null) SelectedIndex = SelectedIndex; }; }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public IList<string> Items => _items;
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public BindingBase ItemDisplayBinding { get; set; }
        public event EventHandler SelectedIndexChanged;

        int Count => ItemsSource?.Count ?? _items.Count;

        void ItemsSourceChanged()
        {
            _items.Clear();
            // Items are shown by ToString here, and ItemDisplayBinding is ignored. Xamarin.Forms
            // uses ItemDisplayBinding, when it is set, to get each item's display text.
            if (ItemsSource != null) foreach (var o in ItemsSource) _items.Add(o?.ToString());
            SelectedIndex = ItemsSource != null && SelectedItem != null ? ItemsSource.IndexOf(SelectedItem) : -1;
        }

        void IndexChanged()
        {
            if (!_syncing)
            {
                _syncing = true;
                try
                {
                    int i = SelectedIndex;
                    SelectedItem = i < 0 ? null : ItemsSource != null ? ItemsSource[i] : _items[i];
                }
                finally { _syncing = false; }
            }
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void ItemChanged(object item)
        {
            if (_syncing) return;
            _syncing = true;
            try { SelectedIndex = item == null ? -1 : ItemsSource != null ? ItemsSource.IndexOf(item) : _items.IndexOf(item as string); }
            finally { _syncing = false; }
        }
    }

    // ----- web -----

    [System.ComponentModel.TypeConverter(typeof(WebViewSourceTypeConverter))]
    public abstract class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };
        public static implicit operator WebViewSource(Uri url) => new UrlWebViewSource { Url = url?.AbsoluteUri };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty UrlProperty = BP.Create<UrlWebViewSource, string>(nameof(Url));
        public string Url { get => (string)GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
        public override string ToString() => Url;
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty HtmlProperty = BP.Create<HtmlWebViewSource, string>(nameof(Html));
        public static readonly BindableProperty BaseUrlProperty = BP.Create<HtmlWebViewSource, string>(nameof(BaseUrl));
        public string Html { get => (string)GetValue(HtmlProperty); set => SetValue(HtmlProperty, value); }
        public string BaseUrl { get => (string)GetValue(BaseUrlProperty); set => SetValue(BaseUrlProperty, value); }
        public override string ToString() => Html;
    }

    public class WebNavigationEventArgs : EventArgs
    {
        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) { NavigationEvent = navigationEvent; Source = source; Url = url; }
        public WebNavigationEvent NavigationEvent { get; }
        public WebViewSource Source { get; }
        public string Url { get; }
    }

    public class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) : base(navigationEvent, source, url) { }
        public bool Cancel { get; set; }
    }

    public class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result) : base(navigationEvent, source, url) { Result = result; }
        public WebNavigationResult Result { get; }
    }

    /// <summary>Nothing is loaded: setting Source raises Navigating then (unless cancelled) Navigated/Success on the UI thread.</summary>
    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = BP.Create<WebView, WebViewSource>(nameof(Source),
            changed: (b, o, n) => ((WebView)b).SourceChanged((WebViewSource)n));
        public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        /// <summary>
        /// Always false here, because no page history is kept. Xamarin.Forms reports the platform
        /// view's history.
        /// </summary>
        public bool CanGoBack => false;
        public bool CanGoForward => false;
        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;

        void SourceChanged(WebViewSource source)
        {
            if (source == null) return;
            SetInheritedBindingContext(source, BindingContext);
            var url = source is UrlWebViewSource u ? u.Url : (source as HtmlWebViewSource)?.BaseUrl;
            // No page is loaded here. Navigating and Navigated are raised from a post to the main
            // dispatcher instead of by the platform view.
            Internals.Dispatcher.Main.Post(() => SendNavigation(source, url));
        }

        /// <summary>Raises Navigating then, unless cancelled, Navigated with Success.</summary>
        public bool SendNavigation(WebViewSource source, string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            Navigating?.Invoke(this, args);
            if (args.Cancel) return false;
            Navigated?.Invoke(this, new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
            return true;
        }

        /// <summary>
        /// These bodies are empty here, whereas Xamarin.Forms passes these requests to the platform
        /// view.
        /// </summary>
        public void GoBack() { }
        public void GoForward() { }
        public void Reload() { }
        public void Eval(string script) { }
        /// <summary>
        /// Always null here, whereas Xamarin.Forms returns the script's result from the platform
        /// view.
        /// </summary>
        public Task<string> EvaluateJavaScriptAsync(string script) => Task.FromResult<string>(null);
    }
}
