// Stand-in for DLToolkit.Forms.Controls (FlowListView): a ListView whose items are laid out in columns of FlowColumnTemplate.
using System;
using System.Collections;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        /// <summary>Called once at start-up by the app; nothing to register here.</summary>
        public static void Init()
        {
        }

        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null);

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null);

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1);

        /// <summary>The items, one per cell; FlowColumnCount of them stand in a row.</summary>
        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        /// <summary>The template of one item's cell (its BindingContext is the item).</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        /// <summary>Scrolls to an item; there is no viewport here, so nothing moves.</summary>
        public void FlowScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        /// <summary>Host hook: the phone taps one item of FlowItemsSource.</summary>
        public void NotifyFlowItemTapped(object item)
        {
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item));
        }
    }
}
