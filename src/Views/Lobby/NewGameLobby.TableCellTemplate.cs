/*
 * Builds the visual tree for one row of the new-game lobby table: a ripple cell holding a
 * five-column, two-row grid whose children bind to the row's item by property name.
 * LoadDataTemplate assembles the row, CreateInfoIcon and CreateSpanLabel produce the repeated
 * pieces, and every converter comes from FindConverter, which looks the key up through
 * FindResource. Lookup order is the parentValues elements first, then the application resources,
 * so a missing key yields a null converter rather than an exception.
 */
using System;

using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby {
	public partial class NewGameLobby : ContentPage, IDisposable {
		private sealed partial class TableCellTemplate {
			/// <summary>
			/// Each call creates a new, independent cell and grid, and every binding created here
			/// uses the item's BindingContext unless a source is given explicitly.
			/// </summary>
			internal object LoadDataTemplate() {
				var cell = new RippleViewCell();

				var grid = new Grid {
					RowSpacing = 1d,
					ColumnSpacing = 0d,
					BackgroundColor = Color.Transparent,
					Margin = new Thickness(2d, 4d, 2d, 4d)
				};
				// The five star widths add up to 116, and each column gets its share of the row
				// width. On a 348-unit row the columns come out as 111, 42, 81, 60 and 54 units.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(37, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) });

				var firstRow = new RowDefinition();
				// Both row heights come from the item, not from constants. The "H" or "W"
				// parameter passed to the converter here and below is handed to it unchanged, and
				// the converter decides what to do with it.
				firstRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLListR1Height", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
				grid.RowDefinitions.Add(firstRow);
				var secondRow = new RowDefinition();
				secondRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLListR2Height", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
				grid.RowDefinitions.Add(secondRow);

				// Row background
				var background = new Image {
					Aspect = Aspect.Fill,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(background, 0);
				Grid.SetRow(background, 0);
				// With path "." and an explicit source, the image shows the newrowbg object itself
				// whatever the row's item is.
				background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
				// The background spans both rows and all five columns. It is added to the grid
				// first so that every later child is drawn above it.
				Grid.SetRowSpan(background, 2);
				Grid.SetColumnSpan(background, 5);
				grid.Children.Add(background);

				// Table name
				var tableName = new Label {
					LineBreakMode = LineBreakMode.TailTruncation,
					FontSize = App.DefaultFontSize14,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(10d, 5d, 0d, 0d)
				};
				Grid.SetRow(tableName, 0);
				Grid.SetColumn(tableName, 0);
				tableName.SetBinding(Label.TextProperty, new Binding("TableName"));
				// The colour comes from the item's ColorCode run through the TableNameColor
				// converter. If that key is not found, the raw ColorCode value is bound instead.
				tableName.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TableNameColor")));
				grid.Children.Add(tableName);

				// Game type icon
				var gameTypeIcon = new Image {
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(gameTypeIcon, 0);
				// The icon spans both rows so that it is centred vertically across the whole row,
				// not only the name line.
				Grid.SetRowSpan(gameTypeIcon, 2);
				Grid.SetColumn(gameTypeIcon, 1);
				gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID", converter: FindConverter("GameIDToGameTypeIconConverter")));
				gameTypeIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTypeImgWidth", converter: FindConverter("DSFValueConvert"), converterParameter: "W"));
				gameTypeIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTypeImgHeight", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
				grid.Children.Add(gameTypeIcon);

				// Table feature badges
				var badges = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 5d,
					Margin = new Thickness(10d, -5d, 0d, 5d),
					FlowDirection = FlowDirection.MatchParent
				};
				Grid.SetRow(badges, 1);
				Grid.SetColumn(badges, 0);
				// Badges appear left to right in the order they are added here, which is reversed
				// under a right-to-left flow direction. Each badge shows or hides through its own
				// boolean property on the item.
				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_Badbeat, "IsBadBeatJackpot"));
				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_Private, "IsPassword"));
				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_Anonymous, "IsAnonymous"));
				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_Runittwice, "IsRITTable"));
				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_Fast, "IsFast"));
				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_Turbo, "IsTourbo"));
				// A null visibility path leaves this icon permanently visible, so the waiting
				// indicator and the count after it always appear.
				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_Waiting, null));

				var waitingPlayers = new Label {
					TextColor = Color.FromRgb(157, 183, 215),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					FontSize = App.DefaultFontSize13
				};
				waitingPlayers.SetBinding(Label.TextProperty, new Binding("WaitingPlrs"));
				badges.Children.Add(waitingPlayers);

				badges.Children.Add(CreateInfoIcon(AnimationCLS.Image_BombPot, "IsBombPot"));
				grid.Children.Add(badges);

				// Blinds
				var blindsGrid = new Grid {
					ColumnDefinitions = new ColumnDefinitionCollection {
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					},
					ColumnSpacing = 5d,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(blindsGrid, 0);
				Grid.SetRowSpan(blindsGrid, 2);
				Grid.SetColumn(blindsGrid, 2);
				// Blinds and min/max (columns 2 and 3) share their cells with the fees group,
				// which spans columns 2–3. The groups differ only in the "N" or "C" parameter
				// passed to the same visibility converter.
				blindsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameID", converter: FindConverter("GameIdVisiblelityConverter"), converterParameter: "N"));
				var blindsSpan = new Span {
					FontFamily = "RobotoRegular",
					FontSize = App.DefaultFontSize13,
					TextColor = Color.White,
					FontAttributes = FontAttributes.None
				};
				// The stringFormat is applied to whatever value the BigNumberToKMBConverter
				// returns.
				blindsSpan.SetBinding(Span.TextProperty, new Binding("Blinds", converter: FindConverter("BigNumberToKMBConverter"), stringFormat: "{0:F2}"));
				blindsGrid.Children.Add(CreateSpanLabel(blindsSpan));
				grid.Children.Add(blindsGrid);

				// Min / max buy-in
				var minMaxGrid = new Grid {
					ColumnSpacing = 5d,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(minMaxGrid, 0);
				Grid.SetRowSpan(minMaxGrid, 2);
				Grid.SetColumn(minMaxGrid, 3);
				minMaxGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameID", converter: FindConverter("GameIdVisiblelityConverter"), converterParameter: "N"));
				var minMaxSpan = new Span {
					FontFamily = "RobotoRegular",
					FontAttributes = FontAttributes.None,
					FontSize = App.DefaultFontSize13,
					TextColor = Color.White
				};
				minMaxSpan.SetBinding(Span.TextProperty, new Binding("MinMax", converter: FindConverter("BigNumberToKMBConverter")));
				minMaxGrid.Children.Add(CreateSpanLabel(minMaxSpan));
				grid.Children.Add(minMaxGrid);

				// Fees
				var feesGrid = new Grid {
					ColumnDefinitions = new ColumnDefinitionCollection {
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					},
					ColumnSpacing = 4d,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(feesGrid, 0);
				Grid.SetRowSpan(feesGrid, 2);
				Grid.SetColumn(feesGrid, 2);
				Grid.SetColumnSpan(feesGrid, 2);
				// Fees use the "C" parameter where blinds and min/max use "N". Whether one or both
				// groups show depends on the converter's result for the item's GameID.
				feesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameID", converter: FindConverter("GameIdVisiblelityConverter"), converterParameter: "C"));
				var feesSpan = new Span {
					FontFamily = "RobotoRegular",
					FontSize = App.DefaultFontSize13,
					TextColor = Color.White,
					FontAttributes = FontAttributes.None
				};
				// The currency-converted CobraFees value is inserted into the "Fees: {0}" format.
				feesSpan.SetBinding(Span.TextProperty, new Binding("CobraFees", converter: FindConverter("CurrencyConverter"), stringFormat: "Fees: {0}"));
				feesGrid.Children.Add(CreateSpanLabel(feesSpan));
				grid.Children.Add(feesGrid);

				// Seat fill
				var seatProgress = new NativeProgressbar();
				Grid.SetRow(seatProgress, 0);
				Grid.SetRowSpan(seatProgress, 2);
				Grid.SetColumn(seatProgress, 4);
				// The progress bar's maximum and current value both come from the item, so its
				// fill is AvlPlayers relative to Maxplayers.
				seatProgress.SetBinding(NativeProgressbar.MaxValueProperty, new Binding("Maxplayers"));
				seatProgress.SetBinding(NativeProgressbar.ProgressValueProperty, new Binding("AvlPlayers"));
				grid.Children.Add(seatProgress);

				var totalPlayersSpan = new Span {
					FontFamily = "RobotoRegular",
					FontSize = App.DefaultFontSize12,
					FontAttributes = FontAttributes.Bold
				};
				totalPlayersSpan.SetBinding(Span.TextProperty, new Binding("TotalPlayers"));
				var totalPlayers = CreateSpanLabel(totalPlayersSpan);
				Grid.SetRow(totalPlayers, 0);
				Grid.SetRowSpan(totalPlayers, 2);
				Grid.SetColumn(totalPlayers, 4);
				// The label is added after the progress bar in the same cell, so it is drawn on
				// top of it. Its appearance comes from a dynamic resource style rather than from
				// properties set in code.
				totalPlayers.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
				grid.Children.Add(totalPlayers);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Binds the image to the given source directly and sizes it from the item's info-image
			/// dimensions. It also ties visibility to visibilityPath when that path is non-null.
			/// </summary>
			private Image CreateInfoIcon(ImageSource source, string visibilityPath) {
				var icon = new Image {
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
				icon.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTInfoImgWidth", converter: FindConverter("DSFValueConvert"), converterParameter: "W"));
				icon.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTInfoImgHeight", converter: FindConverter("DSFValueConvert"), converterParameter: "H"));
				if (visibilityPath != null)
					icon.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
				return icon;
			}

			/// <summary>
			/// Wraps a single span in a label. The label carries no bindings of its own, so callers
			/// set its position and style.
			/// </summary>
			private static Label CreateSpanLabel(Span span) {
				var formatted = new FormattedString();
				formatted.Spans.Add(span);
				return new Label { FormattedText = formatted };
			}

			/// <summary>
			/// Returns null both when the key is not found and when the resource found is not an
			/// IValueConverter. A binding given a null converter passes values through unconverted.
			/// </summary>
			private IValueConverter FindConverter(string key) {
				return FindResource(key) as IValueConverter;
			}

			/// <summary>
			/// Searches parentValues in enumeration order and returns the first match in a
			/// VisualElement's own Resources. Non-VisualElement entries and elements without
			/// resources are skipped.
			/// </summary>
			private object FindResource(string key) {
				if (parentValues != null) {
					foreach (object parent in parentValues) {
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
							return value;
					}
				}
				// Application-level resources are consulted only after no parent supplied the key,
				// so a parent resource overrides an application resource with the same name.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
					return appValue;
				return null;
			}
		}
	}
}
