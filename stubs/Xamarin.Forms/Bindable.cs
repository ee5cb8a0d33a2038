// Stand-in for Xamarin.Forms: BindableProperty, BindableObject (values, bindings, binding context, property notifications)
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public sealed class BindableProperty
    {
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; internal set; }
        public bool IsAttached { get; }
        internal ValidateValueDelegate ValidateValue { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }
        internal BindingPropertyChangingDelegate PropertyChanging { get; }
        internal CoerceValueDelegate CoerceValue { get; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
            CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator, bool attached)
        {
            if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
            if (returnType == null) throw new ArgumentNullException(nameof(returnType));
            PropertyName = propertyName; ReturnType = returnType; DeclaringType = declaringType;
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            else if (defaultValue != null && TryConvert(ref defaultValue, returnType) == false)
                throw new ArgumentException($"Default value did not match return type. Property: {declaringType?.Name}.{propertyName}");
            DefaultValue = defaultValue;
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
            ValidateValue = validateValue; PropertyChanged = propertyChanged; PropertyChanging = propertyChanging;
            CoerceValue = coerceValue; DefaultValueCreator = defaultValueCreator; IsAttached = attached;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true);

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            var p = Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
            p.IsReadOnly = true;
            return new BindablePropertyKey(p);
        }

        /// <summary>Converts value to type when it is not already of it (numbers, enums, strings via type converters). False when it cannot.</summary>
        internal static bool TryConvert(ref object value, Type type)
        {
            if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value) || type == typeof(object)) return true;
            try
            {
                if (value is string s)
                {
                    var conv = TypeDescriptor.GetConverter(target);
                    if (conv != null && conv.CanConvertFrom(typeof(string))) { value = conv.ConvertFromInvariantString(s); return value == null || target.IsInstanceOfType(value); }
                    if (target.IsEnum) { value = Enum.Parse(target, s, true); return true; }
                }
                if (target == typeof(string)) { value = Convert.ToString(value, CultureInfo.CurrentCulture); return true; }
                if (target.IsEnum && value is IConvertible) { value = Enum.ToObject(target, value); return true; }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target)) { value = Convert.ChangeType(value, target, CultureInfo.CurrentCulture); return true; }
                var v0 = value;
                var implicitOp = target.GetMethods().Concat(value.GetType().GetMethods()).FirstOrDefault(m => m.IsStatic && (m.Name == "op_Implicit" || m.Name == "op_Explicit")
                    && m.ReturnType == target && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(v0));
                if (implicitOp != null) { value = implicitOp.Invoke(null, new[] { value }); return true; }
            }
            catch (Exception) { }
            return false;
        }

        public override string ToString() => (DeclaringType?.Name ?? "") + "." + PropertyName;
    }

    public sealed class BindablePropertyKey
    {
        public BindableProperty BindableProperty { get; }
        internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        internal sealed class Slot
        {
            public object Value;
            public bool IsSet;          // set by code, a binding, a style or XAML (not merely the default or an inherited context)
            public BindingBase Binding;
            public BindingExpression Expression;
            public bool FromStyle;
        }

        readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
        bool _contextFromParent;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => b.BindingContextChangedCore());

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        internal Slot GetSlot(BindableProperty p, bool create)
        {
            lock (_slots)
            {
                if (_slots.TryGetValue(p, out var s) || !create) return s;
                s = new Slot { Value = p.DefaultValueCreator != null ? p.DefaultValueCreator(this) : p.DefaultValue };
                _slots[p] = s;
                return s;
            }
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var s = GetSlot(property, property.DefaultValueCreator != null);
            return s != null ? s.Value : property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => GetSlot(property, false)?.IsSet == true;

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetValueFromCode(property, value);
        }

        /// <summary>
        /// A null key ends in a NullReferenceException in this stub, unlike Xamarin.Forms, which
        /// throws ArgumentNullException for a null propertyKey.
        /// </summary>
        public void SetValue(BindablePropertyKey propertyKey, object value) => SetValueFromCode(propertyKey.BindableProperty, value);

        void SetValueFromCode(BindableProperty property, object value)
        {
            var s = GetSlot(property, false);
            if (s?.Binding != null)
            {
                var mode = s.Binding.Mode == BindingMode.Default ? property.DefaultBindingMode : s.Binding.Mode;
                if (mode == BindingMode.OneWay || mode == BindingMode.OneTime) RemoveBinding(property);
            }
            if (property == BindingContextProperty) _contextFromParent = false;
            SetValueCore(property, value, ValueSource.Code);
        }

        internal enum ValueSource { Code, Binding, Style, Inherited }

        internal void SetValueCore(BindableProperty property, object value, ValueSource source)
        {
            bool fromBinding = source == ValueSource.Binding;
            if (!BindableProperty.TryConvert(ref value, property.ReturnType))
            {
                if (fromBinding || source == ValueSource.Style) { Console.Error.WriteLine($"Binding: '{value}' can not be converted to type '{property.ReturnType}' ({property})"); return; }
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            }
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
            {
                if (fromBinding) return;
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            }
            if (property.CoerceValue != null) value = property.CoerceValue(this, value);

            var slot = GetSlot(property, true);
            if (source == ValueSource.Style && slot.IsSet && !slot.FromStyle) return;
            object old = slot.Value;
            bool same = Equals(old, value);
            slot.IsSet = source != ValueSource.Inherited;
            slot.FromStyle = source == ValueSource.Style;
            if (same) return;

            property.PropertyChanging?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            slot.Value = value;
            if (!fromBinding && slot.Expression != null) slot.Expression.TargetChanged();   // as Xamarin.Forms: the source hears of it before the change handlers run
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, value);
        }

        public void ClearValue(BindableProperty property)
        {
            // A null property ends in a NullReferenceException here in this stub, unlike
            // Xamarin.Forms, which throws ArgumentNullException before any other check.
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            ClearValueCore(property);
        }
        /// <summary>
        /// A null key ends in a NullReferenceException in this stub, unlike Xamarin.Forms, which
        /// throws ArgumentNullException for a null propertyKey.
        /// </summary>
        public void ClearValue(BindablePropertyKey propertyKey) => ClearValueCore(propertyKey.BindableProperty);

        void ClearValueCore(BindableProperty property)
        {
            var slot = GetSlot(property, false);
            if (slot == null) return;
            var def = property.DefaultValueCreator != null ? property.DefaultValueCreator(this) : property.DefaultValue;
            var old = slot.Value;
            slot.IsSet = false; slot.FromStyle = false;
            if (Equals(old, def)) { slot.Value = def; return; }
            property.PropertyChanging?.Invoke(this, old, def);
            OnPropertyChanging(property.PropertyName);
            slot.Value = def;
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, old, def);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            RemoveBinding(targetProperty);
            var slot = GetSlot(targetProperty, true);
            slot.Binding = binding;
            slot.Expression = binding.CreateExpression(this, targetProperty);
            if (targetProperty == BindingContextProperty) _contextFromParent = false;
            slot.Expression.Apply(ContextFor(targetProperty));
        }

        public void RemoveBinding(BindableProperty property)
        {
            var slot = GetSlot(property, false);
            if (slot?.Expression == null) return;
            slot.Expression.Unapply();
            slot.Expression = null; slot.Binding = null;
        }

        internal BindingBase GetBinding(BindableProperty property) => GetSlot(property, false)?.Binding;

        // A binding on BindingContext itself reads from the context the parent hands down.
        object _parentContext;
        object ContextFor(BindableProperty p) => p == BindingContextProperty ? _parentContext : BindingContext;

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null) return;
            bindable._parentContext = value;
            var slot = bindable.GetSlot(BindingContextProperty, false);
            if (slot?.Expression != null) { slot.Expression.Apply(value); return; }
            if (slot != null && slot.IsSet && !bindable._contextFromParent) return;
            bindable._contextFromParent = true;
            bindable.SetValueCore(BindingContextProperty, value, ValueSource.Inherited);
        }

        void BindingContextChangedCore()
        {
            ApplyBindings();
            OnBindingContextChanged();
        }

        protected void ApplyBindings()
        {
            List<KeyValuePair<BindableProperty, Slot>> bound;
            lock (_slots) bound = _slots.Where(kv => kv.Value.Expression != null && kv.Key != BindingContextProperty).ToList();
            var ctx = BindingContext;
            foreach (var kv in bound) kv.Value.Expression?.Apply(ctx);
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }
}
