// Stand-in for Xamarin.Forms: layouts and containers (Layout, Grid, StackLayout, AbsoluteLayout, RelativeLayout, ScrollView, ContentView, Frame, templates' ContentPresenter)
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates the Xamarin.Forms layout classes as holders of bindable properties, using the
    /// library's default values. Children added through Children, Grid.Children or
    /// RelativeLayout.Children all go into one ElementCollection, which sets and clears each
    /// child's logical parent. A ControlTemplate on a ContentView makes the template's root the
    /// logical child and puts Content into the first ContentPresenter found under that root. No
    /// member here measures or arranges views, so sizes and positions are never computed.
    /// </summary>
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);
        public static readonly BindableProperty CascadeInputTransparentProperty = BindableProperty.Create(nameof(CascadeInputTransparent), typeof(bool), typeof(Layout), true);

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
        public bool CascadeInputTransparent { get => (bool)GetValue(CascadeInputTransparentProperty); set => SetValue(CascadeInputTransparentProperty, value); }

        public event EventHandler LayoutChanged;

        /// <summary>Puts the child last (on top).</summary>
        public void RaiseChild(View view)
        {
            if (!LogicalChildren.Contains(view)) return;
            MoveLogicalChild(view, LogicalChildren.Count - 1);
            ReorderChild(view, true);
        }

        /// <summary>Puts the child first (at the bottom).</summary>
        public void LowerChild(View view)
        {
            if (!LogicalChildren.Contains(view)) return;
            MoveLogicalChild(view, 0);
            ReorderChild(view, false);
        }

        internal virtual void ReorderChild(View view, bool toEnd) { }

        /// <summary>
        /// ForceLayout here only raises LayoutChanged and runs no layout pass. Xamarin.Forms lays
        /// the children out again, and that layout is what raises the event there.
        /// </summary>
        public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// UpdateChildrenLayout and InvalidateLayout have empty bodies in this stub. In
        /// Xamarin.Forms they lay out the children and invalidate the measure to request a new
        /// layout.
        /// </summary>
        protected void UpdateChildrenLayout() { }
        protected virtual void InvalidateLayout() { }
    }

    /// <summary>Children of a layout: adding sets the child's Parent (and binding context), removing clears it.</summary>
    public class ElementCollection<T> : ObservableCollection<T> where T : View
    {
        readonly Layout<T> _owner;
        internal ElementCollection(Layout<T> owner) { _owner = owner; }
        bool _moving;

        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (item.Parent is Layout<T> old && old != _owner) old.Children.Remove(item);
            else if (Contains(item)) { Remove(item); index = Math.Min(index, Count); }   // added again: it moves, once in the list
            base.InsertItem(index, item);
            _owner.ChildInserted(item, index);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (!_moving) _owner.ChildRemovedFrom(item);
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var i in items) _owner.ChildRemovedFrom(i);
        }

        internal void MoveTo(T item, bool toEnd)
        {
            int i = IndexOf(item);
            if (i < 0) return;
            Move(i, toEnd ? Count - 1 : 0);
        }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        readonly ElementCollection<T> _children;
        protected Layout() { _children = new ElementCollection<T>(this); }

        public IList<T> Children => _children;

        internal void ChildInserted(T item, int index)
        {
            AddLogicalChild(item, index);
            OnAdded(item);
        }

        internal void ChildRemovedFrom(T item)
        {
            RemoveLogicalChild(item);
            OnRemoved(item);
        }

        internal override void ReorderChild(View view, bool toEnd) { if (view is T t) _children.MoveTo(t, toEnd); }

        protected virtual void OnAdded(T view) { }
        protected virtual void OnRemoved(T view) { }
    }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);
        public RowDefinition() { }
        public RowDefinition(GridLength height) { Height = height; }
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public class DefinitionCollection<T> : ObservableCollection<T> where T : BindableObject { }
    public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }
    public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }
        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }

        readonly GridChildren _gridChildren;
        public Grid() { _gridChildren = new GridChildren(this); }

        public new IGridList<View> Children => _gridChildren;

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
            void Add(View view, int left, int right, int top, int bottom);
            void AddHorizontal(View view);
            void AddHorizontal(IEnumerable<View> views);
            void AddVertical(View view);
            void AddVertical(IEnumerable<View> views);
        }

        sealed class GridChildren : IGridList<View>
        {
            readonly Grid _grid;
            IList<View> Inner => ((Layout<View>)_grid).Children;
            public GridChildren(Grid grid) { _grid = grid; }

            public void Add(View view, int left, int top)
            {
                if (left < 0) throw new ArgumentOutOfRangeException(nameof(left));
                if (top < 0) throw new ArgumentOutOfRangeException(nameof(top));
                Add(view, left, left + 1, top, top + 1);
            }

            public void Add(View view, int left, int right, int top, int bottom)
            {
                if (left < 0) throw new ArgumentOutOfRangeException(nameof(left));
                if (top < 0) throw new ArgumentOutOfRangeException(nameof(top));
                if (left >= right) throw new ArgumentOutOfRangeException(nameof(right));
                if (top >= bottom) throw new ArgumentOutOfRangeException(nameof(bottom));
                SetRow(view, top); SetRowSpan(view, bottom - top);
                SetColumn(view, left); SetColumnSpan(view, right - left);
                Inner.Add(view);
            }

            public void AddHorizontal(View view)
            {
                int col = Inner.Count == 0 ? 0 : Inner.Max(v => GetColumn(v) + GetColumnSpan(v));
                Add(view, col, 0);
            }
            public void AddHorizontal(IEnumerable<View> views) { foreach (var v in views.ToList()) AddHorizontal(v); }
            public void AddVertical(View view)
            {
                int row = Inner.Count == 0 ? 0 : Inner.Max(v => GetRow(v) + GetRowSpan(v));
                Add(view, 0, row);
            }
            public void AddVertical(IEnumerable<View> views) { foreach (var v in views.ToList()) AddVertical(v); }

            public View this[int index] { get => Inner[index]; set => Inner[index] = value; }
            public int Count => Inner.Count;
            public bool IsReadOnly => false;
            public void Add(View item) => Inner.Add(item);
            public void Clear() => Inner.Clear();
            public bool Contains(View item) => Inner.Contains(item);
            public void CopyTo(View[] array, int arrayIndex) => Inner.CopyTo(array, arrayIndex);
            public IEnumerator<View> GetEnumerator() => Inner.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
            public int IndexOf(View item) => Inner.IndexOf(item);
            public void Insert(int index, View item) => Inner.Insert(index, item);
            public bool Remove(View item) => Inner.Remove(item);
            public void RemoveAt(int index) => Inner.RemoveAt(index);
        }
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6.0);
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, -1, -1));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
        public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
        public static double AutoSize => -1;
    }

    public sealed class Constraint
    {
        readonly Func<RelativeLayout, double> _measure;
        Constraint(Func<RelativeLayout, double> measure) { _measure = measure; }
        public static Constraint Constant(double size) => new Constraint(p => size);
        public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint(measure);
        public static Constraint RelativeToView(View view, Func<RelativeLayout, View, double> measure) => new Constraint(p => measure(p, view));
        public static Constraint FromExpression(Expression<Func<double>> expression) { var f = expression.Compile(); return new Constraint(p => f()); }
        internal double Compute(RelativeLayout parent) => _measure(parent);
    }

    /// <summary>The {ConstraintExpression Type=..., Property=..., ElementName=..., Factor=..., Constant=...} value; ProvideValue builds the Constraint.</summary>
    public class ConstraintExpression
    {
        public double Constant { get; set; }
        public string ElementName { get; set; }
        public double Factor { get; set; }
        public string Property { get; set; }
        public ConstraintType Type { get; set; }

        /// <summary>
        /// The service provider is ignored and ToConstraint gets a null name-scope owner, so
        /// ElementName is never resolved here. A RelativeToView expression therefore falls back to
        /// Constraint.Constant(Constant). Xamarin.Forms resolves the named element through the
        /// service provider.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) => ToConstraint(null);

        /// <summary>The constraint; an ElementName is looked up with FindByName from the given element (when given).</summary>
        public Constraint ToConstraint(Element nameScopeOwner)
        {
            double Read(VisualElement e)
            {
                if (string.IsNullOrEmpty(Property)) return 0;
                var p = PathPart.FindProperty(e.GetType(), Property);
                return p == null ? 0 : Convert.ToDouble(p.GetValue(e));
            }
            switch (Type)
            {
                case ConstraintType.Constant: return Constraint.Constant(Constant);
                case ConstraintType.RelativeToParent: return Constraint.RelativeToParent(p => Read(p) * Factor + Constant);
                default:
                    var view = nameScopeOwner?.FindByName(ElementName) as View;
                    if (view == null) return Constraint.Constant(Constant);
                    return Constraint.RelativeToView(view, (p, v) => Read(v) * Factor + Constant);
            }
        }
    }

    public class RelativeLayout : Layout<View>
    {
        public static readonly BindableProperty XConstraintProperty = BindableProperty.CreateAttached("XConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty YConstraintProperty = BindableProperty.CreateAttached("YConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static Constraint GetXConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(XConstraintProperty);
        public static Constraint GetYConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(YConstraintProperty);
        public static Constraint GetWidthConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(WidthConstraintProperty);
        public static Constraint GetHeightConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(HeightConstraintProperty);
        public static void SetXConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(XConstraintProperty, value);
        public static void SetYConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(YConstraintProperty, value);
        public static void SetWidthConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(WidthConstraintProperty, value);
        public static void SetHeightConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(HeightConstraintProperty, value);

        readonly RelativeChildren _relChildren;
        public RelativeLayout() { _relChildren = new RelativeChildren(this); }
        public new IRelativeList<View> Children => _relChildren;

        public interface IRelativeList<T> : IList<T> where T : View
        {
            void Add(T view, Expression<Func<Rectangle>> bounds);
            void Add(T view, Expression<Func<double>> x, Expression<Func<double>> y = null, Expression<Func<double>> width = null, Expression<Func<double>> height = null);
            void Add(T view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null);
        }

        sealed class RelativeChildren : IRelativeList<View>
        {
            readonly RelativeLayout _layout;
            IList<View> Inner => ((Layout<View>)_layout).Children;
            public RelativeChildren(RelativeLayout layout) { _layout = layout; }

            public void Add(View view, Expression<Func<Rectangle>> bounds)
            {
                var f = bounds.Compile();
                SetXConstraint(view, Constraint.FromExpression(() => f().X));
                SetYConstraint(view, Constraint.FromExpression(() => f().Y));
                SetWidthConstraint(view, Constraint.FromExpression(() => f().Width));
                SetHeightConstraint(view, Constraint.FromExpression(() => f().Height));
                Inner.Add(view);
            }

            public void Add(View view, Expression<Func<double>> x, Expression<Func<double>> y = null, Expression<Func<double>> width = null, Expression<Func<double>> height = null)
                => Add(view, x == null ? null : Constraint.FromExpression(x), y == null ? null : Constraint.FromExpression(y),
                    width == null ? null : Constraint.FromExpression(width), height == null ? null : Constraint.FromExpression(height));

            public void Add(View view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null)
            {
                if (xConstraint != null) SetXConstraint(view, xConstraint);
                if (yConstraint != null) SetYConstraint(view, yConstraint);
                if (widthConstraint != null) SetWidthConstraint(view, widthConstraint);
                if (heightConstraint != null) SetHeightConstraint(view, heightConstraint);
                Inner.Add(view);
            }

            public View this[int index] { get => Inner[index]; set => Inner[index] = value; }
            public int Count => Inner.Count;
            public bool IsReadOnly => false;
            public void Add(View item) => Inner.Add(item);
            public void Clear() => Inner.Clear();
            public bool Contains(View item) => Inner.Contains(item);
            public void CopyTo(View[] array, int arrayIndex) => Inner.CopyTo(array, arrayIndex);
            public IEnumerator<View> GetEnumerator() => Inner.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
            public int IndexOf(View item) => Inner.IndexOf(item);
            public void Insert(int index, View item) => Inner.Insert(index, item);
            public bool Remove(View item) => Inner.Remove(item);
            public void RemoveAt(int index) => Inner.RemoveAt(index);
        }
    }

    public static class CompressedLayout
    {
        public static readonly BindableProperty IsHeadlessProperty = BindableProperty.CreateAttached("IsHeadless", typeof(bool), typeof(CompressedLayout), false);
        public static bool GetIsHeadless(BindableObject bindable) => (bool)bindable.GetValue(IsHeadlessProperty);
        public static void SetIsHeadless(BindableObject bindable, bool value) => bindable.SetValue(IsHeadlessProperty, value);
    }

    /// <summary>Shared by ContentView and ContentPage: a single Content child, or, with a ControlTemplate, the template's root with the Content in its ContentPresenter.</summary>
    internal sealed class ContentHost
    {
        readonly Element _owner;
        View _content;
        ControlTemplate _template;
        Element _templateRoot;
        public ContentHost(Element owner) { _owner = owner; }

        public void SetContent(View oldContent, View newContent)
        {
            _content = newContent;
            if (_templateRoot != null)
            {
                var presenter = FindPresenter(_templateRoot);
                if (presenter != null) presenter.Content = newContent;
                return;
            }
            if (oldContent != null) _owner.RemoveLogicalChild(oldContent);
            if (newContent != null) _owner.AddLogicalChild(newContent);
        }

        public void SetTemplate(ControlTemplate template)
        {
            if (_template == template) return;
            if (_templateRoot != null)
            {
                var oldPresenter = FindPresenter(_templateRoot);
                if (oldPresenter != null) oldPresenter.Content = null;
                _owner.RemoveLogicalChild(_templateRoot);
                _templateRoot = null;
            }
            else if (_content != null) _owner.RemoveLogicalChild(_content);
            _template = template;
            if (template != null && template.CreateContent() is Element root)
            {
                _templateRoot = root;
                _owner.AddLogicalChild(root, 0);
                var presenter = FindPresenter(root);
                if (presenter != null) presenter.Content = _content;
            }
            else if (_content != null) _owner.AddLogicalChild(_content);
        }

        static ContentPresenter FindPresenter(Element e)
        {
            if (e is ContentPresenter p) return p;
            foreach (var c in e.LogicalChildren)
            {
                var f = FindPresenter(c);
                if (f != null) return f;
            }
            return null;
        }
    }

    public class TemplatedView : Layout
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null,
            propertyChanged: (b, o, n) => ((TemplatedView)b).Host.SetTemplate((ControlTemplate)n));
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
        ContentHost _host;
        internal ContentHost Host => _host ??= new ContentHost(this);
    }

    [ContentProperty("Content")]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => ((ContentView)b).Host.SetContent((View)o, (View)n));
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    [ContentProperty("Content")]
    public class ContentPresenter : Layout
    {
        /// <summary>
        /// Content starts null here and is set directly by the hosting ContentView. In
        /// Xamarin.Forms a ContentPresenter binds Content to the templated parent's Content by
        /// default.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter), null,
            propertyChanged: (b, o, n) =>
            {
                var p = (ContentPresenter)b;
                if (o is View ov) p.RemoveLogicalChild(ov);
                if (n is View nv) { if (nv.Parent is Element old && old != p) old.RemoveLogicalChild(nv); p.AddLogicalChild(nv); }
            });
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1.0f);
        public Frame() { Padding = new Thickness(20); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public class ScrolledEventArgs : EventArgs
    {
        public double ScrollX { get; }
        public double ScrollY { get; }
        public ScrolledEventArgs(double x, double y) { ScrollX = x; ScrollY = y; }
    }

    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) =>
            {
                var s = (ScrollView)b;
                if (o is View ov) s.RemoveLogicalChild(ov);
                if (n is View nv) s.AddLogicalChild(nv);
            });
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public double ScrollX { get; private set; }
        public double ScrollY { get; private set; }
        public event EventHandler<ScrolledEventArgs> Scrolled;

        /// <summary>
        /// This stub sets ScrollX and ScrollY at once, ignores animated, raises Scrolled and
        /// returns an already-completed task. In Xamarin.Forms the platform performs the scroll and
        /// the task completes when it finishes.
        /// </summary>
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            ScrollX = x; ScrollY = y;
            Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            return Task.CompletedTask;
        }

        /// <summary>
        /// The position argument is ignored here: the view scrolls to the element's own X and Y, or
        /// to 0,0 when the element is not a VisualElement. Xamarin.Forms computes the target offset
        /// from the position argument.
        /// </summary>
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            var v = element as VisualElement;
            return ScrollToAsync(v?.X ?? 0, v?.Y ?? 0, animated);
        }
    }
}
