/*
 * Builds in code the row template for a hand list. Each call creates a ViewCell whose one-row grid
 * shows the hand id, the winner's name, the pot and up to seven card images. The views bind to the
 * row item's properties through converters, which FindConverter takes from root's resources or
 * else from the application's resources.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.LanguageHelpers;
using BraroDex.Popups;
using Rg.Plugins.Popup.Extensions;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : PopupPage
    {
        private sealed partial class HandDetailTemplate
        {
            /// <summary>
            /// Every call returns a new cell with its own views and bindings. No binding names a
            /// Source, so each one reads from the cell's BindingContext, which is the row item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                // Each created cell gets its own subscription to root's Cell_OnAppearing.
                viewCell.Appearing += root.Cell_OnAppearing;

                Grid grid = new Grid
                {
                    RowSpacing = 0d,
                    ColumnSpacing = 0d
                };
                // The star widths split the row 20:25:20:42 (107 parts). On a 321-unit width that
                // gives columns of 60, 75, 60 and 126.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42, GridUnitType.Star) });
                // One fixed 40-unit row, so every cell has the same height.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                Label handLabel = new Label
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(4d, 0d, 2d, 0d),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                Grid.SetRow(handLabel, 0);
                Grid.SetColumn(handLabel, 0);
                handLabel.SetBinding(Label.TextProperty, new Binding("HandID"));
                grid.Children.Add(handLabel);

                Label winnerLabel = new Label
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0d, 0d, 2d, 0d),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                Grid.SetRow(winnerLabel, 0);
                Grid.SetColumn(winnerLabel, 1);
                winnerLabel.SetBinding(Label.TextProperty, new Binding("WinnerName"));
                grid.Children.Add(winnerLabel);

                Label potLabel = new Label
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0d, 0d, 2d, 0d),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                Grid.SetRow(potLabel, 0);
                Grid.SetColumn(potLabel, 2);
                // The StringFormat is applied to the converter's output. A numeric result such as
                // 3.14159 shows as 3.14, and a string result passes through unchanged.
                potLabel.SetBinding(Label.TextProperty, new Binding("PotValue",
                    converter: FindConverter("BigNumberToKMBConverter"),
                    stringFormat: "{0:0.##}"));
                grid.Children.Add(potLabel);

                StackLayout cardsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 1d,
                    FlowDirection = FlowDirection.MatchParent,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(cardsLayout, 0);
                Grid.SetColumn(cardsLayout, 3);

                // The first two cards are always shown; the rest only when the hand has them.
                for (int index = 0; index < 7; index++)
                {
                    // The card position, as "0" to "6", tells each converter which card of
                    // WinnerCards this image is for.
                    string parameter = index.ToString();
                    Image card = new Image
                    {
                        HeightRequest = 20d,
                        WidthRequest = 15d,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    };
                    // Every image binds to the whole WinnerCards value; only the parameter differs
                    // between the seven images.
                    card.SetBinding(Image.SourceProperty, new Binding("WinnerCards",
                        converter: FindConverter("HHFaceCards"),
                        converterParameter: parameter));
                    // Positions 0 and 1 get no visibility binding, so they keep the default
                    // IsVisible of true.
                    if (index >= 2)
                    {
                        card.SetBinding(VisualElement.IsVisibleProperty, new Binding("WinnerCards",
                            converter: FindConverter("HHFaceCardsVisibility"),
                            converterParameter: parameter));
                    }
                    cardsLayout.Children.Add(card);
                }

                grid.Children.Add(cardsLayout);
                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Looks up a converter by resource key on each call, so every binding of every cell
            /// does a fresh lookup.
            /// </summary>
            private IValueConverter FindConverter(string key)
            {
                object value;
                // The checks on root and root.Resources send the lookup to the application's
                // resources when either is null. They also do so when the key is absent.
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    // This is a direct cast, so a resource that is not an IValueConverter throws
                    // InvalidCastException.
                    return (IValueConverter)value;
                }
                return (IValueConverter)Application.Current.Resources[key];
            }
        }
    }
}
