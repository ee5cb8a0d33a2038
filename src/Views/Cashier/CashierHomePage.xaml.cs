/*
 * Builds the history list's row template when the page is constructed, after InitializeComponent
 * has loaded the page. Each row is a one-row, four-column grid with labels bound to TYPE, Amount,
 * DATE and REFERENCE, plus a thin divider line underneath. The amount and date labels format their
 * values through converters read from the page's Resources, so those entries must be in place
 * before any row is created.
 */
using Xamarin.Forms;
using BraroDex.UtilityClasses;
using BraroDex.NativeControls;
using Rg.Plugins.Popup.Services;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using BraroDex.Views.ViewCheckInCheckOut;
using BraroDex.NativeControls.Sidebar;
using BraroDex.Database;
using BraroDex.Views.CommanPages;
using Xamarin.Essentials;
using BraroDex.Views.Cashier;
using BraroDex.Views.Controls;

namespace BraroDex.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        public CashierHomePage()
        {
            InitializeComponent();

            // This lambda runs each time the list creates a cell, so every row gets its own grid
            // and labels.
            lvwHistory.ItemTemplate = new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(2),
                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(60) }, new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) } },
                    RowDefinitions = {new RowDefinition { Height = new GridLength(55, GridUnitType.Star) }  }
                };
                
                Label lblType = new Label { TextColor = new Color(1, 1, 1, 1), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
               
                lblType.SetBinding(Label.TextProperty, "TYPE");
                lblType.FontSize= 11;
                grid.Children.Add(lblType, 0, 0);

                Label lblAmount = new Label { TextColor = new Color(1, 1, 1, 1), HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                lblAmount.SetBinding(Label.TextProperty, "Amount", converter: Resources["CurrencyConverter"] as CurrencyConverter);
                lblAmount.FontSize = 11;
                lblAmount.TextColor = new Color(1, 1, 1, 1);
                grid.Children.Add(lblAmount, 1, 0);

                Label lblDate = new Label {TextColor = new Color(1, 1, 1, 1), VerticalOptions = LayoutOptions.CenterAndExpand };
                // The converter runs first, then stringFormat applies. The result is a 12-hour
                // time with an AM/PM marker, and the escaped colon prints as a literal character.
                lblDate.SetBinding(Label.TextProperty, "DATE", converter: Resources["utcdateTimeToDateConverter"] as UTCDateTimeToDateConverter, stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}");
                lblDate.FontSize = 10;
                lblDate.TextColor = new Color(1, 1, 1, 1);
                grid.Children.Add(lblDate, 2, 0);

                // MaxLines caps long references at three lines so rows stay roughly the same
                // height.
                Label lblReference = new Label { TextColor = new Color(1, 1, 1, 1), MaxLines = 3, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                lblReference.SetBinding(Label.TextProperty, "REFERENCE");
                lblReference.FontSize = 10;
                lblReference.TextColor = new Color(1, 1, 1, 1);
                grid.Children.Add(lblReference, 3, 0);

                BoxView borderBV = new BoxView { HeightRequest = 1, Opacity = 0.7, BackgroundColor = Color.DarkSlateGray };
                // The divider is added without a column, so it starts at column 0. Spanning all
                // four columns stretches it across the row, and End pins it to the bottom edge
                // over the labels.
                borderBV.SetValue(Grid.ColumnSpanProperty, 4);
                borderBV.VerticalOptions = LayoutOptions.End;
                grid.Children.Add(borderBV);

                return new ViewCell { View = grid };
            });
        }

    }
}
