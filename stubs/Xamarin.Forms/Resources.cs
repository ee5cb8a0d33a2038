// Stand-in for Xamarin.Forms: ResourceDictionary, Style, Setter, triggers, templates (DataTemplate, selector, ControlTemplate), OnPlatform/OnIdiom
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();
        readonly ObservableCollection<ResourceDictionary> _merged = new ObservableCollection<ResourceDictionary>();
        internal event EventHandler ValuesChanged;

        public ResourceDictionary()
        {
            _merged.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (ResourceDictionary rd in e.NewItems) rd.ValuesChanged += Forward;
                if (e.OldItems != null) foreach (ResourceDictionary rd in e.OldItems) rd.ValuesChanged -= Forward;
                Changed();
            };
        }
        void Forward(object s, EventArgs e) => Changed();
        void Changed() => ValuesChanged?.Invoke(this, EventArgs.Empty);

        public ICollection<ResourceDictionary> MergedDictionaries => _merged;
        /// <summary>
        /// MergedWith and Source are only stored here and never loaded. In Xamarin.Forms, setting
        /// them creates the given type or loads the given XAML and merges its resources into this
        /// dictionary.
        /// </summary>
        public Type MergedWith { get; set; }
        public Uri Source { get; set; }

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var v)) return v;
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }
            set { _inner[key] = value; Changed(); }
        }

        public void Add(string key, object value)
        {
            if (_inner.ContainsKey(key)) throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            _inner.Add(key, value); Changed();
        }

        /// <summary>An implicit style, keyed by its target type's full name.</summary>
        public void Add(Style style)
        {
            // This overwrites any existing entry under the same key and ignores Class.
            // Xamarin.Forms throws on a second implicit style for one target type, and files a
            // style that has a Class under a class key instead.
            _inner[style.TargetType.FullName] = style; Changed();
        }

        public void Add(ResourceDictionary mergedResourceDictionary) => _merged.Add(mergedResourceDictionary);

        public bool TryGetValue(string key, out object value)
        {
            if (key != null && _inner.TryGetValue(key, out value)) return true;
            foreach (var rd in _merged.Reverse())
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key) { var r = _inner.Remove(key); if (r) Changed(); return r; }
        public void Clear() { _inner.Clear(); Changed(); }
        public int Count => _inner.Count;
        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        public bool IsReadOnly => false;
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int index) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, index);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => Remove(item.Key);
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        readonly System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, Box> _originals = new System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, Box>();
        sealed class Box { public object Value; }

        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        /// <summary>
        /// TargetName is never read in this stub, so the setter always acts on the object it is
        /// applied to. Xamarin.Forms applies it to the element of that name within the template
        /// scope.
        /// </summary>
        public string TargetName { get; set; }

        internal void Apply(BindableObject target, bool fromStyle = false)
        {
            if (Property == null) return;
            if (!_originals.TryGetValue(target, out _)) _originals.Add(target, new Box { Value = target.GetValue(Property) });
            if (Value is BindingBase b) target.SetBinding(Property, b);
            else target.SetValueCore(Property, Value, fromStyle ? BindableObject.ValueSource.Style : BindableObject.ValueSource.Code);
        }

        internal void UnApply(BindableObject target, bool fromStyle = false)
        {
            if (Property == null) return;
            if (Value is BindingBase) target.RemoveBinding(Property);
            if (_originals.TryGetValue(target, out var box))
            {
                _originals.Remove(target);
                target.SetValueCore(Property, box.Value, fromStyle ? BindableObject.ValueSource.Style : BindableObject.ValueSource.Code);
            }
        }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType)); }
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
        public Style BasedOn { get; set; }
        /// <summary>
        /// BaseResourceKey, ApplyToDerivedTypes, CanCascade and Class are only stored here, and
        /// Apply inherits setters through BasedOn alone. Xamarin.Forms also resolves a base style
        /// from BaseResourceKey and uses ApplyToDerivedTypes when matching implicit styles.
        /// </summary>
        public string BaseResourceKey { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public bool CanCascade { get; set; }
        public string Class { get; set; }

        IEnumerable<Setter> AllSetters() => (BasedOn?.AllSetters() ?? Enumerable.Empty<Setter>()).Concat(Setters);

        internal void Apply(BindableObject target)
        {
            foreach (var s in AllSetters()) s.Apply(target, true);
            if (target is VisualElement ve) foreach (var t in Triggers) t.AttachTo(ve);
        }

        internal void UnApply(BindableObject target)
        {
            if (target is VisualElement ve) foreach (var t in Triggers) t.DetachFrom(ve);
            foreach (var s in AllSetters().Reverse()) s.UnApply(target, true);
        }
    }

    public abstract class TriggerBase : BindableObject
    {
        readonly List<VisualElement> _attached = new List<VisualElement>();
        internal TriggerBase(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public bool IsSealed { get; internal set; }

        internal void AttachTo(VisualElement element) { _attached.Add(element); OnAttached(element); }
        internal void DetachFrom(VisualElement element) { _attached.Remove(element); OnDetached(element); }
        internal abstract void OnAttached(VisualElement element);
        internal abstract void OnDetached(VisualElement element);

        internal void SetActive(VisualElement element, bool active)
        {
            if (active) foreach (var s in Setters) s.Apply(element);
            else foreach (var s in Setters.Reverse()) s.UnApply(element);
        }

        /// <summary>Equality of a trigger's Value with the watched value (XAML gives strings, bindings give typed values).</summary>
        internal static bool ValueMatches(object actual, object expected)
        {
            if (Equals(actual, expected)) return true;
            if (actual == null || expected == null) return false;
            object conv = expected;
            if (BindableProperty.TryConvert(ref conv, actual.GetType()) && Equals(actual, conv)) return true;
            return string.Equals(Convert.ToString(actual, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(expected, System.Globalization.CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>Applies its setters while the binding's value equals Value, reverts them otherwise.</summary>
    [ContentProperty("Setters")]
    public sealed class DataTrigger : TriggerBase
    {
        sealed class Watcher : BindableObject
        {
            public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(Watcher), null,
                propertyChanged: (b, o, n) => ((Watcher)b).Changed?.Invoke());
            public Action Changed;
            public bool Active;
        }

        readonly Dictionary<VisualElement, Watcher> _watchers = new Dictionary<VisualElement, Watcher>();
        public DataTrigger(Type targetType) : base(targetType) { }
        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override void OnAttached(VisualElement element)
        {
            if (Binding == null || _watchers.ContainsKey(element)) return;
            var w = new Watcher();
            _watchers[element] = w;
            w.Changed = () => Evaluate(element, w);
            SetInheritedBindingContext(w, element.BindingContext);
            element.BindingContextChanged += OnContextChanged;
            w.SetBinding(Watcher.ValueProperty, Binding);
            Evaluate(element, w);
        }

        void OnContextChanged(object sender, EventArgs e)
        {
            var el = (VisualElement)sender;
            if (_watchers.TryGetValue(el, out var w)) SetInheritedBindingContext(w, el.BindingContext);
        }

        void Evaluate(VisualElement element, Watcher w)
        {
            bool match = ValueMatches(w.GetValue(Watcher.ValueProperty), Value);
            if (match == w.Active) return;
            w.Active = match;
            SetActive(element, match);
        }

        internal override void OnDetached(VisualElement element)
        {
            if (!_watchers.TryGetValue(element, out var w)) return;
            _watchers.Remove(element);
            element.BindingContextChanged -= OnContextChanged;
            w.RemoveBinding(Watcher.ValueProperty);
            if (w.Active) SetActive(element, false);
        }
    }

    /// <summary>Applies its setters while the element's Property equals Value.</summary>
    [ContentProperty("Setters")]
    public sealed class Trigger : TriggerBase
    {
        readonly Dictionary<VisualElement, bool> _active = new Dictionary<VisualElement, bool>();
        public Trigger(Type targetType) : base(targetType) { }
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal override void OnAttached(VisualElement element)
        {
            _active[element] = false;
            element.PropertyChanged += OnPropertyChanged;
            Evaluate(element);
        }

        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Property != null && e.PropertyName == Property.PropertyName) Evaluate((VisualElement)sender);
        }

        void Evaluate(VisualElement element)
        {
            if (Property == null) return;
            bool match = ValueMatches(element.GetValue(Property), Value);
            if (!_active.TryGetValue(element, out bool was) || was == match) return;
            _active[element] = match;
            SetActive(element, match);
        }

        internal override void OnDetached(VisualElement element)
        {
            element.PropertyChanged -= OnPropertyChanged;
            if (_active.TryGetValue(element, out bool was) && was) SetActive(element, false);
            _active.Remove(element);
        }
    }

    public class ElementTemplate : IDataTemplate
    {
        Func<object> _loadTemplate;
        internal ElementTemplate() { }
        internal ElementTemplate(Type type) : this(() => Activator.CreateInstance(type)) { if (type == null) throw new ArgumentNullException(nameof(type)); }
        internal ElementTemplate(Func<object> loadTemplate) { _loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

        Func<object> IDataTemplate.LoadTemplate { get => _loadTemplate; set => _loadTemplate = value; }
        internal Func<object> LoadTemplate { get => _loadTemplate; set => _loadTemplate = value; }

        public object CreateContent()
        {
            if (_loadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
            if (this is DataTemplateSelector) throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
            var item = _loadTemplate();
            if (this is DataTemplate dt && item is BindableObject bo) dt.ApplyValuesAndBindings(bo);
            return item;
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(type) { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();
        public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

        public void SetBinding(BindableProperty property, BindingBase binding) { Values.Remove(property); Bindings[property] = binding; }
        public void SetValue(BindableProperty property, object value) { Bindings.Remove(property); Values[property] = value; }

        internal void ApplyValuesAndBindings(BindableObject bo)
        {
            foreach (var kv in Values) bo.SetValue(kv.Key, kv.Value);
            foreach (var kv in Bindings) bo.SetBinding(kv.Key, kv.Value);
        }

        /// <summary>The template for an item: itself, or what a selector picks.</summary>
        internal DataTemplate For(object item, BindableObject container) => this is DataTemplateSelector sel ? sel.SelectTemplate(item, container) : this;
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var t = OnSelectTemplate(item, container);
            if (t is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return t;
        }
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public static class DataTemplateExtensions
    {
        public static DataTemplate SelectDataTemplate(this DataTemplate self, object item, BindableObject container) => self?.For(item, container);
        public static object CreateContent(this DataTemplate self, object item, BindableObject container) => self.SelectDataTemplate(item, container)?.CreateContent();
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(Type type) : base(type) { }
        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }

    [ContentProperty("Platforms")]
    public class OnPlatform<T>
    {
        public T Default { get; set; }
        public T Android { get; set; }
        public T iOS { get; set; }
        public IList<On> Platforms { get; } = new List<On>();

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            foreach (var on in onPlatform.Platforms)
            {
                if (on.Platform == null || !on.Platform.Contains(Device.RuntimePlatform)) continue;
                object v = on.Value;
                if (BindableProperty.TryConvert(ref v, typeof(T)) && (v != null || default(T) == null)) return (T)v;
            }
            if (Device.RuntimePlatform == Device.Android && !EqualityComparer<T>.Default.Equals(onPlatform.Android, default(T))) return onPlatform.Android;
            if (Device.RuntimePlatform == Device.iOS && !EqualityComparer<T>.Default.Equals(onPlatform.iOS, default(T))) return onPlatform.iOS;
            return onPlatform.Default;
        }
    }

    [ContentProperty("Value")]
    public class On
    {
        [System.ComponentModel.TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    public class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => value?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
    }

    public class OnIdiom<T>
    {
        public T Phone { get; set; }
        public T Tablet { get; set; }
        public T Desktop { get; set; }
        public T TV { get; set; }
        public T Watch { get; set; }
        public T Default { get; set; }

        public static implicit operator T(OnIdiom<T> onIdiom)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone: return onIdiom.Phone;
                case TargetIdiom.Tablet: return onIdiom.Tablet;
                case TargetIdiom.Desktop: return onIdiom.Desktop;
                case TargetIdiom.TV: return onIdiom.TV;
                case TargetIdiom.Watch: return onIdiom.Watch;
                default: return onIdiom.Default;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public string Name { get; }
        public ContentPropertyAttribute(string name) { Name = name; }
    }
}
