/*
 * Builds, in code, the item views for the theme picker's table and card lists. Each builder
 * returns a new Grid whose children bind by name to the item in their binding context. Those
 * bindings supply the theme picture, a flag that shows a tick image over the chosen item, and, for
 * tables, a display name. The tick is added after the picture in the same cell, so it draws on
 * top.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using System.Net.Http;
using BraroDex.Models;

using BraroDex.GlobalResources;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using BraroDex.Helpers;
using Rg.Plugins.Popup.Contracts;
using BraroDex.Services;
using BraroDex.Views.SettingPopup;
using System.Net.Http.Headers;
using BraroDex.ViewModel;
using Rg.Plugins.Popup.Pages;

namespace BraroDex.Views.Profile
{
	public partial class ThemeSettingPopupPage : PopupPage
    {
		/// <summary>
		/// Rows have fixed heights of 4, 40, 309, 65 and 4. Columns share the width by stars
		/// 2.5:75:20:2.5, which sum to 100, so a 400-wide grid gives them 10, 300, 80 and 10.
		/// </summary>
		private static View CreateTableThemeItem()
		{
			var grid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(4) },
					new RowDefinition { Height = new GridLength(40) },
					new RowDefinition { Height = new GridLength(309) },
					new RowDefinition { Height = new GridLength(65) },
					new RowDefinition { Height = new GridLength(4) }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) }
				}
			};

			var tableImage = new Image
			{
				HeightRequest = 309,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				Margin = new Thickness(10)
			};
			// Row 2 spanning columns 1 and 2 matches the 309 height request, so the picture fills
			// the tall middle band.
			tableImage.SetBinding(Image.SourceProperty, "TableImage");
			Grid.SetRow(tableImage, 2);
			Grid.SetColumn(tableImage, 1);
			Grid.SetColumnSpan(tableImage, 2);
			grid.Children.Add(tableImage);

			var selectedImage = new Image
			{
				Source = "SelectedTableTheme",
				HeightRequest = 309,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};
			Grid.SetRow(selectedImage, 2);
			Grid.SetColumn(selectedImage, 1);
			Grid.SetColumnSpan(selectedImage, 2);
			// IsVisible takes a bool, so the item's ImageOpacity2 must hold a bool.
			selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
			grid.Children.Add(selectedImage);

			var nameLabel = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				TextColor = Color.FromHex("#F7C639"),
				FontAttributes = FontAttributes.Bold,
				FontSize = App.DefaultFontSize13
			};
			// The name sits in the 65-high row under the picture.
			Grid.SetRow(nameLabel, 3);
			Grid.SetColumn(nameLabel, 1);
			Grid.SetColumnSpan(nameLabel, 2);
			nameLabel.SetBinding(Label.TextProperty, "TableDisplayName");
			grid.Children.Add(nameLabel);

			return grid;
		}

		/// <summary>A face card or card back row: the card's picture (named by StrCardBinding) and the tick on the chosen one.</summary>
		private static View CreateCardThemeItem(string StrCardBinding)
		{
			// With no row or column definitions, both children share the single cell, so the tick
			// overlays the card.
			var grid = new Grid();

			var cardImage = new Image
			{
				HeightRequest = 200,
				HorizontalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				Margin = new Thickness(10)
			};
			cardImage.SetBinding(Image.SourceProperty, StrCardBinding);
			grid.Children.Add(cardImage);

			var selectedImage = new Image
			{
				Source = "SelectedTableTheme",
				HeightRequest = 200,
				HorizontalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};
			selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
			grid.Children.Add(selectedImage);

			return grid;
		}
    }
}
