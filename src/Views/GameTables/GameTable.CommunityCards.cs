using System;
using Xamarin.Forms;
using BraroDex.Views.GameTables;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Builds the five community card frames, five hidden deal images and, on RIT tables only,
        /// a second row of five frames. Everything shares row 0 (span 2) and column 0 of
        /// MainGridLayout and is centred, so only DefaultX/DefaultY or TranslationY set each item's
        /// position.
        /// </summary>
        public void AddCommunityCards()
        {
            double cardWidth = 122.4;
            // Base card size is 122.4 x 182 pixels, divided by App.DSF to get a standard size.
            double standerdCardWidth = cardWidth / App.DSF;
            double standerdCardHeight = 182d / App.DSF;
            double CardMargin = 10;
            // cardHeightRatio works out to App.DisplayScaleX, so the height is scaled by the X
            // factor too and the 122.4:182 shape is kept. With DSF 2 and DisplayScaleX 1.5, the
            // card is 91.8 wide and 136.5 high.
            double cardWidthRatio = standerdCardWidth * App.DisplayScaleX;
            double cardHeightRatio = cardWidthRatio / standerdCardWidth;
            double cardHeightCalc = standerdCardHeight * cardHeightRatio;
            // Same expression as the TranslationY of the five deal images, so this value matches
            // their starting height.
            defualtCardYLocation = Math.Round(App.DisplayScaleY * -120.0f, 1);

            #region Community Cards

            // Offsets are centred on card 3. Each step out is one card width plus one margin, in
            // pixels, converted to dp. Cards 2 and 4 sit at ±132.4 px and cards 1 and 5 at ±264.8
            // px. Cards on the left of centre get the negative value.
            TableCard5 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = cardHeightCalc,
                WidthRequest = cardWidthRatio,
                DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 2 + CardMargin * 2)),
                DefaultY = App.ConvertHeightPixelsToDp(30f) * -1,
            };


            // Row, span and column match every other card here. Changing one would move that card
            // off the shared centre point.
            Grid.SetRow(TableCard5, 0);
            Grid.SetRowSpan(TableCard5, 2);
            Grid.SetColumn(TableCard5, 0);
            this.MainGridLayout.Children.Add(TableCard5);

            TableCard4 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = cardHeightCalc,
                WidthRequest = cardWidthRatio,
                DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 1 + CardMargin * 1)),
                DefaultY = App.ConvertHeightPixelsToDp(30f) * -1,
            };
            Grid.SetRow(TableCard4, 0);
            Grid.SetRowSpan(TableCard4, 2);
            Grid.SetColumn(TableCard4, 0);
            this.MainGridLayout.Children.Add(TableCard4);


            TableCard3 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = cardHeightCalc,
                WidthRequest = cardWidthRatio,
                DefaultX = 0,
                DefaultY = App.ConvertHeightPixelsToDp(30f) * -1,
            };
            Grid.SetRow(TableCard3, 0);
            Grid.SetRowSpan(TableCard3, 2);
            Grid.SetColumn(TableCard3, 0);
            this.MainGridLayout.Children.Add(TableCard3);

            TableCard2 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = cardHeightCalc,
                WidthRequest = cardWidthRatio,
                DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 1 + CardMargin * 1)) * -1,
                DefaultY = App.ConvertHeightPixelsToDp(30f) * -1,
            };
            Grid.SetRow(TableCard2, 0);
            Grid.SetRowSpan(TableCard2, 2);
            Grid.SetColumn(TableCard2, 0);
            this.MainGridLayout.Children.Add(TableCard2);

            TableCard1 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = cardHeightCalc,
                WidthRequest = cardWidthRatio,
                DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 2 + CardMargin * 2)) * -1,
                DefaultY = App.ConvertHeightPixelsToDp(30f) * -1,
            };
            Grid.SetRow(TableCard1, 0);
            Grid.SetRowSpan(TableCard1, 2);
            Grid.SetColumn(TableCard1, 0);
            this.MainGridLayout.Children.Add(TableCard1);

            // Every frame starts on CLEARIMAGE, so no card face shows before one is set.
            TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);


            //TableCard01
            TableCard01 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * -120.0f, 1)
            };

            // All five deal images bind to the same TableDealCard property, so they always show
            // the same source. They start at opacity 0 at X 0, so they are invisible until their
            // opacity is changed.
            TableCard01.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard01, 0);
            Grid.SetRowSpan(TableCard01, 2);
            Grid.SetColumn(TableCard01, 0);
            // Children added later draw on top within the same cell. Because the deal images are
            // added after the community frames, they render above them.
            this.MainGridLayout.Children.Add(TableCard01);


            //TableCard02
            TableCard02 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * -120.0f, 1)
            };

            TableCard02.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard02, 0);
            Grid.SetRowSpan(TableCard02, 2);
            Grid.SetColumn(TableCard02, 0);
            this.MainGridLayout.Children.Add(TableCard02);

            //TableCard03
            TableCard03 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * -120.0f, 1)
            };

            TableCard03.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard03, 0);
            Grid.SetRowSpan(TableCard03, 2);
            Grid.SetColumn(TableCard03, 0);
            this.MainGridLayout.Children.Add(TableCard03);

            //TableCard04
            TableCard04 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * -120.0f, 1)
            };

            TableCard04.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard04, 0);
            Grid.SetRowSpan(TableCard04, 2);
            Grid.SetColumn(TableCard04, 0);
            this.MainGridLayout.Children.Add(TableCard04);

            //TableCard05
            TableCard05 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * -120.0f, 1)
            };

            TableCard05.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard05, 0);
            Grid.SetRowSpan(TableCard05, 2);
            Grid.SetColumn(TableCard05, 0);
            this.MainGridLayout.Children.Add(TableCard05);

            // The RIT row exists only when IsRITTable is true at the time this runs. The
            // TableRITCard fields are only assigned inside this block.
            if (IsRITTable)
            {
                #region RIT Cards

                // Same X offsets as the main row, so each RIT card lines up with its counterpart.
                // DefaultY is positive and scaled by DisplayScaleY, so this row sits below the
                // main row, which uses a negative converted 30 px.
                TableRITCard5 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 2 + CardMargin * 2)),
                    DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1),
                };
                Grid.SetRow(TableRITCard5, 0);
                Grid.SetRowSpan(TableRITCard5, 2);
                Grid.SetColumn(TableRITCard5, 0);
                this.MainGridLayout.Children.Add(TableRITCard5);

                TableRITCard4 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 1 + CardMargin * 1)),
                    DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1),
                };
                Grid.SetRow(TableRITCard4, 0);
                Grid.SetRowSpan(TableRITCard4, 2);
                Grid.SetColumn(TableRITCard4, 0);
                this.MainGridLayout.Children.Add(TableRITCard4);

                TableRITCard3 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = 0,
                    DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1),
                };
                Grid.SetRow(TableRITCard3, 0);
                Grid.SetRowSpan(TableRITCard3, 2);
                Grid.SetColumn(TableRITCard3, 0);
                this.MainGridLayout.Children.Add(TableRITCard3);

                TableRITCard2 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 1 + CardMargin * 1)) * -1,
                    DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1),
                };
                Grid.SetRow(TableRITCard2, 0);
                Grid.SetRowSpan(TableRITCard2, 2);
                Grid.SetColumn(TableRITCard2, 0);
                this.MainGridLayout.Children.Add(TableRITCard2);

                TableRITCard1 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = App.ConvertWidthPixelsToDp((float)(cardWidth * 2 + CardMargin * 2)) * -1,
                    DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1),
                };
                Grid.SetRow(TableRITCard1, 0);
                Grid.SetRowSpan(TableRITCard1, 2);
                Grid.SetColumn(TableRITCard1, 0);
                this.MainGridLayout.Children.Add(TableRITCard1);


                // Cleared like the main row so the run-it-twice row starts empty.
                TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);

                #endregion

            }

            #endregion
        }
      }
}
