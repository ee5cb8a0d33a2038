/*
 * Builds a tournament detail page. The constructor loads the XAML layout, sets a new
 * TournamentGameViewModel as the binding context, and gives the page's two lists their row
 * templates. Player rows come from PlayerCellTemplate's loader. Table rows are built in code by
 * CreateTableCell, which lays out a two-row, ten-column grid of images and labels. Those labels
 * and one image bind to properties of each row's item (TableID, Cnt, TTChips, CurrentLevel,
 * IsPlayerSeated), so each row shows whatever item the list hands it.
 */
using System;
using Lottie.Forms;
using BraroDex.Helpers;
using BraroDex.NativeControls;
using BraroDex.Services;
using BraroDex.ViewModels.TournamentGames;
using ProgressRingControl.Forms.Plugin;
using ScbTournamentCore.WebRequestHandler.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        public TournamentGameDetails()
        {
            // This must run first: PlayerList and TableList are named XAML elements that
            // InitializeComponent creates, so setting their templates before it would dereference
            // null fields.
            InitializeComponent();
            // Child views inherit this context, but each list row gets its own list item as
            // context instead, which is why the cell bindings name item properties rather than
            // view-model ones.
            BindingContext = new TournamentGameViewModel();
            PlayerList.ItemTemplate = new DataTemplate(new PlayerCellTemplate().LoadDataTemplate);
            // The method group is called once per cell the list creates, so every row gets its own
            // grid and views; a single view instance cannot sit in several rows at once.
            TableList.ItemTemplate = new DataTemplate(CreateTableCell);
        }

        /// <summary>
        /// Returns object to fit the Func&lt;object&gt; that DataTemplate takes; the actual result
        /// is always a RippleViewCell wrapping the grid.
        /// </summary>
        private static object CreateTableCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.FromHex("#212121"),
                Margin = new Thickness(0, 4, 0, 4),
                Padding = new Thickness(0)
            };
            // The star weights sum to 105, and each column gets its share of the row width. For a
            // 420-unit row, column 1 gets 420 × 25 / 105 = 100 units. Columns 0 and 9, at 2 stars
            // each, act as side gutters.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            // Two fixed 70-unit rows make every cell 140 units tall, plus the grid's 4-unit top
            // and bottom margins.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });

            var tableImage = new Image
            {
                Source = "Tournamenttable",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The table image, the seated badge and the ID label all span both rows of column 1.
            // Later children draw over earlier ones, so the ID text sits on top of the table image
            // and the badge sits in its top-right corner.
            Grid.SetRow(tableImage, 0);
            Grid.SetRowSpan(tableImage, 2);
            Grid.SetColumn(tableImage, 1);
            grid.Children.Add(tableImage);

            var seatedImage = new Image
            {
                Source = "RunningTurney",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 38,
                HeightRequest = 38
            };
            Grid.SetRow(seatedImage, 0);
            Grid.SetRowSpan(seatedImage, 2);
            Grid.SetColumn(seatedImage, 1);
            // The badge shows only while the row item's IsPlayerSeated is true.
            seatedImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayerSeated");
            grid.Children.Add(seatedImage);

            var tableIdLabel = new Label
            {
                FontSize = App.DefaultFontSize10,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(3, 0, 0, 5)
            };
            Grid.SetRow(tableIdLabel, 0);
            Grid.SetRowSpan(tableIdLabel, 2);
            Grid.SetColumn(tableIdLabel, 1);
            tableIdLabel.SetBinding(Label.TextProperty, "TableID");
            grid.Children.Add(tableIdLabel);

            var profileImage = new Image
            {
                Source = "ProfileTourney",
                HeightRequest = 47,
                WidthRequest = 45,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(profileImage, 0);
            Grid.SetRowSpan(profileImage, 2);
            Grid.SetColumn(profileImage, 2);
            grid.Children.Add(profileImage);

            var countLabel = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(4, 0, 0, 0)
            };
            Grid.SetRow(countLabel, 0);
            Grid.SetRowSpan(countLabel, 2);
            Grid.SetColumn(countLabel, 3);
            // Spanning columns 3 and 4 gives the count 16 of the 105 stars.
            Grid.SetColumnSpan(countLabel, 2);
            countLabel.SetBinding(Label.TextProperty, "Cnt");
            grid.Children.Add(countLabel);

            var chipImage = new Image
            {
                Source = "chip",
                HeightRequest = 55,
                WidthRequest = 55,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 2, 0, -2)
            };
            // Only the chip image and the chips text share row 0 of columns 5 to 7; row 1 of those
            // columns holds the level text.
            Grid.SetRow(chipImage, 0);
            Grid.SetColumn(chipImage, 5);
            grid.Children.Add(chipImage);

            var chipsLabel = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(4, 2, 0, -2),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(chipsLabel, 0);
            Grid.SetColumn(chipsLabel, 6);
            Grid.SetColumnSpan(chipsLabel, 2);
            chipsLabel.SetBinding(Label.TextProperty, "TTChips");
            grid.Children.Add(chipsLabel);

            // The opposite vertical margins here (-2 top, 2 bottom) and on the chips line (2 top,
            // -2 bottom) pull the two text lines toward each other across the row boundary.
            var levelLabel = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(4, -2, 0, 2),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(levelLabel, 1);
            Grid.SetColumn(levelLabel, 5);
            Grid.SetColumnSpan(levelLabel, 3);
            levelLabel.SetBinding(Label.TextProperty, "CurrentLevel");
            grid.Children.Add(levelLabel);

            var arrowImage = new Image
            {
                Source = "IconrightArrow",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 60,
                WidthRequest = 40
            };
            // The arrow occupies column 8 (5 stars), the last one before the right gutter.
            Grid.SetRow(arrowImage, 0);
            Grid.SetRowSpan(arrowImage, 2);
            Grid.SetColumn(arrowImage, 8);
            grid.Children.Add(arrowImage);

            // ListView rows must be Cells, so the grid is set as the View of a RippleViewCell.
            return new RippleViewCell { View = grid };
        }
    }
}
