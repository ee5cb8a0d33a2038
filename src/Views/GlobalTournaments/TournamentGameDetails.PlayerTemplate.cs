/*
 * Builds one row for a tournament's player list as a fresh cell. A five-column grid stacks an
 * avatar backdrop and the player's profile image in the narrow left column. Labels to its right
 * show name, payout, ranking, table, chips and bounty, each bound by property name to whatever
 * object becomes the cell's binding context. Converters come from application resources by key.
 * Nothing is shared between calls, so every invocation yields independent views.
 */
using System;
using Xamarin.Forms;
using BraroDex.LanguageHelpers;
using BraroDex.NativeControls;

namespace BraroDex.Views.GlobalTournaments
{
	public partial class TournamentGameDetails : ContentPage, IDisposable
	{
		private sealed class PlayerCellTemplate
		{
			/// <summary>
			/// Returns object rather than a cell type so it can serve as a template factory; each
			/// call constructs a new NativeViewCell and grid.
			/// </summary>
			internal object LoadDataTemplate()
			{
				#region SetBindings

				// Star widths 2, 15, 38, 44 and 1 sum to 100, so the columns take 2%, 15%, 38%,
				// 44% and 1% of the width. Fixed row heights of 70, 45, 45 and 12 make every cell
				// 172 units tall plus the 4-unit top and bottom margins.
				var grid = new Grid
				{
					Margin = new Thickness(0, 4, 0, 4),
					BackgroundColor = Color.FromHex("#212121"),
					ColumnSpacing = 0,
					RowSpacing = 0,
					Padding = new Thickness(0),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(70) },
						new RowDefinition { Height = new GridLength(45) },
						new RowDefinition { Height = new GridLength(45) },
						new RowDefinition { Height = new GridLength(12) }
					}
				};

				// Spans all four rows of column 1 and is added before the profile image, so the
				// image is drawn over it.
				var avatarBackground = new Image
				{
					Source = "AvatarBg",
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					StyleId = "BG_PlayerAvatar"
				};
				Grid.SetRow(avatarBackground, 0);
				Grid.SetRowSpan(avatarBackground, 4);
				Grid.SetColumn(avatarBackground, 1);
				grid.Children.Add(avatarBackground);

				var profileImage = new NativeProfileImage();
				Grid.SetRow(profileImage, 0);
				Grid.SetRowSpan(profileImage, 4);
				Grid.SetColumn(profileImage, 1);
				// The converter is fetched with as, so a missing or differently typed resource
				// yields a null converter and the URL is bound unconverted.
				profileImage.SetBinding(Image.SourceProperty, new Binding("ProfileImageURL",
					converter: Application.Current.Resources["SetProfileImage"] as IValueConverter));
				grid.Children.Add(profileImage);

				// NoWrap keeps long player names on one line; this label spans columns 2 and 3 of
				// the top row.
				var playersLabel = new Label
				{
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.End,
					FontSize = App.DefaultFontSize15,
					Margin = new Thickness(5, 0, 0, 0),
					LineBreakMode = LineBreakMode.NoWrap
				};
				Grid.SetRow(playersLabel, 0);
				Grid.SetColumn(playersLabel, 2);
				Grid.SetColumnSpan(playersLabel, 2);
				playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
				// Chips drives two bindings: this text colour through WinnerTextColor, and the
				// chips amount further down.
				playersLabel.SetBinding(Label.TextColorProperty, new Binding("Chips",
					converter: Application.Current.Resources["WinnerTextColor"] as IValueConverter));
				grid.Children.Add(playersLabel);

				// Only this span is bound; the translated caption span beside it is fixed when the
				// cell is built.
				var payoutValueSpan = new Span();
				payoutValueSpan.SetBinding(Span.TextProperty, new Binding("TicketPayout", stringFormat: " : {0}"));
				var payoutLabel = new Label
				{
					TextColor = Color.FromHex("#ADAFAE"),
					FontSize = App.DefaultFontSize11,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.End,
					Margin = new Thickness(5, 0, 0, 0),
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					FormattedText = new FormattedString
					{
						Spans =
						{
							new Span { Text = "lblPayout".Translate() },
							payoutValueSpan
						}
					}
				};
				Grid.SetRow(payoutLabel, 0);
				Grid.SetColumn(payoutLabel, 3);
				grid.Children.Add(payoutLabel);

				var rankingLabel = new Label
				{
					TextColor = Color.FromHex("#ADAFAE"),
					FontSize = App.DefaultFontSize11,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
					Margin = new Thickness(5, 0, 0, 0)
				};
				Grid.SetRow(rankingLabel, 1);
				Grid.SetColumn(rankingLabel, 2);
				// With Sr equal to 3 the text reads "Ranking: 3".
				rankingLabel.SetBinding(Label.TextProperty, new Binding("Sr", stringFormat: "Ranking: {0}"));
				grid.Children.Add(rankingLabel);

				var tableIdValueSpan = new Span();
				tableIdValueSpan.SetBinding(Span.TextProperty, new Binding("ShowTableId", stringFormat: " {0}"));
				var tableIdLabel = new Label
				{
					TextColor = Color.FromHex("#ADAFAE"),
					FontSize = App.DefaultFontSize11,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
					Margin = new Thickness(5, 0, 0, 0),
					FormattedText = new FormattedString
					{
						Spans =
						{
							new Span { Text = "lblTableId".Translate() },
							tableIdValueSpan
						}
					}
				};
				Grid.SetRow(tableIdLabel, 1);
				Grid.SetColumn(tableIdLabel, 3);
				grid.Children.Add(tableIdLabel);

				var chipsValueSpan = new Span();
				// The format is applied to the converter's output, so if the converter returns
				// "1,500" the span shows ": 1,500".
				chipsValueSpan.SetBinding(Span.TextProperty, new Binding("Chips",
					converter: Application.Current.Resources["CurrencyConverter"] as IValueConverter,
					converterParameter: "WithoutSymbol",
					stringFormat: ": {0}"));
				var chipsLabel = new Label
				{
					TextColor = Color.FromHex("#ADAFAE"),
					FontSize = App.DefaultFontSize11,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
					Margin = new Thickness(5, 0, 0, 0),
					FormattedText = new FormattedString
					{
						Spans =
						{
							new Span { Text = "RunningTourPChips".Translate() },
							chipsValueSpan
						}
					}
				};
				Grid.SetRow(chipsLabel, 2);
				Grid.SetColumn(chipsLabel, 2);
				grid.Children.Add(chipsLabel);

				var bountyValueSpan = new Span();
				bountyValueSpan.SetBinding(Span.TextProperty, new Binding("Bounty", stringFormat: " {0}"));
				var bountyLabel = new Label
				{
					TextColor = Color.FromHex("#ADAFAE"),
					FontSize = App.DefaultFontSize11,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
					Margin = new Thickness(5, 0, 0, 0),
					FormattedText = new FormattedString
					{
						Spans =
						{
							new Span { Text = "IsBounty".Translate() },
							bountyValueSpan
						}
					}
				};
				Grid.SetRow(bountyLabel, 2);
				Grid.SetColumn(bountyLabel, 3);
				// Row 2 has a fixed height, so hiding this label when IsBounty is false leaves its
				// space empty rather than collapsing the row.
				bountyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
				grid.Children.Add(bountyLabel);

				// The grid becomes the cell's single view; the cell is what list rendering
				// consumes.
				var nativeCell = new NativeViewCell
				{
					View = grid
				};

				#endregion

				return nativeCell;
			}
		}
	}
}
