// Stand-in for Xamarin.Forms: item views (ListView, CollectionView, cells, items layouts) and their event args; items are realized on demand
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item) : this(group, item, -1) { }
        public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) : this(selectedItem, -1) { }
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection) { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class ScrollToRequestedEventArgs : EventArgs
    {
        public ScrollToRequestedEventArgs(object item, ScrollToPosition position, bool shouldAnimate) { Item = item; Position = position; ShouldAnimate = shouldAnimate; }
        public object Item { get; }
        public ScrollToPosition Position { get; }
        public bool ShouldAnimate { get; }
    }

    /// <summary>Creates one element per item of ItemsSource from the item template (on demand) and keeps them as the owner's logical children.</summary>
    internal sealed class ItemsRealizer
    {
        readonly Element _owner;
        readonly Func<object, Element> _create;
        List<KeyValuePair<object, Element>> _realized = new List<KeyValuePair<object, Element>>();
        INotifyCollectionChanged _watched;
        public bool Dirty = true;
        public ItemsRealizer(Element owner, Func<object, Element> create) { _owner = owner; _create = create; }

        public void SourceChanged(IEnumerable source)
        {
            if (_watched != null) _watched.CollectionChanged -= OnCollectionChanged;
            _watched = source as INotifyCollectionChanged;
            if (_watched != null) _watched.CollectionChanged += OnCollectionChanged;
            Reset();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Dirty = true;

        public void Reset()
        {
            foreach (var kv in _realized) _owner.RemoveLogicalChild(kv.Value);
            _realized.Clear();
            Dirty = true;
        }

        public IReadOnlyList<Element> Realize(IEnumerable source)
        {
            if (!Dirty) return _realized.Select(kv => kv.Value).ToList();
            var old = _realized;
            var fresh = new List<KeyValuePair<object, Element>>();
            foreach (var item in source?.Cast<object>().ToList() ?? new List<object>())
            {
                int i = old.FindIndex(kv => Equals(kv.Key, item));
                if (i >= 0) { fresh.Add(old[i]); old.RemoveAt(i); continue; }
                var el = _create(item);
                if (el != null) fresh.Add(new KeyValuePair<object, Element>(item, el));
            }
            foreach (var kv in old) _owner.RemoveLogicalChild(kv.Value);
            _realized = fresh;
            foreach (var kv in fresh)
            {
                if (kv.Value.Parent != _owner) _owner.AddLogicalChild(kv.Value);
                if (!ReferenceEquals(kv.Value.BindingContext, kv.Key)) kv.Value.BindingContext = kv.Key;
            }
            for (int i = 0; i < fresh.Count; i++) _owner.MoveLogicalChild(fresh[i].Value, i);
            // Every realized cell gets Appearing here at once, whether or not it would be on
            // screen. Cells dropped from the source are only removed as logical children and get
            // no Disappearing. In Xamarin.Forms, cells appear and disappear as the platform list
            // scrolls them in and out of view.
            foreach (var kv in fresh) if (kv.Value is Cell c) c.SendAppearing();
            Dirty = false;
            return fresh.Select(kv => kv.Value).ToList();
        }

        public Element ElementFor(object item) => _realized.FirstOrDefault(kv => Equals(kv.Key, item)).Value;
    }

    public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).Realizer.SourceChanged((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).Realizer.Reset());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        ItemsRealizer _realizer;
        internal ItemsRealizer Realizer => _realizer ??= new ItemsRealizer(this, item => CreateDefault(item) as Element);

        /// <summary>Creates (or reuses) the element of each item, in ItemsSource order; they are also this view's LogicalChildren.</summary>
        public IReadOnlyList<Element> RealizeItems() => Realizer.Realize(RealizedSource);

        /// <summary>What gets an element each: the items (a grouped CollectionView: each group's header, then its items).</summary>
        internal virtual IEnumerable RealizedSource => ItemsSource;

        protected virtual TVisual CreateDefault(object item)
        {
            var template = ItemTemplate?.For(item, this);
            var content = template?.CreateContent();
            return content as TVisual;
        }
    }

    public class ListView : ItemsView<Cell>
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n, ((ListView)b).IndexOf(n))));
        public static readonly BindableProperty HasUnevenRowsProperty = BP.Create<ListView, bool>(nameof(HasUnevenRows), false);
        public static readonly BindableProperty RowHeightProperty = BP.Create<ListView, int>(nameof(RowHeight), -1);
        public static readonly BindableProperty SeparatorVisibilityProperty = BP.Create<ListView, SeparatorVisibility>(nameof(SeparatorVisibility), SeparatorVisibility.Default);
        public static readonly BindableProperty SeparatorColorProperty = BP.Create<ListView, Color>(nameof(SeparatorColor), Color.Default);
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BP.Create<ListView, bool>(nameof(IsPullToRefreshEnabled), false);
        public static readonly BindableProperty IsRefreshingProperty = BP.Create<ListView, bool>(nameof(IsRefreshing), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BP.Create<ListView, ICommand>(nameof(RefreshCommand));
        public static readonly BindableProperty SelectionModeProperty = BP.Create<ListView, ListViewSelectionMode>(nameof(SelectionMode), ListViewSelectionMode.Single);
        public static readonly BindableProperty IsGroupingEnabledProperty = BP.Create<ListView, bool>(nameof(IsGroupingEnabled), false);
        public static readonly BindableProperty HeaderProperty = BP.Create<ListView, object>(nameof(Header));
        public static readonly BindableProperty FooterProperty = BP.Create<ListView, object>(nameof(Footer));
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BP.Create<ListView, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Default);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BP.Create<ListView, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Default);

        public ListView() : this(ListViewCachingStrategy.RetainElement) { }
        public ListView(ListViewCachingStrategy strategy) { CachingStrategy = strategy; }

        public ListViewCachingStrategy CachingStrategy { get; set; }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler Refreshing;
        public event EventHandler<ScrollToRequestedEventArgs> ScrollToRequested;

        int IndexOf(object item)
        {
            if (item == null || ItemsSource == null) return -1;
            int i = 0;
            foreach (var o in ItemsSource) { if (Equals(o, item)) return i; i++; }
            return -1;
        }

        protected override Cell CreateDefault(object item)
        {
            var cell = base.CreateDefault(item);
            if (cell != null || ItemTemplate != null) return cell;
            return new ViewCell { View = new Label { Text = item?.ToString() } };
        }

        /// <summary>The user tapped the row of item: the cell's Tapped, ItemSelected (when the selection changes), then ItemTapped.</summary>
        public void NotifyRowTapped(object item)
        {
            if (!IsEnabled) return;
            (Realizer.ElementFor(item) as Cell)?.SendTapped();
            if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, IndexOf(item)));
        }

        /// <summary>The user pulled to refresh: IsRefreshing, Refreshing, RefreshCommand.</summary>
        public void BeginRefresh()
        {
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
            if (RefreshCommand?.CanExecute(null) == true) RefreshCommand.Execute(null);
        }

        public void EndRefresh() => IsRefreshing = false;

        public void ScrollTo(object item, ScrollToPosition position, bool animated)
            => ScrollToRequested?.Invoke(this, new ScrollToRequestedEventArgs(item, position, animated));
    }

    public abstract class ItemsLayout : BindableObject
    {
        public static readonly BindableProperty OrientationProperty = BP.Create<ItemsLayout, ItemsLayoutOrientation>(nameof(Orientation), ItemsLayoutOrientation.Vertical);
        protected ItemsLayout(ItemsLayoutOrientation orientation) { Orientation = orientation; }
        /// <summary>Settable here (and a parameterless GridItemsLayout) so XAML can set it as an attribute.</summary>
        public ItemsLayoutOrientation Orientation { get => (ItemsLayoutOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public static readonly BindableProperty SpanProperty = BP.Create<GridItemsLayout, int>(nameof(Span), 1);
        public static readonly BindableProperty HorizontalItemSpacingProperty = BP.Create<GridItemsLayout, double>(nameof(HorizontalItemSpacing), 0.0);
        public static readonly BindableProperty VerticalItemSpacingProperty = BP.Create<GridItemsLayout, double>(nameof(VerticalItemSpacing), 0.0);
        public GridItemsLayout() : base(ItemsLayoutOrientation.Vertical) { }
        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }
        public int Span { get => (int)GetValue(SpanProperty); set => SetValue(SpanProperty, value); }
        public double HorizontalItemSpacing { get => (double)GetValue(HorizontalItemSpacingProperty); set => SetValue(HorizontalItemSpacingProperty, value); }
        public double VerticalItemSpacing { get => (double)GetValue(VerticalItemSpacingProperty); set => SetValue(VerticalItemSpacingProperty, value); }
    }

    public abstract class ItemsView : ItemsView<View> { }

    public class CollectionView : ItemsView
    {
        public static readonly BindableProperty ItemsLayoutProperty = BP.Create<CollectionView, ItemsLayout>(nameof(ItemsLayout));
        public static readonly BindableProperty SelectionModeProperty = BP.Create<CollectionView, SelectionMode>(nameof(SelectionMode), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CollectionView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CollectionView)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs(
                o == null ? new object[0] : new[] { o }, n == null ? new object[0] : new[] { n })));
        public static readonly BindableProperty IsGroupedProperty = BP.Create<CollectionView, bool>(nameof(IsGrouped), false);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BP.Create<CollectionView, DataTemplate>(nameof(GroupHeaderTemplate));
        public static readonly BindableProperty ItemSizingStrategyProperty = BP.Create<CollectionView, ItemSizingStrategy>(nameof(ItemSizingStrategy), ItemSizingStrategy.MeasureAllItems);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BP.Create<CollectionView, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BP.Create<CollectionView, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Default);
        public static readonly BindableProperty EmptyViewProperty = BP.Create<CollectionView, object>(nameof(EmptyView));

        public ItemsLayout ItemsLayout { get => (ItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsGrouped { get => (bool)GetValue(IsGroupedProperty); set => SetValue(IsGroupedProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public ItemSizingStrategy ItemSizingStrategy { get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty); set => SetValue(ItemSizingStrategyProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        protected override View CreateDefault(object item)
            => IsGrouped && GroupHeaderTemplate != null && ItemsSource.Cast<object>().Contains(item) ? GroupHeaderTemplate.CreateContent() as View
             : base.CreateDefault(item) ?? (ItemTemplate == null ? new Label { Text = item?.ToString() } : null);

        internal override IEnumerable RealizedSource
        {
            get
            {
                if (!IsGrouped || ItemsSource == null) return ItemsSource;
                Realizer.Dirty = true;                                                          // a group's own items may have changed
                return ItemsSource.Cast<object>().SelectMany(g => (GroupHeaderTemplate != null ? new[] { g } : new object[0])
                    .Concat((g as IEnumerable)?.Cast<object>() ?? new object[0])).ToList();
            }
        }

        /// <summary>The user tapped item: selects it (when SelectionMode allows).</summary>
        public void NotifyItemTapped(object item)
        {
            if (IsEnabled && SelectionMode != SelectionMode.None) SelectedItem = item;
        }

        /// <summary>
        /// Both ScrollTo overloads are empty in this stub, so nothing scrolls and no event is
        /// raised. In Xamarin.Forms, ItemsView.ScrollTo raises ScrollToRequested, and the platform
        /// renderer scrolls to the item.
        /// </summary>
        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) { }
        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) { }
    }

    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BP.Create<Cell, bool>(nameof(IsEnabled), true);
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Height { get; set; } = -1;
        public event EventHandler Tapped;
        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        bool _appeared;

        protected virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
        protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
        protected virtual void OnDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);

        /// <summary>The user tapped this cell: raises Tapped.</summary>
        public void SendTapped() { if (IsEnabled) OnTapped(); }
        public void SendAppearing() { if (_appeared) return; _appeared = true; OnAppearing(); }
        public void SendDisappearing() { if (!_appeared) return; _appeared = false; OnDisappearing(); }
        /// <summary>
        /// This stub's ForceUpdateSize is empty, so the cell's row is never re-measured. In
        /// Xamarin.Forms the call asks the platform list to resize the row, which matters when the
        /// owning ListView has HasUnevenRows set.
        /// </summary>
        public void ForceUpdateSize() { }
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View _view;
        public View View
        {
            get => _view;
            set
            {
                if (_view == value) return;
                OnPropertyChanging(nameof(View));
                if (_view != null) RemoveLogicalChild(_view);
                _view = value;
                if (_view != null) AddLogicalChild(_view);
                OnPropertyChanged(nameof(View));
            }
        }
    }
}
