/*
 * Builds in code a cell with a two-row grid. Row 0 shows a status label, five images, a second
 * label and an amount. Row 1 repeats each item of the bound GHH collection with the template from
 * CreatePlayerHandHistoryItemTemplate. The elements bind to GameStatus, ActionValues, ActionAmount
 * or GHH on the cell's binding context, and FindConverter looks up their converters by key. Each
 * call creates a fresh grid and cell.
 */
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\CocossharpGameTable\\POPUPPAGES\\PlayerHandHistory.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : global::Rg.Plugins.Popup.Pages.PopupPage, global::System.IDisposable {
        
        private object LoadHandHistoryTemplate() {
            var grid = new Grid {
                Padding = new Thickness(0d),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Twelve star columns whose weights sum to 100, so each weight is a percentage of the
            // width: column 1 gets 24%, while the 1-weight columns 0, 5, 7 and 11 get 1% each.
            foreach (var width in new[] { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 }) {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }

            var actions = new BraroDex.CustomControls.RepeaterView { IsVisible = true };
            Grid.SetRow(actions, 1);
            Grid.SetColumn(actions, 1);
            // Starting at column 1 and spanning 11 reaches the last column, so only the 1% column
            // 0 is left out; the row-0 background uses the same span.
            Grid.SetColumnSpan(actions, 11);
            actions.SetBinding(BraroDex.CustomControls.RepeaterView.ItemsSourceProperty, new Binding("GHH"));
            actions.SetValue(BraroDex.CustomControls.RepeaterView.NoOfColumnsProperty, "1");
            // Each GHH item is laid out in a single column with the template that
            // CreatePlayerHandHistoryItemTemplate returns.
            actions.SetValue(BraroDex.CustomControls.RepeaterView.ItemTemplateProperty, CreatePlayerHandHistoryItemTemplate());
            grid.Children.Add(actions);

            // Added before the row-0 labels and images so that they draw over it. It shares the
            // HHHidePreflop converter and parameter "0" with the amount label, so both show or
            // hide together.
            var background = new BoxView { BackgroundColor = Color.FromRgb(38, 38, 50) };
            Grid.SetRow(background, 0);
            Grid.SetColumn(background, 1);
            Grid.SetColumnSpan(background, 11);
            background.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: FindConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(background);

            var status = new Label {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize13,
                Margin = new Thickness(5d, 0d, 0d, 0d)
            };
            Grid.SetRow(status, 0);
            Grid.SetColumn(status, 1);
            Grid.SetColumnSpan(status, 3);
            status.SetBinding(Label.TextProperty, new Binding("GameStatus", converter: FindConverter("HHGameStatus")));
            grid.Children.Add(status);

            // Local helper that adds to the captured grid; every image binds the same ActionValues
            // and passes its own index, "0" to "4", as the converter parameter.
            void AddFaceCard(int column, string cardIndex, LayoutOptions horizontalOptions) {
                var card = new Image {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = horizontalOptions
                };
                Grid.SetRow(card, 0);
                Grid.SetColumn(card, column);
                card.SetValue(BiDi.HeightProperty, 143d);
                card.SetValue(BiDi.WidthProperty, 102d);
                card.SetBinding(Image.SourceProperty, new Binding("ActionValues", converter: FindConverter("HHFaceCards"), converterParameter: cardIndex));
                grid.Children.Add(card);
            }

            AddFaceCard(2, "0", LayoutOptions.Center);
            AddFaceCard(3, "1", LayoutOptions.Center);
            AddFaceCard(4, "2", LayoutOptions.Center);
            // The last two images use Start rather than Center and sit in columns 6 and 8,
            // skipping the narrow columns 5 and 7.
            AddFaceCard(6, "3", LayoutOptions.Start);
            AddFaceCard(8, "4", LayoutOptions.Start);

            var handStrength = new Label {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromRgb(240, 240, 30),
                FontSize = App.DefaultFontSize10,
                Margin = new Thickness(5d, 0d, 0d, 0d),
                LineBreakMode = LineBreakMode.CharacterWrap
            };
            Grid.SetRow(handStrength, 0);
            Grid.SetColumn(handStrength, 3);
            // Columns 3 to 8 overlap the images in columns 3, 4, 6 and 8; the label's visibility
            // comes from the HHHandStrength converter on the same ActionValues it displays.
            Grid.SetColumnSpan(handStrength, 6);
            handStrength.SetBinding(Label.TextProperty, new Binding("ActionValues"));
            handStrength.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionValues", converter: FindConverter("HHHandStrength")));
            grid.Children.Add(handStrength);

            var amount = new Label {
                Margin = new Thickness(0d, 0d, 5d, 0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12
            };
            Grid.SetRow(amount, 0);
            Grid.SetColumn(amount, 9);
            Grid.SetColumnSpan(amount, 2);
            // The format 0.## rounds to two places and drops trailing zeros: 12.0 shows 12, 12.5
            // shows 12.5 and 3.456 shows 3.46.
            amount.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
            amount.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: FindConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(amount);

            // The grid is wrapped in a NativeViewCell and returned as object.
            var cell = new BraroDex.NativeControls.NativeViewCell();
            cell.View = grid;
            return cell;
        }
        
        /// <summary>
        /// Page resources are searched first, so a page-level entry overrides one with the same key
        /// in Application.Current.Resources; a found value that is not an IValueConverter makes the
        /// cast throw.
        /// </summary>
        private IValueConverter FindConverter(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return (IValueConverter)value;
            }
            return (IValueConverter)Application.Current.Resources[key];
        }
        
    }
}
