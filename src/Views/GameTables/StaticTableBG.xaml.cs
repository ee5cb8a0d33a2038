/*
 * Shows a full-page background image with a running white activity indicator centered over it,
 * with the whole layout built in the constructor. The image file name is the TABLENAME setting
 * plus ".png", and Aspect.Fill stretches it to the page without keeping its proportions.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTables
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public class StaticTableBG : ContentPage
	{
        public StaticTableBG()
        {
            var content = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // One star-sized row and one star-sized column give a single cell covering the page,
            // so the value 100 has no effect with only one track.
            content.RowDefinitions.Insert(0, new RowDefinition() { Height = new GridLength(100, GridUnitType.Star) });
            content.ColumnDefinitions.Insert(0, new ColumnDefinition() { Width = new GridLength(100, GridUnitType.Star) });

            var img = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill,
                Source = SettingsImplementationChanges.TABLENAME + ".png"
            };
            Grid.SetRow(img, 0);
            Grid.SetColumn(img, 0);
            content.Children.Add(img);

            var loading = new ActivityIndicator()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White,
                IsRunning = true
            };
            Grid.SetRow(loading, 0);
            Grid.SetColumn(loading, 0);
            // Both views share cell 0,0, and the indicator is added after the image so it draws on
            // top.
            content.Children.Add(loading);

            Content = content;
        }
	}
}
