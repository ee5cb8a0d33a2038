/*
 * Builds, in code, the cell template for one tournament row in the lobby list. The cell is a
 * five-column, three-row grid whose labels and images bind to properties of whatever item the row
 * is bound to. GetConverter finds value converters by resource key, and CreateBadge makes the
 * small icons in the badge strip. CreateTourneyRowCell puts the grid together, wraps it in a
 * RippleViewCell and gives that cell its own name scope holding the buy-in label. Converters are
 * looked up once, while the cell is built, not each time a binding updates.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
namespace BraroDex.Views.Lobby
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewTourneyLobby : ContentPage, IDisposable
	{

		/// <summary>
		/// Looks in the page's resources first and falls back to the application's resources only
		/// when the page has no entry for the key.
		/// </summary>
		private IValueConverter GetConverter(string key)
		{
			object value;
			// If the page holds the key but its value is not an IValueConverter, the cast yields
			// null and there is no fallback; the binding then passes the raw value through.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as IValueConverter;
			// A key in neither dictionary makes this application lookup throw, which aborts
			// building the cell.
			return Application.Current.Resources[key] as IValueConverter;
		}

		/// <summary>
		/// Builds one fixed-size icon for the badge strip. Its picture is the given ImageSource
		/// rather than anything on the row item. When visiblePath is null the badge is always
		/// shown; otherwise its visibility follows that boolean property of the row item.
		/// </summary>
		private static Image CreateBadge(ImageSource source, string visiblePath, double width, double height, Thickness margin)
		{
			var badge = new Image
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			// Giving the binding an explicit source with path "." makes it show that ImageSource
			// itself, ignoring the cell's BindingContext.
			badge.SetBinding(Image.SourceProperty, new Binding(".", source: source));
			badge.SetValue(BiDi.WidthProperty, width);
			badge.SetValue(BiDi.HeightProperty, height);
			badge.SetValue(BiDi.MarginProperty, margin);
			if (visiblePath != null)
				badge.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
			return badge;
		}

		/// <summary>
		/// Each call returns a new, separate cell, so every row gets its own controls and its own
		/// name scope.
		/// </summary>
		private object CreateTourneyRowCell()
		{
			var grid = new Grid
			{
				RowSpacing = 1,
				ColumnSpacing = 0
			};
			grid.SetValue(BiDi.MarginProperty, new Thickness(4, 8, 4, 8));
			// The star weights 7, 38, 9, 36 and 10 add up to 100, so each column takes that
			// percentage of the width. For example, on a 392-unit-wide grid, the 38-star column
			// gets about 149 units.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
			// The rows have fixed heights: 110 + 88 + 87 = 285 units. With two gaps of RowSpacing
			// 1 and the vertical margins of 8 and 8, the content is about 303 units tall.
			foreach (var rowHeight in new double[] { 110, 88, 87 })
			{
				var row = new RowDefinition();
				row.SetValue(BiDi.RowHeightProperty, new GridLength(rowHeight));
				grid.RowDefinitions.Add(row);
			}

			// Row background
			var background = new Image
			{
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(background, 0);
			Grid.SetRow(background, 0);
			background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Tourneyrowbg));
			Grid.SetRowSpan(background, 3);
			Grid.SetColumnSpan(background, 5);
			// The background spans every row and column and is added first, so every child added
			// later is drawn on top of it.
			grid.Children.Add(background);

			// Tournament name
			var lblTourName = new Label
			{
				FontSize = App.DefaultFontSize14,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.Center
			};
			lblTourName.SetBinding(Label.TextProperty, new Binding("TourName"));
			// The name's colour comes from the item's ColorCode through the "TourneyNameColor"
			// converter, not from a fixed colour.
			lblTourName.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: GetConverter("TourneyNameColor")));
			Grid.SetRow(lblTourName, 0);
			Grid.SetColumn(lblTourName, 0);
			Grid.SetColumnSpan(lblTourName, 2);
			lblTourName.SetValue(BiDi.MarginProperty, new Thickness(30, 10, 0, 0));
			grid.Children.Add(lblTourName);

			// Tournament type badges
			var badges = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(badges, 1);
			Grid.SetColumn(badges, 0);
			Grid.SetColumnSpan(badges, 2);
			badges.SetValue(BiDi.MarginProperty, new Thickness(45, 0, 0, 0));
			// The badges are shown left to right in the order they are added. Negative left and
			// top margins make neighbouring icons overlap and lift them upward.
			badges.Children.Add(CreateBadge(AnimationCLS.Image_SNG, "IsSTT", 130, 43, new Thickness(-10, -10, 0, 10)));
			var gameType = new Image
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			// The game-type image is not made with CreateBadge: its picture comes from the row
			// item's ShowGameType, and it has no visibility binding, so it is always shown.
			gameType.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
			gameType.SetValue(BiDi.WidthProperty, 130d);
			gameType.SetValue(BiDi.HeightProperty, 43d);
			gameType.SetValue(BiDi.MarginProperty, new Thickness(-10, -10, 0, 10));
			badges.Children.Add(gameType);
			badges.Children.Add(CreateBadge(AnimationCLS.Image_LateReg, "IsLateReg", 36, 36, new Thickness(-10, -10, 0, 10)));
			badges.Children.Add(CreateBadge(AnimationCLS.Image_Private, "IsPassword", 36, 36, new Thickness(0, -10, 0, 10)));
			badges.Children.Add(CreateBadge(AnimationCLS.Image_Turbo, "IsTourbo", 36, 36, new Thickness(0, -10, 0, 10)));
			badges.Children.Add(CreateBadge(AnimationCLS.Image_Fast, "IsFast", 36, 36, new Thickness(0, -10, 0, 10)));
			badges.Children.Add(CreateBadge(AnimationCLS.Image_Reentry, "IsReEntry", 36, 36, new Thickness(0, -10, 0, 10)));
			badges.Children.Add(CreateBadge(AnimationCLS.Image_Bounty, "IsBounty", 36, 36, new Thickness(0, -10, 0, 10)));
			badges.Children.Add(CreateBadge(AnimationCLS.Image_DoubleUp, "IsDoubleUp", 36, 36, new Thickness(0, -10, 0, 10)));
			grid.Children.Add(badges);

			// Prize
			var cup = new Image
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(cup, 2);
			Grid.SetRow(cup, 0);
			cup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
			cup.SetValue(BiDi.HeightProperty, 50d);
			cup.SetValue(BiDi.WidthProperty, 50d);
			cup.SetValue(BiDi.MarginProperty, new Thickness(35, 0, 0, 0));
			grid.Children.Add(cup);

			var lblWinningAmt = new Label
			{
				FontSize = App.DefaultFontSize11,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn(lblWinningAmt, 3);
			Grid.SetColumnSpan(lblWinningAmt, 2);
			Grid.SetRow(lblWinningAmt, 0);
			// "JC" is passed unchanged as the converter parameter to "CurrencyConverter".
			lblWinningAmt.SetBinding(Label.TextProperty, new Binding("WinningAmt", converter: GetConverter("CurrencyConverter"), converterParameter: "JC"));
			lblWinningAmt.SetValue(BiDi.MarginProperty, new Thickness(5, 0, 0, 0));
			grid.Children.Add(lblWinningAmt);

			// Buy-in
			var lblBuyInPts = new Label
			{
				StyleId = "lblBuyInPts",
				FontSize = App.DefaultFontSize11,
				TextColor = Color.FromHex("#F3F300"),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn(lblBuyInPts, 3);
			Grid.SetRow(lblBuyInPts, 1);
			Grid.SetColumnSpan(lblBuyInPts, 2);
			// BuyInPts is shown as it is, without a converter.
			lblBuyInPts.SetBinding(Label.TextProperty, new Binding("BuyInPts"));
			lblBuyInPts.SetValue(BiDi.MarginProperty, new Thickness(5, 0, 0, 18));
			grid.Children.Add(lblBuyInPts);

			// Players
			var user = new Image
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(user, 0);
			Grid.SetRow(user, 2);
			user.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
			user.SetValue(BiDi.WidthProperty, 45d);
			user.SetValue(BiDi.HeightProperty, 47d);
			user.SetValue(BiDi.MarginProperty, new Thickness(30, 0, 0, 10));
			grid.Children.Add(user);

			var lblPlayers = new Label
			{
				FontSize = App.DefaultFontSize11,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn(lblPlayers, 1);
			Grid.SetRow(lblPlayers, 2);
			// The player count sits in column 1, beside the user icon in column 0 of the same row.
			lblPlayers.SetBinding(Label.TextProperty, new Binding("Players"));
			lblPlayers.SetValue(BiDi.MarginProperty, new Thickness(13, 0, 0, 10));
			grid.Children.Add(lblPlayers);

			// Start time or status
			var lblStartTime = new Label
			{
				FontSize = App.DefaultFontSize11,
				TextColor = Color.FromHex("#52A2F4"),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				Margin = new Thickness(1, 0, 0, 7)
			};
			Grid.SetColumn(lblStartTime, 3);
			Grid.SetColumnSpan(lblStartTime, 2);
			Grid.SetRow(lblStartTime, 2);
			// The start-time label and the status label share column 3, row 2. Which one is seen
			// depends on IsSTT: the status shows when IsSTT is true, and the start time's
			// visibility comes from IsSTT through the "StartTimeVisibility" converter.
			lblStartTime.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: GetConverter("UTCTimeConverter")));
			lblStartTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: GetConverter("StartTimeVisibility")));
			grid.Children.Add(lblStartTime);

			var lblStatus = new Label
			{
				FontSize = App.DefaultFontSize11,
				TextColor = Color.FromHex("#52A2F4"),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				Margin = new Thickness(1, 0, 0, 7)
			};
			Grid.SetColumn(lblStatus, 3);
			Grid.SetColumnSpan(lblStatus, 2);
			Grid.SetRow(lblStatus, 2);
			lblStatus.SetBinding(Label.TextProperty, new Binding("Status", converter: GetConverter("ObjSpanishTextConverter")));
			// IsSTT is bound directly, without a converter, so the status label shows exactly when
			// IsSTT is true.
			lblStatus.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT"));
			grid.Children.Add(lblStatus);

			var statusImage = new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(statusImage, 4);
			Grid.SetRow(statusImage, 2);
			// The image source comes from the row item's Status through the converter found under
			// "InverseBoolConverter".
			statusImage.SetBinding(Image.SourceProperty, new Binding("Status", converter: GetConverter("InverseBoolConverter")));
			statusImage.SetValue(BiDi.HeightProperty, 60d);
			statusImage.SetValue(BiDi.WidthProperty, 60d);
			statusImage.SetValue(BiDi.MarginProperty, new Thickness(10, 0, 10, 10));
			grid.Children.Add(statusImage);

			var cell = new RippleViewCell();
			// The scope is attached to this cell, so the buy-in label can be found by name within
			// the cell. Because each cell has its own scope, registering the same name in many
			// cells causes no clash.
			var nameScope = new NameScope();
			NameScope.SetNameScope(cell, nameScope);
			((INameScope)nameScope).RegisterName("lblBuyInPts", lblBuyInPts);
			// The fully built grid becomes the cell's view only after the name scope is in place.
			cell.View = grid;
			return cell;
		}
	}
}
