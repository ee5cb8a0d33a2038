/*
 * Builds one lobby list item in code: a two-row, two-column grid with a game background image
 * behind everything, the table name and either a blinds or a fees line in the top row, and a
 * player icon, player count and game-type icon in the bottom row. Sizes, images and visibility
 * come from bindings on the item's properties, passed through converters that FindConverter looks
 * up by key. Margins vary by platform through PlatformThickness and, for the table name, by phone
 * or tablet.
 */
using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby
{
    public partial class NewGameLobby
    {
        /// <summary>
        /// Each call builds a new element tree and returns it as object. Every binding except the
        /// player icon's has no source, so it resolves against the binding context given to the
        /// grid, which its children inherit.
        /// </summary>
        private object LoadDataTemplate()
        {
            var grid = new Grid();

            var firstRow = new RowDefinition();
            // Both rows bind the same property with the same converter and parameter, so they
            // always get equal heights. If the key is not found, the converter is null and the raw
            // value reaches HeightProperty unconverted.
            firstRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
            grid.RowDefinitions.Add(firstRow);

            var secondRow = new RowDefinition();
            secondRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
            grid.RowDefinitions.Add(secondRow);

            // Equal star weights split the width in half: a 300-unit-wide item gives each column
            // 150.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            // Background picture of the game
            var backgroundImage = new Image();
            Grid.SetRow(backgroundImage, 0);
            // Spanning both rows and both columns puts the image under the whole item, and because
            // it is added first, the children added after it are drawn on top of it.
            Grid.SetRowSpan(backgroundImage, 2);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 2);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding("GameID", converter: FindConverter("GameIDToGameBGImageConverter")));
            backgroundImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("LTViewImgWidth", converter: FindConverter("DSFValueConvert"), converterParameter: "W"));
            backgroundImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("LTViewImgHeight", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
            grid.Children.Add(backgroundImage);

            // Table name
            var tableNameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android
                    ? (Thickness)new OnIdiom<Thickness> { Tablet = new Thickness(40, 28, 40, 0), Phone = new Thickness(40, 16, 40, 0) }
                    : default(Thickness)
            };
            // Shares the top row with the blinds and fees labels but aligns its text to the top,
            // while those align to the bottom, so they sit at opposite edges of the same cell.
            Grid.SetRow(tableNameLabel, 0);
            Grid.SetColumn(tableNameLabel, 0);
            Grid.SetColumnSpan(tableNameLabel, 2);
            var tableNameSpan = new Span
            {
                FontFamily = "RobotoRegular",
                FontSize = App.DefaultFontSize16,
                TextColor = Color.White
            };
            tableNameSpan.SetBinding(Span.TextProperty, new Binding("TableName"));
            var tableNameText = new FormattedString();
            tableNameText.Spans.Add(tableNameSpan);
            tableNameLabel.FormattedText = tableNameText;
            grid.Children.Add(tableNameLabel);

            // Blinds
            var blindsLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 6, 0, -6),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize13
            };
            Grid.SetRow(blindsLabel, 0);
            Grid.SetColumn(blindsLabel, 0);
            Grid.SetColumnSpan(blindsLabel, 2);
            // Blinds and fees occupy the same cell with the same alignment. Which of them shows is
            // decided by the visibility converter applied to GameID, called with "N" here and "C"
            // for fees.
            blindsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameID", converter: FindConverter("GameIdVisiblelityConverter"), converterParameter: "N"));
            var blindsCaptionSpan = new Span
            {
                Text = (string)new TranslateExtension { Text = "lblbtnBlinds" }.ProvideValue(null)
            };
            var blindsValueSpan = new Span();
            // The format is applied to the converter's output, so a converted value of "1.5K"
            // becomes " : 1.5K", which follows the caption span on the same line.
            blindsValueSpan.SetBinding(Span.TextProperty, new Binding("Blinds", converter: FindConverter("BigNumberToKMBConverter"), stringFormat: " : {0}"));
            var blindsText = new FormattedString();
            blindsText.Spans.Add(blindsCaptionSpan);
            blindsText.Spans.Add(blindsValueSpan);
            blindsLabel.FormattedText = blindsText;
            grid.Children.Add(blindsLabel);

            // Fees
            var feesLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 6, 0, -6),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize13
            };
            Grid.SetRow(feesLabel, 0);
            Grid.SetColumn(feesLabel, 0);
            Grid.SetColumnSpan(feesLabel, 2);
            feesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameID", converter: FindConverter("GameIdVisiblelityConverter"), converterParameter: "C"));
            var feesSpan = new Span
            {
                FontFamily = "RobotoRegular",
                FontSize = App.DefaultFontSize13,
                TextColor = Color.White,
                FontAttributes = FontAttributes.None
            };
            // The currency converter's output fills the placeholder, so a converted "$2" is shown
            // as "Fees: $2".
            feesSpan.SetBinding(Span.TextProperty, new Binding("CobraFees", converter: FindConverter("CurrencyConverter"), stringFormat: "Fees: {0}"));
            var feesText = new FormattedString();
            feesText.Spans.Add(feesSpan);
            feesLabel.FormattedText = feesText;
            grid.Children.Add(feesLabel);

            // Player icon
            var userImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = PlatformThickness(new Thickness(0, 1, 0, 0), new Thickness(0, 5, 0, 0))
            };
            // Right-aligned in the left column, it meets the player count, which is left-aligned
            // in the right column, at the grid's vertical centre line.
            Grid.SetRow(userImage, 1);
            Grid.SetColumn(userImage, 0);
            // Path "." with an explicit source binds to the source object itself, so this icon
            // does not depend on the item's binding context.
            userImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
            userImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTInfoImgWidth", converter: FindConverter("DSFValueConvert"), converterParameter: "W"));
            userImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTInfoImgHeight", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
            grid.Children.Add(userImage);

            // Player count
            var playersLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromRgb(97, 255, 0),
                FontSize = App.DefaultFontSize10,
                Margin = PlatformThickness(new Thickness(0, 2, 0, 0), new Thickness(-5, 6, 5, 0))
            };
            Grid.SetRow(playersLabel, 1);
            Grid.SetColumn(playersLabel, 1);
            // Shown as delivered, with no converter or format.
            playersLabel.SetBinding(Label.TextProperty, new Binding("TotalPlayers"));
            grid.Children.Add(playersLabel);

            // Game type icon
            var gameTypeImage = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3, 0, -3)
            };
            Grid.SetRow(gameTypeImage, 1);
            Grid.SetColumn(gameTypeImage, 0);
            Grid.SetColumnSpan(gameTypeImage, 2);
            // Centred across both columns of the bottom row, so it lands between the player icon
            // and the count.
            gameTypeImage.SetBinding(Image.SourceProperty, new Binding("GameID", converter: FindConverter("GameIDToGameTypeIconConverter")));
            gameTypeImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTypeImgWidth", converter: FindConverter("DSFValueConvert"), converterParameter: "W"));
            gameTypeImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTypeImgHeight", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
            grid.Children.Add(gameTypeImage);

            return grid;
        }

        /// <summary>
        /// Looks in the page's own resources first and then in the application's. The first
        /// dictionary containing the key wins: if that entry is not an IValueConverter, the result
        /// is null and the application dictionary is not checked.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            // A null result leaves the binding without a converter.
            return null;
        }

        /// <summary>
        /// Chooses mobile on iOS and Android and uwp on UWP. Any other platform gets a zero
        /// Thickness.
        /// </summary>
        private static Thickness PlatformThickness(Thickness mobile, Thickness uwp)
        {
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                return mobile;
            }
            if (Device.RuntimePlatform == Device.UWP)
            {
                return uwp;
            }
            return default(Thickness);
        }
    }
}
