using System;
using Xamarin.Forms;

using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        // Set/Reset Player Side Pots
        public void PlayerSidePots()
        {
            // Side Pot 1
            SidePot1 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = (App.ConvertHeightPixelsToDp(99) * -1),
                DefaultY = (App.ConvertHeightPixelsToDp(322) * -1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            // Nine chips are all centered over rows 0-1 of column 0 and placed by their
            // DefaultX/DefaultY offsets. Pots 1-3 share one row 322 converted pixels above center,
            // at -99, 0 and +99 converted pixels across. IsTourney is copied as a bool when each
            // chip is made, so a later change on the page does not reach existing chips.
            Grid.SetRow(SidePot1, 0);
            Grid.SetRowSpan(SidePot1, 2);
            Grid.SetColumn(SidePot1, 0);
            // Each call adds nine new chips. The fields then point at the new ones, and chips from
            // an earlier call stay in MainGridLayout.
            MainGridLayout.Children.Add(SidePot1);

            // Side Pot 2
            SidePot2 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = 0,
                DefaultY = (App.ConvertHeightPixelsToDp(322) * -1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            Grid.SetRow(SidePot2, 0);
            Grid.SetRowSpan(SidePot2, 2);
            Grid.SetColumn(SidePot2, 0);
            MainGridLayout.Children.Add(SidePot2);

            // Side Pot 3
            SidePot3 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = App.ConvertHeightPixelsToDp(99),
                DefaultY = (App.ConvertHeightPixelsToDp(322) * -1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            Grid.SetRow(SidePot3, 0);
            Grid.SetRowSpan(SidePot3, 2);
            Grid.SetColumn(SidePot3, 0);
            MainGridLayout.Children.Add(SidePot3);

            // Side Pot 4
            SidePot4 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * -47, 1),
                DefaultY = Math.Round(App.DisplayScaleY * 60, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            // Pots 4-6 sit below center at 60 scaled units, 47 to each side of center. Pots 7-9
            // repeat the same columns at 75 units down. These offsets scale with the display and
            // round to one decimal: with DisplayScaleY 2 this row lands at 120.0.
            Grid.SetRow(SidePot4, 0);
            Grid.SetRowSpan(SidePot4, 2);
            Grid.SetColumn(SidePot4, 0);
            MainGridLayout.Children.Add(SidePot4);

            // Side Pot 5
            SidePot5 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = 0,
                DefaultY = Math.Round(App.DisplayScaleY * 60, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            Grid.SetRow(SidePot5, 0);
            Grid.SetRowSpan(SidePot5, 2);
            Grid.SetColumn(SidePot5, 0);
            MainGridLayout.Children.Add(SidePot5);

            // Side Pot 6
            SidePot6 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * 47, 1),
                DefaultY = Math.Round(App.DisplayScaleY * 60, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            Grid.SetRow(SidePot6, 0);
            Grid.SetRowSpan(SidePot6, 2);
            Grid.SetColumn(SidePot6, 0);
            MainGridLayout.Children.Add(SidePot6);

            // Side Pot 7
            SidePot7 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * -47, 1),
                DefaultY = Math.Round(App.DisplayScaleY * 75, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            Grid.SetRow(SidePot7, 0);
            Grid.SetRowSpan(SidePot7, 2);
            Grid.SetColumn(SidePot7, 0);
            MainGridLayout.Children.Add(SidePot7);

            // Side Pot 8
            SidePot8 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = 0,
                DefaultY = Math.Round(App.DisplayScaleY * 75, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            Grid.SetRow(SidePot8, 0);
            Grid.SetRowSpan(SidePot8, 2);
            Grid.SetColumn(SidePot8, 0);
            MainGridLayout.Children.Add(SidePot8);

            // Side Pot 9
            SidePot9 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_SideChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * 47, 1),
                DefaultY = Math.Round(App.DisplayScaleY * 75, 1),
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney
            };
            Grid.SetRow(SidePot9, 0);
            Grid.SetRowSpan(SidePot9, 2);
            Grid.SetColumn(SidePot9, 0);
            MainGridLayout.Children.Add(SidePot9);
        }

        // Set/Reset Dealer Buttom
        public void DealerButton()
        {
            // The image is sized in converted pixels and also scaled by the display factors, so
            // the scale applies on top of the dp conversion. With DisplayScaleX 2 and
            // DisplayScaleY 1 the offsets become -62.0 and 137.0 from center.
            DealerBtn = new Image
            {
                Source = "btnTag.png",
                HeightRequest = App.ConvertHeightPixelsToDp(64),
                WidthRequest = App.ConvertWidthPixelsToDp(64),
                ScaleX = App.DisplayScaleX,
                ScaleY = App.DisplayScaleY,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = Math.Round(App.DisplayScaleX * -31, 1),
                TranslationY = Math.Round(App.DisplayScaleY * 137, 1)
            };
            Grid.SetRow(DealerBtn, 0);
            Grid.SetRowSpan(DealerBtn, 2);
            Grid.SetColumn(DealerBtn, 0);
            // Like the pots, each call adds a new image and leaves any earlier one in the grid.
            MainGridLayout.Children.Add(DealerBtn);
        }

        /// <summary>
        /// Ten cards are made, a left and a right one for each of five players. All start invisible
        /// with opacity 0 at the center of rows 0-1, with no offset. Their size is fixed at 47x32
        /// units rather than converted from pixels like the other table images.
        /// </summary>
        public void DealCards()
        {
            // Player 1 - Card Left
            DealCards1 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            // Every card binds to the same TableDealCardImage path on the inherited
            // BindingContext. All ten show one image, and none shows anything until
            // VisualizerDetails sets the context.
            DealCards1.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards1, 0);
            Grid.SetRowSpan(DealCards1, 2);
            Grid.SetColumn(DealCards1, 0);
            // Cards added later draw above earlier ones where they overlap, so DealCards10 is
            // topmost at the shared start point.
            MainGridLayout.Children.Add(DealCards1);
            // Player 1 - Card Right
            DealCards2 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards2.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards2, 0);
            Grid.SetRowSpan(DealCards2, 2);
            Grid.SetColumn(DealCards2, 0);
            MainGridLayout.Children.Add(DealCards2);
            // Player 2 - Card Left
            DealCards3 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards3.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards3, 0);
            Grid.SetRowSpan(DealCards3, 2);
            Grid.SetColumn(DealCards3, 0);
            MainGridLayout.Children.Add(DealCards3);
            // Player 2 - Card Right
            DealCards4 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards4.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards4, 0);
            Grid.SetRowSpan(DealCards4, 2);
            Grid.SetColumn(DealCards4, 0);
            MainGridLayout.Children.Add(DealCards4);
            // Player 3 - Card Left
            DealCards5 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards5.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards5, 0);
            Grid.SetRowSpan(DealCards5, 2);
            Grid.SetColumn(DealCards5, 0);
            MainGridLayout.Children.Add(DealCards5);
            // Player 3 - Card Right
            DealCards6 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards6.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards6, 0);
            Grid.SetRowSpan(DealCards6, 2);
            Grid.SetColumn(DealCards6, 0);
            MainGridLayout.Children.Add(DealCards6);
            // Player 4 - Card Left
            DealCards7 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards7.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards7, 0);
            Grid.SetRowSpan(DealCards7, 2);
            Grid.SetColumn(DealCards7, 0);
            MainGridLayout.Children.Add(DealCards7);
            // Player 4 - Card Right
            DealCards8 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards8.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards8, 0);
            Grid.SetRowSpan(DealCards8, 2);
            Grid.SetColumn(DealCards8, 0);
            MainGridLayout.Children.Add(DealCards8);
            // Player 5 - Card Left
            DealCards9 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards9.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards9, 0);
            Grid.SetRowSpan(DealCards9, 2);
            Grid.SetColumn(DealCards9, 0);
            MainGridLayout.Children.Add(DealCards9);
            // Player 5 - Card Right
            DealCards10 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0
            };
            DealCards10.SetBinding(Image.SourceProperty, "TableDealCardImage");
            Grid.SetRow(DealCards10, 0);
            Grid.SetRowSpan(DealCards10, 2);
            Grid.SetColumn(DealCards10, 0);
            MainGridLayout.Children.Add(DealCards10);
        }
    }
}
