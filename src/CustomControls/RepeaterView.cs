/*
 * Rebuilds the grid from scratch whenever ItemsSource, ItemTemplate or NoOfColumns changes, or the
 * current source raises CollectionChanged. Assigning a new ItemsSource moves the CollectionChanged
 * subscription from the old collection to the new one before repopulating, so only the current
 * source triggers updates. Populate clears children and definitions, adds equal star-width
 * columns, then places items row by row, adding one auto-height row each time a row begins.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.CustomControls
{
    /// <summary>
    /// Lays out one view per item of ItemsSource, made from ItemTemplate, in NoOfColumns columns.
    /// </summary>
    public class RepeaterView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, BindingMode.OneWay, null, OnItemsChanged);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, BindingMode.OneWay, null, OnLayoutChanged);

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Held as text and parsed on every Populate; unparsable text or a value below 1 yields a
        /// single column.
        /// </summary>
        public static readonly BindableProperty NoOfColumnsProperty =
            BindableProperty.Create(nameof(NoOfColumns), typeof(string), typeof(RepeaterView), "1", BindingMode.OneWay, null, OnLayoutChanged);

        public string NoOfColumns
        {
            get { return (string)GetValue(NoOfColumnsProperty); }
            set { SetValue(NoOfColumnsProperty, value); }
        }

        public RepeaterView()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
        }

        private static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RepeaterView objRepeater = (RepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                // Without unhooking, a replaced collection would keep rebuilding this grid from
                // the new source whenever it changed.
                oldCollection.CollectionChanged -= objRepeater.ItemsSource_CollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += objRepeater.ItemsSource_CollectionChanged;
            }
            objRepeater.Populate();
        }

        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RepeaterView)bindable).Populate();
        }

        /// <summary>
        /// Every kind of change, even a single add, rebuilds all item views, so cost grows with the
        /// item count.
        /// </summary>
        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        private void Populate()
        {
            try
            {
                // Clearing first means a null source or template leaves an empty grid rather than
                // stale items.
                Children.Clear();
                RowDefinitions.Clear();
                ColumnDefinitions.Clear();
                if (ItemsSource == null || ItemTemplate == null)
                {
                    return;
                }
                int columns = 1;
                // TryParse writes 0 on failure, overwriting the initial 1, which is why the check
                // below is required: "abc" gives 0 and then 1, "3" gives 3.
                int.TryParse(NoOfColumns, out columns);
                if (columns < 1)
                {
                    columns = 1;
                }
                for (int column = 0; column < columns; column++)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }
                int index = 0;
                foreach (object item in ItemsSource)
                {
                    object content = ItemTemplate.CreateContent();
                    // A template may yield a ViewCell, whose View is used, or a View directly;
                    // anything else is skipped without advancing index, so the next item fills its
                    // slot.
                    View itemView = content is ViewCell objCell ? objCell.View : content as View;
                    if (itemView == null)
                    {
                        continue;
                    }
                    itemView.BindingContext = item;
                    // With 3 columns, items 0 to 2 fill row 0 at columns 0 to 2, and item 3
                    // reaches index 3, a multiple of 3, so it starts row 1 at column 0.
                    if (index % columns == 0)
                    {
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }
                    Grid.SetRow(itemView, index / columns);
                    Grid.SetColumn(itemView, index % columns);
                    Children.Add(itemView);
                    index++;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, leaving the items placed so far in the grid.
                ModCommon.TraceLog("Error RepeaterView-Populate " + ex.Message);
            }
        }
    }
}
