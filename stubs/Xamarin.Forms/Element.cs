// Stand-in for Xamarin.Forms: Element, NavigableElement, VisualElement, View (the element tree, binding-context inheritance, dynamic resources)
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Keeps a tree of elements in memory: adding or removing a logical child sets or clears its
    /// Parent, and setting Parent pushes the parent's binding context down and reapplies dynamic
    /// resources across the subtree. Dynamic resource keys are recorded per element and resolved by
    /// walking up Parent through each element's own dictionary, then the application's. They are
    /// reapplied whenever any VisualElement dictionary changes. VisualElement holds its layout and
    /// appearance values as bindable properties. Its size comes from the size requests or from
    /// Layout, with no measuring, and focus is toggled directly.
    /// </summary>
    public class ElementEventArgs : EventArgs
    {
        public Element Element { get; }
        public ElementEventArgs(Element element) { Element = element ?? throw new ArgumentNullException(nameof(element)); }
    }

    public class FocusEventArgs : EventArgs
    {
        public bool IsFocused { get; }
        public VisualElement VisualElement { get; }
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
    }

    public abstract class Element : BindableObject
    {
        Element _parent;
        readonly List<Element> _logicalChildren = new List<Element>();
        Dictionary<BindableProperty, string> _dynamicResources;
        IList<Effect> _effects;

        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        public string StyleId { get; set; }
        public Guid Id { get; } = Guid.NewGuid();

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;

        /// <summary>The children this element holds (layout children, Content, a cell's View, a page's children...), in order.</summary>
        public IReadOnlyList<Element> LogicalChildren => _logicalChildren;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                OnPropertyChanging(nameof(Parent));
                _parent = value;
                if (value != null) SetInheritedBindingContext(this, value.BindingContext);
                ApplyDynamicResourcesDeep();
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
            }
        }

        protected virtual void OnParentSet() { }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child)
        {
            if (child.Parent == this) child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        internal void AddLogicalChild(Element child, int index = -1)
        {
            if (child == null) return;
            if (index < 0 || index > _logicalChildren.Count) _logicalChildren.Add(child); else _logicalChildren.Insert(index, child);
            OnChildAdded(child);
        }

        internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !_logicalChildren.Remove(child)) return;
            OnChildRemoved(child);
        }

        internal void MoveLogicalChild(Element child, int newIndex)
        {
            if (!_logicalChildren.Remove(child)) return;
            _logicalChildren.Insert(Math.Max(0, Math.Min(newIndex, _logicalChildren.Count)), child);
        }

        /// <summary>Objects that take this element's binding context besides the logical children (gesture recognizers, spans, triggers...).</summary>
        internal virtual IEnumerable<BindableObject> ContextDependents() => Enumerable.Empty<BindableObject>();

        protected override void OnBindingContextChanged()
        {
            var ctx = BindingContext;
            foreach (var child in _logicalChildren.ToList()) SetInheritedBindingContext(child, ctx);
            foreach (var d in ContextDependents().ToList()) SetInheritedBindingContext(d, ctx);
            base.OnBindingContextChanged();
        }

        public IList<Effect> Effects
        {
            get
            {
                if (_effects == null)
                {
                    var oc = new ObservableCollection<Effect>();
                    oc.CollectionChanged += (s, e) =>
                    {
                        if (e.NewItems != null) foreach (Effect fx in e.NewItems) fx.Attach(this);
                        if (e.OldItems != null) foreach (Effect fx in e.OldItems) fx.Detach();
                    };
                    _effects = oc;
                }
                return _effects;
            }
        }

        // ----- dynamic resources -----
        static readonly List<WeakReference<Element>> s_dynamicUsers = new List<WeakReference<Element>>();

        public void SetDynamicResource(BindableProperty property, string key)
        {
            if (_dynamicResources == null)
            {
                _dynamicResources = new Dictionary<BindableProperty, string>();
                lock (s_dynamicUsers) s_dynamicUsers.Add(new WeakReference<Element>(this));
            }
            _dynamicResources[property] = key;
            ApplyDynamicResource(property, key);
        }

        public void RemoveDynamicResource(BindableProperty property) => _dynamicResources?.Remove(property);

        void ApplyDynamicResource(BindableProperty property, string key)
        {
            if (TryFindResource(key, out object value)) SetValueCore(property, value, ValueSource.Code);
        }

        void ApplyDynamicResourcesDeep()
        {
            if (_dynamicResources != null)
                foreach (var kv in _dynamicResources.ToList()) ApplyDynamicResource(kv.Key, kv.Value);
            foreach (var c in _logicalChildren.ToList()) c.ApplyDynamicResourcesDeep();
        }

        /// <summary>
        /// Any change to any VisualElement dictionary reapplies every dynamic resource of every
        /// living element in the program that has set one. Xamarin.Forms instead passes a resource
        /// change only down the subtree of the element that owns the dictionary.
        /// </summary>
        internal static void ResourcesChanged()
        {
            List<Element> users = new List<Element>();
            lock (s_dynamicUsers)
            {
                s_dynamicUsers.RemoveAll(w => !w.TryGetTarget(out _));
                foreach (var w in s_dynamicUsers) if (w.TryGetTarget(out var e)) users.Add(e);
            }
            foreach (var e in users)
                foreach (var kv in e._dynamicResources.ToList()) e.ApplyDynamicResource(kv.Key, kv.Value);
        }

        internal virtual ResourceDictionary OwnResources => null;

        /// <summary>Looks the key up in this element's resources, then up the parents, then in the application's.</summary>
        internal bool TryFindResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var rd = e.OwnResources;
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            }
            var app = Application.Current;
            if (app != null && app.OwnResources != null && app.OwnResources.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var ns = NameScope.GetNameScope(e);
                if (ns != null) return ns.FindByName(name);
            }
            return null;
        }
    }

    public class NavigableElement : Element
    {
        INavigation _navigation;

        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).StyleChanged((Style)o, (Style)n));

        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }

        public IList<string> StyleClass { get; set; } = new List<string>();

        public INavigation Navigation
        {
            get => _navigation ??= new NavigationImpl(this);
            internal set => _navigation = value;
        }

        void StyleChanged(Style oldStyle, Style newStyle)
        {
            oldStyle?.UnApply(this);
            newStyle?.Apply(this);
        }
    }

    public interface IAnimatable
    {
        void BatchBegin();
        void BatchCommit();
    }

    public class VisualElement : NavigableElement, IAnimatable
    {
        ResourceDictionary _resources;
        ObservableCollection<TriggerBase> _triggers;

        static BindableProperty P<T>(string name, object def = null, BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(T), typeof(VisualElement), def, propertyChanged: changed);

        public static readonly BindableProperty TranslationXProperty = P<double>(nameof(TranslationX), 0.0);
        public static readonly BindableProperty TranslationYProperty = P<double>(nameof(TranslationY), 0.0);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1.0,
            coerceValue: (b, v) => Math.Min(1, Math.Max(0, (double)v)));
        public static readonly BindableProperty ScaleProperty = P<double>(nameof(Scale), 1.0);
        public static readonly BindableProperty ScaleXProperty = P<double>(nameof(ScaleX), 1.0);
        public static readonly BindableProperty ScaleYProperty = P<double>(nameof(ScaleY), 1.0);
        public static readonly BindableProperty RotationProperty = P<double>(nameof(Rotation), 0.0);
        public static readonly BindableProperty RotationXProperty = P<double>(nameof(RotationX), 0.0);
        public static readonly BindableProperty RotationYProperty = P<double>(nameof(RotationY), 0.0);
        public static readonly BindableProperty AnchorXProperty = P<double>(nameof(AnchorX), 0.5);
        public static readonly BindableProperty AnchorYProperty = P<double>(nameof(AnchorY), 0.5);
        public static readonly BindableProperty IsVisibleProperty = P<bool>(nameof(IsVisible), true);
        public static readonly BindableProperty IsEnabledProperty = P<bool>(nameof(IsEnabled), true);
        public static readonly BindableProperty InputTransparentProperty = P<bool>(nameof(InputTransparent), false);
        public static readonly BindableProperty BackgroundColorProperty = P<Color>(nameof(BackgroundColor), Color.Default);
        public static readonly BindableProperty FlowDirectionProperty = P<FlowDirection>(nameof(FlowDirection), FlowDirection.MatchParent);
        public static readonly BindableProperty WidthRequestProperty = P<double>(nameof(WidthRequest), -1.0, (b, o, n) => ((VisualElement)b).SizeRequestChanged());
        public static readonly BindableProperty HeightRequestProperty = P<double>(nameof(HeightRequest), -1.0, (b, o, n) => ((VisualElement)b).SizeRequestChanged());
        public static readonly BindableProperty MinimumWidthRequestProperty = P<double>(nameof(MinimumWidthRequest), -1.0);
        public static readonly BindableProperty MinimumHeightRequestProperty = P<double>(nameof(MinimumHeightRequest), -1.0);

        static readonly BindablePropertyKey XPropertyKey = BindableProperty.CreateReadOnly(nameof(X), typeof(double), typeof(VisualElement), 0.0);
        static readonly BindablePropertyKey YPropertyKey = BindableProperty.CreateReadOnly(nameof(Y), typeof(double), typeof(VisualElement), 0.0);
        static readonly BindablePropertyKey WidthPropertyKey = BindableProperty.CreateReadOnly(nameof(Width), typeof(double), typeof(VisualElement), -1.0);
        static readonly BindablePropertyKey HeightPropertyKey = BindableProperty.CreateReadOnly(nameof(Height), typeof(double), typeof(VisualElement), -1.0);
        static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty XProperty = XPropertyKey.BindableProperty;
        public static readonly BindableProperty YProperty = YPropertyKey.BindableProperty;
        public static readonly BindableProperty WidthProperty = WidthPropertyKey.BindableProperty;
        public static readonly BindableProperty HeightProperty = HeightPropertyKey.BindableProperty;
        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;

        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double ScaleX { get => (double)GetValue(ScaleXProperty); set => SetValue(ScaleXProperty, value); }
        public double ScaleY { get => (double)GetValue(ScaleYProperty); set => SetValue(ScaleYProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
        public double RotationX { get => (double)GetValue(RotationXProperty); set => SetValue(RotationXProperty, value); }
        public double RotationY { get => (double)GetValue(RotationYProperty); set => SetValue(RotationYProperty, value); }
        public double AnchorX { get => (double)GetValue(AnchorXProperty); set => SetValue(AnchorXProperty, value); }
        public double AnchorY { get => (double)GetValue(AnchorYProperty); set => SetValue(AnchorYProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }

        /// <summary>Nothing is measured: Width/Height follow WidthRequest/HeightRequest (0 when none); X/Y stay 0 unless Layout sets them.</summary>
        public double X => (double)GetValue(XProperty);
        public double Y => (double)GetValue(YProperty);
        public double Width => Math.Max(0, (double)GetValue(WidthProperty));
        public double Height => Math.Max(0, (double)GetValue(HeightProperty));
        public Rectangle Bounds => new Rectangle(X, Y, Width, Height);
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);

        public event EventHandler SizeChanged;
        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        void SizeRequestChanged()
        {
            double w = Math.Max(0, WidthRequest), h = Math.Max(0, HeightRequest);
            SetSize(w, h);
        }

        void SetSize(double w, double h)
        {
            bool changed = Width != w || Height != h || (double)GetValue(WidthProperty) < 0;
            SetValue(WidthPropertyKey, w);
            SetValue(HeightPropertyKey, h);
            if (changed) { OnSizeAllocated(w, h); SizeChanged?.Invoke(this, EventArgs.Empty); }
        }

        protected virtual void OnSizeAllocated(double width, double height) { }

        /// <summary>Places the element: sets X, Y, Width and Height.</summary>
        public void Layout(Rectangle bounds)
        {
            SetValue(XPropertyKey, bounds.X);
            SetValue(YPropertyKey, bounds.Y);
            SetSize(bounds.Width, bounds.Height);
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null) Resources = new ResourceDictionary();
                return _resources;
            }
            set
            {
                if (_resources == value) return;
                if (_resources != null) _resources.ValuesChanged -= OnResourcesChanged;
                _resources = value;
                if (_resources != null) _resources.ValuesChanged += OnResourcesChanged;
                OnResourcesChanged(this, EventArgs.Empty);
                OnPropertyChanged(nameof(Resources));
            }
        }
        static void OnResourcesChanged(object sender, EventArgs e) => ResourcesChanged();
        internal override ResourceDictionary OwnResources => _resources;

        public IList<TriggerBase> Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    _triggers = new ObservableCollection<TriggerBase>();
                    _triggers.CollectionChanged += (s, e) =>
                    {
                        if (e.NewItems != null) foreach (TriggerBase t in e.NewItems) t.AttachTo(this);
                        if (e.OldItems != null) foreach (TriggerBase t in e.OldItems) t.DetachFrom(this);
                    };
                }
                return _triggers;
            }
        }

        /// <summary>
        /// This always returns true and sets IsFocused itself, without asking any platform view. In
        /// Xamarin.Forms the request goes to the platform, which may refuse it.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused) return true;
            SetValue(IsFocusedPropertyKey, true);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused) return;
            SetValue(IsFocusedPropertyKey, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        /// <summary>Also callable without a receiver inside subclasses (the code does so); nothing ever runs, so false.</summary>
        public bool AbortAnimation(string handle) => AnimationExtensions.AbortAnimation(this, handle);

        /// <summary>
        /// Both bodies are empty, so batch calls have no effect here. Xamarin.Forms counts nested
        /// batches and reports when the outermost one commits.
        /// </summary>
        public void BatchBegin() { }
        public void BatchCommit() { }
    }

    public class View : VisualElement
    {
        ObservableCollection<IGestureRecognizer> _gestures;

        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }

        public IList<IGestureRecognizer> GestureRecognizers
        {
            get
            {
                if (_gestures == null)
                {
                    _gestures = new ObservableCollection<IGestureRecognizer>();
                    _gestures.CollectionChanged += (s, e) =>
                    {
                        if (e.Action == NotifyCollectionChangedAction.Reset) return;
                        if (e.NewItems != null)
                            foreach (var g in e.NewItems)
                                if (g is Element ge) { ge.Parent = this; SetInheritedBindingContext(ge, BindingContext); }
                        if (e.OldItems != null)
                            foreach (var g in e.OldItems)
                                if (g is Element ge && ge.Parent == this) ge.Parent = null;
                    };
                }
                return _gestures;
            }
        }

        internal override IEnumerable<BindableObject> ContextDependents()
            => (_gestures?.OfType<BindableObject>() ?? Enumerable.Empty<BindableObject>()).Concat(base.ContextDependents());
    }
}
