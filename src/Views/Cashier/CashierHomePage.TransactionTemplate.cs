/*
 * Builds, in code, the row layout for the cashier page's transaction list: each item shows a date
 * over a background image, then its amount, type and reference, in white text.
 * CreateTransactionTemplate wraps CreateTransactionCell as a factory, so a fresh cell is built
 * whenever the list asks the template for one. The date and amount bindings get their converters
 * from FindConverter, which looks in page resources and then in application resources.
 */
using BraroDex.ViewModels.Cashier;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        private DataTemplate CreateTransactionTemplate()
        {
            // Passing the method as a factory delegate means each created cell gets its own Grid
            // and labels rather than sharing one view tree.
            return new DataTemplate(CreateTransactionCell);
        }

        private ViewCell CreateTransactionCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            // The star weights 1, 20, 32, 15, 31 and 1 add up to 100, so each column takes that
            // percentage of the row width; on a 1000-unit-wide row the amount column gets 320 and
            // the two outer 1-star columns act as 10-unit side margins.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // One row of fixed height 130 holds every cell element, so all rows in the list are
            // the same height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(130) });

            var dateBackground = new Image
            {
                Source = "date_bg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 500,
                HeightRequest = 90
            };
            Grid.SetRow(dateBackground, 0);
            Grid.SetColumn(dateBackground, 1);
            // The image is added before the date label in the same column, and later children draw
            // on top, so the label text sits over the background.
            grid.Children.Add(dateBackground);

            var dateLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // Binding paths are matched against property names on each item's binding context; if
            // FindConverter returns null, the binding has no converter and the raw value is shown.
            dateLabel.SetBinding(Label.TextProperty, new Binding("DATE", converter: FindConverter("dateTimeToDateConverter")));
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 1);
            grid.Children.Add(dateLabel);

            var amountLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: FindConverter("CurrencyConverter")));
            Grid.SetRow(amountLabel, 0);
            Grid.SetColumn(amountLabel, 2);
            grid.Children.Add(amountLabel);

            var typeLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            typeLabel.SetBinding(Label.TextProperty, new Binding("TYPE"));
            Grid.SetRow(typeLabel, 0);
            Grid.SetColumn(typeLabel, 3);
            grid.Children.Add(typeLabel);

            var referenceLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            referenceLabel.SetBinding(Label.TextProperty, new Binding("REFERENCE"));
            Grid.SetRow(referenceLabel, 0);
            Grid.SetColumn(referenceLabel, 4);
            grid.Children.Add(referenceLabel);

            return new ViewCell { View = grid };
        }

        private IValueConverter FindConverter(string key)
        {
            object value;
            // Page-level resources are checked first, so a converter defined on the page shadows
            // one with the same key in the application resources.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            // Reached when neither dictionary has the key; an entry that is not an IValueConverter
            // also yields null through the as casts above.
            return null;
        }
    }
}
