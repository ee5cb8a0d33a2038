/*
 * Builds, entirely in code, the view tree for one lobby entry: a two-row, two-column Grid whose
 * children are bound by property name to the entry's BindingContext. LoadDataTemplate first
 * resolves five converters through FindResource, then adds the children in order. FindResource
 * searches the objects in parentValues and then the current Application's resources, so every key
 * must be found somewhere or template creation fails. The cell holds two overlapping sets of
 * controls, one shown when IsTable is true and one when IsTourney is true. Both sets sit over a
 * shared background image, with a tap area on top that calls root.OnCloseTable.
 */
using System;
using System.Collections.Generic;
using BraroDex.LanguageHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Lobby {
    public partial class ActiveTablePage : ContentPage, IDisposable {
        private sealed partial class TableItemTemplate {
            /// <summary>
            /// Each call returns a new, unshared Grid, so every row gets its own controls and
            /// bindings. All five converters are looked up before any view is created, so a missing
            /// resource key throws before anything is built.
            /// </summary>
            internal object LoadDataTemplate() {
                IValueConverter sizeConverter = (IValueConverter)FindResource("DSFValueConvert");
                IValueConverter gameIdVisibilityConverter = (IValueConverter)FindResource("GameIdVisiblelityConverter");
                IValueConverter bigNumberConverter = (IValueConverter)FindResource("BigNumberToKMBConverter");
                IValueConverter currencyConverter = (IValueConverter)FindResource("CurrencyConverter");
                IValueConverter localDateTimeConverter = (IValueConverter)FindResource("LocalDateTimeConverter");

                // RowSpacing is zero, so the two rows touch and the children's small negative
                // margins are the only overlap between them.
                var grid = new Grid { RowSpacing = 0d };

                // Both rows bind the same GLTViewRHeight value through the same converter and "H"
                // parameter, so the two rows always get the same height.
                var firstRow = new RowDefinition();
                firstRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: sizeConverter, converterParameter: "H"));
                grid.RowDefinitions.Add(firstRow);
                var secondRow = new RowDefinition();
                secondRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: sizeConverter, converterParameter: "H"));
                grid.RowDefinitions.Add(secondRow);
                // Two star widths of 50 each split the available width equally. For example, a
                // 300-unit-wide cell gives two columns of 150.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d, GridUnitType.Star) });

                // This image is added first, so in the Grid's drawing order every later child
                // appears on top of it. It spans both rows and both columns to fill the whole
                // cell.
                var backgroundImage = new Image();
                Grid.SetRow(backgroundImage, 0);
                Grid.SetRowSpan(backgroundImage, 2);
                Grid.SetColumn(backgroundImage, 0);
                Grid.SetColumnSpan(backgroundImage, 2);
                backgroundImage.SetBinding(Image.SourceProperty, new Binding("ImageUrl"));
                backgroundImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("LTViewImgWidth", converter: sizeConverter, converterParameter: "W"));
                backgroundImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("LTViewImgHeight", converter: sizeConverter, converterParameter: "H"));
                grid.Children.Add(backgroundImage);

                // The table name occupies the top row across both columns. Its top margin of 20
                // pushes the text below the cell's upper edge.
                var tableNameLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize13,
                    Margin = new Thickness(0d, 20d, 0d, 0d)
                };
                Grid.SetRow(tableNameLabel, 0);
                Grid.SetColumn(tableNameLabel, 0);
                Grid.SetColumnSpan(tableNameLabel, 2);
                tableNameLabel.SetBinding(Label.TextProperty, new Binding("DisplayTableName"));
                tableNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                grid.Children.Add(tableNameLabel);

                // EndAndExpand places the blinds line at the bottom of row 0, below the table
                // name. The layout's visibility depends on GameID through the converter with
                // parameter "N". The label inside it also binds IsTable, so the text shows only
                // when both conditions hold.
                var blindsLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(blindsLayout, 0);
                Grid.SetColumn(blindsLayout, 0);
                Grid.SetColumnSpan(blindsLayout, 2);
                blindsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameID", converter: gameIdVisibilityConverter, converterParameter: "N"));
                var blindsLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize10
                };
                blindsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                var blindsText = new FormattedString();
                // The caption is resolved once, when the template is loaded, by calling the
                // translation markup extension directly. It is a plain Text value rather than a
                // binding, so it does not change afterwards.
                var blindsCaptionSpan = new Span {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "lblbtnBlinds" }).ProvideValue(null)
                };
                blindsText.Spans.Add(blindsCaptionSpan);
                var blindsValueSpan = new Span();
                // The converter runs before StringFormat. The Blinds value is first converted, and
                // the result is then prefixed with " : " to follow the caption.
                blindsValueSpan.SetBinding(Span.TextProperty, new Binding("Blinds", converter: bigNumberConverter, stringFormat: " : {0}"));
                blindsText.Spans.Add(blindsValueSpan);
                blindsLabel.FormattedText = blindsText;
                blindsLayout.Children.Add(blindsLabel);
                grid.Children.Add(blindsLayout);

                // This occupies the same spot as the blinds layout but uses converter parameter
                // "C". Whichever layouts the converter makes visible for a given GameID will draw
                // in that shared area.
                var feesLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(feesLayout, 0);
                Grid.SetColumn(feesLayout, 0);
                Grid.SetColumnSpan(feesLayout, 2);
                feesLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameID", converter: gameIdVisibilityConverter, converterParameter: "C"));
                var feesLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize10
                };
                feesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                var feesText = new FormattedString();
                // Unlike the blinds caption, this caption is a literal string and is not
                // translated.
                feesText.Spans.Add(new Span { Text = "Fees" });
                var feesValueSpan = new Span();
                feesValueSpan.SetBinding(Span.TextProperty, new Binding("CobraFees", converter: currencyConverter, stringFormat: ": {0}"));
                feesText.Spans.Add(feesValueSpan);
                feesLabel.FormattedText = feesText;
                feesLayout.Children.Add(feesLabel);
                grid.Children.Add(feesLayout);

                // The icon sits at the right edge of the left column and the player count at the
                // left edge of the right column, so together they meet at the cell's center. The
                // margin of top 5 and bottom -5 moves the icon down 5 units without changing its
                // net vertical space.
                var playersIcon = new Image {
                    Source = ImageSource.FromFile("IconUser"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0d, 5d, 0d, -5d)
                };
                Grid.SetRow(playersIcon, 1);
                Grid.SetColumn(playersIcon, 0);
                playersIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTInfoImgWidth", converter: sizeConverter, converterParameter: "W"));
                playersIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTInfoImgHeight", converter: sizeConverter, converterParameter: "H"));
                playersIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                grid.Children.Add(playersIcon);

                // The left margin of -5 pulls the count back toward the icon across the column
                // boundary. The top and bottom margins match the icon's so the two stay level.
                var playersLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize10,
                    Margin = new Thickness(-5d, 5d, 5d, -5d)
                };
                Grid.SetRow(playersLabel, 1);
                Grid.SetColumn(playersLabel, 1);
                // TotalPlayers is bound without a converter or format, so the label shows the
                // value's default string.
                playersLabel.SetBinding(Label.TextProperty, new Binding("TotalPlayers"));
                playersLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                grid.Children.Add(playersLabel);

                // The table and tournament game-type images are identical except for the flag that
                // controls their visibility. Each one appears only while its own IsTable or
                // IsTourney flag is true.
                var tableGameTypeImage = new Image {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d, 3d, 0d, -3.5d)
                };
                Grid.SetRow(tableGameTypeImage, 1);
                Grid.SetColumn(tableGameTypeImage, 0);
                Grid.SetColumnSpan(tableGameTypeImage, 2);
                tableGameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
                tableGameTypeImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTypeImgWidth", converter: sizeConverter, converterParameter: "W"));
                tableGameTypeImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTypeImgHeight", converter: sizeConverter, converterParameter: "H"));
                tableGameTypeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTable"));
                grid.Children.Add(tableGameTypeImage);

                // This label takes the table name's place in row 0 for tournament entries. Its top
                // margin is 18 instead of 20.
                var tournamentNameLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize13,
                    Margin = new Thickness(0d, 18d, 0d, 0d)
                };
                Grid.SetRow(tournamentNameLabel, 0);
                Grid.SetColumn(tournamentNameLabel, 0);
                Grid.SetColumnSpan(tournamentNameLabel, 2);
                tournamentNameLabel.SetBinding(Label.TextProperty, new Binding("DisplayTournamentName"));
                tournamentNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                grid.Children.Add(tournamentNameLabel);

                // This rounded box is a translucent strip behind the clock icon and level time in
                // row 1. It is drawn at 30% opacity with a 10-unit corner radius, and is inset 30
                // units from each side of the cell.
                var levelBackground = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = new Color(0.11372549086809158, 0.11372549086809158, 0.11372549086809158, 1d),
                    Opacity = 0.3d,
                    HeightRequest = 15d,
                    WidthRequest = 100d,
                    Margin = new Thickness(30d, 5d, 30d, -5d)
                };
                Grid.SetRow(levelBackground, 1);
                Grid.SetColumn(levelBackground, 0);
                Grid.SetColumnSpan(levelBackground, 2);
                // The corner radius is set through the plugin's bindable property with SetValue,
                // not as an initializer property.
                levelBackground.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 10d);
                levelBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                grid.Children.Add(levelBackground);

                // The clock icon is confined to column 0, so CenterAndExpand centers it within the
                // left half of the cell rather than across the whole cell.
                var clockIcon = new Image {
                    Source = ImageSource.FromFile("IconClock"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 14d,
                    WidthRequest = 14d,
                    Margin = new Thickness(0d, 5d, 0d, -5d)
                };
                Grid.SetRow(clockIcon, 1);
                Grid.SetColumn(clockIcon, 0);
                clockIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                grid.Children.Add(clockIcon);

                // This label spans both columns with margins of 10 on the left and 15 on the
                // right. That moves the center of its text 2.5 units left of the cell's center,
                // beside the clock icon.
                var levelTimeLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize10,
                    Margin = new Thickness(10d, 5d, 15d, -5d)
                };
                Grid.SetRow(levelTimeLabel, 1);
                Grid.SetColumn(levelTimeLabel, 0);
                Grid.SetColumnSpan(levelTimeLabel, 2);
                // The format appends the unit to the bound value, so a LevelTime of 15 displays as
                // "15 min".
                levelTimeLabel.SetBinding(Label.TextProperty, new Binding("LevelTime", stringFormat: "{0} min"));
                levelTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                grid.Children.Add(levelTimeLabel);

                var tourneyGameTypeImage = new Image {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d, 3d, 0d, -3.5d)
                };
                Grid.SetRow(tourneyGameTypeImage, 1);
                Grid.SetColumn(tourneyGameTypeImage, 0);
                Grid.SetColumnSpan(tourneyGameTypeImage, 2);
                tourneyGameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
                tourneyGameTypeImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTypeImgWidth", converter: sizeConverter, converterParameter: "W"));
                tourneyGameTypeImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTypeImgHeight", converter: sizeConverter, converterParameter: "H"));
                tourneyGameTypeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                grid.Children.Add(tourneyGameTypeImage);

                // Vertical alignment End puts the start time at the bottom of row 0. The margin of
                // top 4 and bottom -4 then moves it 4 units further down, toward row 1.
                var startTimeLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.End,
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize10,
                    Margin = new Thickness(0d, 4d, 0d, -4d)
                };
                Grid.SetRow(startTimeLabel, 0);
                Grid.SetColumn(startTimeLabel, 0);
                Grid.SetColumnSpan(startTimeLabel, 2);
                // The localDateTimeConverter runs first, and its result is placed after "Start
                // time:" with no space in between.
                startTimeLabel.SetBinding(Label.TextProperty, new Binding("ShowStartDateTime", converter: localDateTimeConverter, stringFormat: "Start time:{0}"));
                startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourney"));
                grid.Children.Add(startTimeLabel);

                // The close icon is fixed at 20 by 20 units, aligned to the right end of row 0,
                // and shown only while IsWatcher is true.
                var closeWatcherImage = new Image {
                    Source = ImageSource.FromFile("Close_watcher"),
                    WidthRequest = 20d,
                    HeightRequest = 20d,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(-5d, 0d, 5d, 0d)
                };
                Grid.SetRow(closeWatcherImage, 0);
                Grid.SetColumn(closeWatcherImage, 0);
                Grid.SetColumnSpan(closeWatcherImage, 2);
                closeWatcherImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWatcher"));
                grid.Children.Add(closeWatcherImage);

                // This transparent box has the same right alignment and margin as the close icon
                // but is larger, at 50 by 40. It therefore gives a bigger touch target centered
                // over the icon. It carries no IsVisible binding.
                var closeTapArea = new BoxView {
                    WidthRequest = 50d,
                    HeightRequest = 40d,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(-5d, 0d, 5d, 0d)
                };
                Grid.SetRow(closeTapArea, 0);
                Grid.SetColumn(closeTapArea, 0);
                Grid.SetColumnSpan(closeTapArea, 2);
                // The box is added last, so it lies above every other child in its area and
                // receives taps there. The Tapped handler receives the tapped box as its sender.
                var closeTap = new TapGestureRecognizer();
                // Every Grid built by this method subscribes the same root handler, so one
                // OnCloseTable method serves taps from all rows.
                closeTap.Tapped += root.OnCloseTable;
                closeTapArea.GestureRecognizers.Add(closeTap);
                grid.Children.Add(closeTapArea);

                return grid;
            }

            /// <summary>
            /// Each entry in parentValues is checked in order, and the first VisualElement or
            /// Application whose resource dictionary holds the key supplies the value. Objects of
            /// other types, and dictionaries that are null, are skipped.
            /// </summary>
            private object FindResource(string key) {
                foreach (object parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object elementValue))
                        return elementValue;
                    if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out object applicationValue))
                        return applicationValue;
                }
                // If no entry in parentValues holds the key, Application.Current's resources are
                // searched last. This lookup is skipped when there is no current application or it
                // has no resources.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object currentValue))
                    return currentValue;
                // An unresolved key raises KeyNotFoundException with the key in its message
                // instead of returning null, so callers' casts never see a null converter.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
