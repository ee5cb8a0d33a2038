/*
 * Builds the item template for the player hand history popup and keeps the popup open when its
 * background is tapped. Each row is a single 47-unit grid line split into six star-sized columns,
 * showing a position image, nickname, action image, action amount and remaining credit. These
 * controls bind to the PlayerPosition, Nickname, ActionType, ActionAmount and PlayerCurrentCredit
 * properties of the bound item. Converters are looked up by key through FindStaticResource, which
 * tries the page's own resources first and then the application-wide dictionary.
 */
using BraroDex.CocossharpGameTable.POPUPPAGES;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        // THIS PAGE USED FOR PLAYER HAND HISTORY
        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when the plugin reports a background tap.
            return false;
        }

        // One row of the hand history list: seat, nickname, action, amount and remaining credit.
        private DataTemplate CreatePlayerHandHistoryItemTemplate()
        {
            // The factory lambda runs once for each row that is created, so every row gets its own
            // controls and bindings, and converters are looked up at that time.
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(4)
                };

                var rowDefinition = new RowDefinition();
                // The 47-unit height is applied through BiDi.RowHeightProperty rather than through
                // the Height property.
                rowDefinition.SetValue(BiDi.RowHeightProperty, new GridLength(47));
                rowGrid.RowDefinitions.Add(rowDefinition);

                // The star weights 15, 35, 15, 15, 10 and 10 add up to 100, so each one is a
                // percentage of the row width; the nickname column gets 35 percent.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

                var positionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                Grid.SetRow(positionImage, 0);
                Grid.SetColumn(positionImage, 0);
                // The HHPlayerPosition converter turns the item's PlayerPosition value into the
                // image shown in the first column.
                positionImage.SetBinding(Image.SourceProperty,
                    new Binding("PlayerPosition", converter: (IValueConverter)FindStaticResource("HHPlayerPosition")));
                rowGrid.Children.Add(positionImage);

                var nicknameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = App.DefaultFontSize12
                };
                Grid.SetRow(nicknameLabel, 0);
                Grid.SetColumn(nicknameLabel, 1);
                // The nickname, amount and credit labels all take their text colour from
                // ActionType through the same HHWinnerTextColor converter, so the three change
                // colour together.
                nicknameLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHWinnerTextColor")));
                nicknameLabel.SetBinding(Label.TextProperty, new Binding("Nickname"));
                rowGrid.Children.Add(nicknameLabel);

                var actionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                Grid.SetRow(actionImage, 0);
                Grid.SetColumn(actionImage, 2);
                actionImage.SetBinding(Image.SourceProperty,
                    new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHPlayerAction")));
                rowGrid.Children.Add(actionImage);

                var actionAmountLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = App.DefaultFontSize12
                };
                Grid.SetRow(actionAmountLabel, 0);
                Grid.SetColumn(actionAmountLabel, 3);
                // Spanning two columns from column 3 covers columns 3 and 4, which is 25 percent
                // of the width.
                Grid.SetColumnSpan(actionAmountLabel, 2);
                // StringFormat is applied to the converter's output, so a numeric result of 3.456
                // shows as 3.46, while a string result passes through unchanged.
                actionAmountLabel.SetBinding(Label.TextProperty,
                    new Binding("ActionAmount", converter: (IValueConverter)FindStaticResource("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                actionAmountLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHWinnerTextColor")));
                rowGrid.Children.Add(actionAmountLabel);

                var currentCreditLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0),
                    FontSize = App.DefaultFontSize12
                };
                Grid.SetRow(currentCreditLabel, 0);
                Grid.SetColumn(currentCreditLabel, 4);
                // This span covers columns 4 and 5, so column 4 is shared with the amount label.
                // EndAndExpand pushes the credit text to the right edge.
                Grid.SetColumnSpan(currentCreditLabel, 2);
                currentCreditLabel.SetBinding(Label.TextProperty,
                    new Binding("PlayerCurrentCredit", converter: (IValueConverter)FindStaticResource("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                currentCreditLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: (IValueConverter)FindStaticResource("HHWinnerTextColor")));
                rowGrid.Children.Add(currentCreditLabel);

                return rowGrid;
            });
        }

        private object FindStaticResource(string key)
        {
            // A key found in the page's own Resources takes precedence over the application-wide
            // entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the key is also
            // absent here, so a misspelled converter key fails when the row is built.
            return Application.Current.Resources[key];
        }
    }
}
