// Stand-in for Xamarin.Forms: Binding, BindingBase, the binding engine (paths, modes, converters, string formats), IValueConverter, Command
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }
        internal abstract BindingExpression CreateExpression(BindableObject target, BindableProperty property);
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";
        public static readonly object DoNothing = new object();
        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }

        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
            string stringFormat = null, object source = null)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
        }

        internal override BindingExpression CreateExpression(BindableObject target, BindableProperty property) => new BindingExpression(this, target, property);
    }

    public sealed class PropertyPath
    {
        public string Path { get; }
        public PropertyPath(string path) { Path = path; }
        public static implicit operator string(PropertyPath p) => p?.Path;
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null, object converterParameter = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, converterParameter, stringFormat));
    }

    /// <summary>A live binding of one target property: resolves the path against the source, follows INotifyPropertyChanged along it,
    /// writes back for TwoWay/OneWayToSource.</summary>
    internal sealed class BindingExpression
    {
        readonly Binding _binding;
        readonly WeakReference<BindableObject> _target;
        readonly BindableProperty _property;
        readonly List<PathPart> _parts;
        readonly List<Subscription> _subs = new List<Subscription>();
        object _source;
        bool _applied, _updatingTarget, _updatingSource;

        internal BindingExpression(Binding binding, BindableObject target, BindableProperty property)
        {
            _binding = binding; _target = new WeakReference<BindableObject>(target); _property = property;
            _parts = PathPart.Parse(binding.Path);
        }

        BindingMode Mode => _binding.Mode == BindingMode.Default ? _property.DefaultBindingMode : _binding.Mode;

        internal void Apply(object context)
        {
            var src = _binding.Source ?? context;
            if (_binding.Source != null && _applied) return;
            Unsubscribe();
            _source = src;
            _applied = true;
            var mode = Mode;
            if (mode == BindingMode.OneWayToSource) { if (_source != null) TargetChanged(); return; }
            if (mode != BindingMode.OneTime) Subscribe();
            UpdateTarget();
        }

        internal void Unapply() { Unsubscribe(); _source = null; _applied = false; }

        void UpdateTarget()
        {
            if (!_target.TryGetTarget(out var target)) { Unsubscribe(); return; }
            object value;
            bool ok = TryResolve(out value);
            if (!ok) value = _binding.FallbackValue ?? _property.DefaultValue;
            else
            {
                if (_binding.Converter != null)
                    value = _binding.Converter.Convert(value, _property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
                if (_binding.StringFormat != null && value != Binding.DoNothing)
                    value = string.Format(CultureInfo.CurrentCulture, _binding.StringFormat, value);
                if (value == null && _binding.TargetNullValue != null) value = _binding.TargetNullValue;
            }
            if (value == Binding.DoNothing) return;
            if (value == null && _property.ReturnType.IsValueType && Nullable.GetUnderlyingType(_property.ReturnType) == null) return;
            _updatingTarget = true;
            try { target.SetValueCore(_property, value, BindableObject.ValueSource.Binding); }
            finally { _updatingTarget = false; }
        }

        bool TryResolve(out object value)
        {
            value = _source;
            if (_source == null) return false;
            foreach (var p in _parts)
            {
                if (value == null) return false;
                if (!p.TryGet(value, out value)) return false;
            }
            return true;
        }

        /// <summary>The target property changed by other means than this binding: push to the source for TwoWay / OneWayToSource.</summary>
        internal void TargetChanged()
        {
            if (_updatingTarget || _updatingSource) return;
            var mode = Mode;
            if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) return;
            if (!_target.TryGetTarget(out var target) || _source == null || _parts.Count == 0) return;
            object holder = _source;
            for (int i = 0; i < _parts.Count - 1; i++)
                if (holder == null || !_parts[i].TryGet(holder, out holder)) return;
            if (holder == null) return;
            object value = target.GetValue(_property);
            var last = _parts[_parts.Count - 1];
            if (_binding.Converter != null)
                value = _binding.Converter.ConvertBack(value, last.GetPropertyType(holder) ?? typeof(object), _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == Binding.DoNothing) return;
            _updatingSource = true;
            try { last.TrySet(holder, value); }
            finally { _updatingSource = false; }
        }

        void Subscribe()
        {
            object current = _source;
            for (int i = 0; i < _parts.Count && current != null; i++)
            {
                var part = _parts[i];
                if (current is INotifyPropertyChanged npc) _subs.Add(new Subscription(this, npc, part));
                if (part.IsIndexer && current is System.Collections.Specialized.INotifyCollectionChanged ncc) _subs.Add(new Subscription(this, ncc));
                if (!part.TryGet(current, out current)) break;
            }
        }

        void Unsubscribe()
        {
            foreach (var s in _subs) s.Dispose();
            _subs.Clear();
        }

        void SourceChanged()
        {
            if (_updatingSource && Mode == BindingMode.OneWayToSource) return;
            void Run()
            {
                if (!_applied) return;
                Unsubscribe();
                Subscribe();
                UpdateTarget();
            }
            var d = Internals.Dispatcher.Current;
            if (d != null && !d.IsOnThread) d.Post(Run); else Run();
        }

        sealed class Subscription : IDisposable
        {
            readonly WeakReference<BindingExpression> _owner;
            readonly INotifyPropertyChanged _npc;
            readonly System.Collections.Specialized.INotifyCollectionChanged _ncc;
            readonly PathPart _part;
            public Subscription(BindingExpression owner, INotifyPropertyChanged npc, PathPart part)
            {
                _owner = new WeakReference<BindingExpression>(owner); _npc = npc; _part = part;
                npc.PropertyChanged += OnChanged;
            }
            public Subscription(BindingExpression owner, System.Collections.Specialized.INotifyCollectionChanged ncc)
            {
                _owner = new WeakReference<BindingExpression>(owner); _ncc = ncc;
                ncc.CollectionChanged += OnCollectionChanged;
            }
            void OnChanged(object sender, PropertyChangedEventArgs e)
            {
                if (!_owner.TryGetTarget(out var owner)) { Dispose(); return; }
                if (string.IsNullOrEmpty(e.PropertyName) || _part.Matches(e.PropertyName)) owner.SourceChanged();
            }
            void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                if (!_owner.TryGetTarget(out var owner)) { Dispose(); return; }
                owner.SourceChanged();
            }
            public void Dispose()
            {
                if (_npc != null) _npc.PropertyChanged -= OnChanged;
                if (_ncc != null) _ncc.CollectionChanged -= OnCollectionChanged;
            }
        }
    }

    /// <summary>One step of a binding path: a property name ("Name"), or an indexer ("[0]", "[key]"), or "." (the source itself).</summary>
    internal sealed class PathPart
    {
        public string Name;        // property name; null for the self part
        public string IndexArg;    // indexer argument when IsIndexer
        public bool IsIndexer => IndexArg != null;

        internal static List<PathPart> Parse(string path)
        {
            var parts = new List<PathPart>();
            if (string.IsNullOrWhiteSpace(path)) return parts;
            path = path.Trim();
            if (path == ".") return parts;
            foreach (var raw in SplitDots(path))
            {
                var seg = raw.Trim();
                if (seg.Length == 0 || seg == ".") continue;
                int b = seg.IndexOf('[');
                if (b < 0) { parts.Add(new PathPart { Name = seg }); continue; }
                if (b > 0) parts.Add(new PathPart { Name = seg.Substring(0, b).Trim() });
                while (b >= 0)
                {
                    int e = seg.IndexOf(']', b);
                    if (e < 0) throw new ArgumentException("Unbalanced indexer in binding path " + path);
                    parts.Add(new PathPart { IndexArg = seg.Substring(b + 1, e - b - 1).Trim() });
                    b = seg.IndexOf('[', e);
                }
            }
            return parts;
        }

        static IEnumerable<string> SplitDots(string path)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] == '[') depth++;
                else if (path[i] == ']') depth--;
                else if (path[i] == '.' && depth == 0) { yield return path.Substring(start, i - start); start = i + 1; }
            }
            yield return path.Substring(start);
        }

        public bool Matches(string changed)
        {
            if (IsIndexer) return changed == "Item" || changed.StartsWith("Item[") || changed == "Item[]" || changed == "[" + IndexArg + "]";
            return changed == Name;
        }

        internal static PropertyInfo FindProperty(Type t, string name)
        {
            for (var type = t; type != null; type = type.BaseType)
            {
                var p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            if (t.IsInterface)
                foreach (var i in t.GetInterfaces())
                {
                    var p = i.GetProperty(name);
                    if (p != null) return p;
                }
            return null;
        }

        PropertyInfo FindIndexer(Type t, out object arg)
        {
            arg = null;
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = p.GetIndexParameters();
                if (ps.Length != 1) continue;
                var pt = ps[0].ParameterType;
                if (pt == typeof(string) || pt == typeof(object)) { arg = IndexArg; return p; }
                if (pt == typeof(int) && int.TryParse(IndexArg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) { arg = i; return p; }
                if (pt.IsEnum && Enum.TryParse(pt, IndexArg, out object ev)) { arg = ev; return p; }
            }
            return null;
        }

        public bool TryGet(object obj, out object value)
        {
            value = null;
            try
            {
                if (!IsIndexer)
                {
                    var p = FindProperty(obj.GetType(), Name);
                    if (p != null && p.CanRead) { value = p.GetValue(obj); return true; }
                    var f = obj.GetType().GetField(Name, BindingFlags.Public | BindingFlags.Instance);
                    if (f != null) { value = f.GetValue(obj); return true; }
                    return false;
                }
                var idx = FindIndexer(obj.GetType(), out object arg);
                if (idx != null) { value = idx.GetValue(obj, new[] { arg }); return true; }
                if (obj is IList list && int.TryParse(IndexArg, out int n)) { if (n < 0 || n >= list.Count) return false; value = list[n]; return true; }
                if (obj is IDictionary dict) { value = dict[IndexArg]; return true; }
                if (obj is Array arr && int.TryParse(IndexArg, out int k)) { value = arr.GetValue(k); return true; }
            }
            catch (TargetInvocationException) { }
            catch (ArgumentException) { }
            catch (KeyNotFoundException) { }
            return false;
        }

        public Type GetPropertyType(object obj)
        {
            if (!IsIndexer) return FindProperty(obj.GetType(), Name)?.PropertyType;
            return FindIndexer(obj.GetType(), out _)?.PropertyType;
        }

        public bool TrySet(object obj, object value)
        {
            try
            {
                PropertyInfo p; object arg = null;
                if (!IsIndexer) p = FindProperty(obj.GetType(), Name);
                else p = FindIndexer(obj.GetType(), out arg);
                if (p == null || !p.CanWrite || p.SetMethod == null || !p.SetMethod.IsPublic) return false;
                if (!BindableProperty.TryConvert(ref value, p.PropertyType)) return false;
                if (value == null && p.PropertyType.IsValueType && Nullable.GetUnderlyingType(p.PropertyType) == null) return false;
                if (IsIndexer) p.SetValue(obj, value, new[] { arg }); else p.SetValue(obj, value);
                return true;
            }
            catch (Exception ex) { Console.Error.WriteLine("Binding: cannot set " + Name + ": " + ex.Message); return false; }
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;
        public event EventHandler CanExecuteChanged;

        public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
        public Command(Action<object> execute) { _execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
        /// <summary>
        /// No null checks here, so a null execute or canExecute fails only when the command is
        /// used. Xamarin.Forms throws ArgumentNullException in the constructor.
        /// </summary>
        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute()) { }
        /// <summary>
        /// A null canExecute is accepted here and makes CanExecute return true. Xamarin.Forms
        /// throws ArgumentNullException for it.
        /// </summary>
        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) { _canExecute = canExecute; }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);
        public void Execute(object parameter) => _execute(parameter);
        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// A null execute is not rejected here, unlike Xamarin.Forms, which throws
        /// ArgumentNullException.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute(Cast(o))) { }
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => canExecute(Cast(o))) { }
        /// <summary>
        /// Here a null parameter becomes default(T), even for a non-nullable value type, and a
        /// parameter of another type throws InvalidCastException. In Xamarin.Forms the parameter's
        /// type is checked before any cast, and null is accepted only for reference or nullable
        /// types.
        /// </summary>
        static T Cast(object o) => o == null ? default(T) : (T)o;
    }
}
