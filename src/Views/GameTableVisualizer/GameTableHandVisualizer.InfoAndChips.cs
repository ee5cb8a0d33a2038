/*
 * Builds the table-info labels and chip images in code and adds them to MainGridLayout. TableInfo
 * makes labels whose text is bound by property path, and PlayerChips makes the pot label, the main
 * pot chip and ten player chips. Each view placed in MainGridLayout here sits in row 0, column 0
 * with a span of two rows, so they all overlap in one cell and are told apart only by alignment
 * and TranslationX/TranslationY offsets. Both methods overwrite the label and chip fields and add
 * new children, so calling one twice leaves the first set of views in the grid with no field
 * pointing to it. The page's IsTourney is read while the views are built, so it must be set before
 * either method runs.
 */
using System;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.ViewModels;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        #region Table Info
        public void TableInfo()
        {
            #region  MyRank
            // Rank label is pinned to the top-left of the shared cell, then nudged 15 units right
            // and down by the height-converted 60 pixels.
            lblMyRank = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Opacity = 0.8,
                FontSize = App.DefaultFontSize12,
                TranslationX = 15,
                TranslationY = App.ConvertHeightPixelsToDp(60),
            };
            // A path binding with no source resolves against the label's inherited BindingContext,
            // so the text stays empty until that context exposes MyRank.
            lblMyRank.SetBinding(Label.TextProperty, "MyRank");
            Grid.SetRow(lblMyRank, 0);
            Grid.SetRowSpan(lblMyRank, 2);
            Grid.SetColumn(lblMyRank, 0);
            MainGridLayout.Children.Add(lblMyRank);
            #endregion


            #region  TABLE NAME
            // Table name, blinds and hand number share centre alignment and 0.3 opacity, and are
            // stacked by their Y offsets of 100, 140 and 180 converted pixels.
            lblTableName = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = App.DefaultFontSize12,
                TranslationX = 0,
                TranslationY = App.ConvertHeightPixelsToDp(100),
            };
            lblTableName.SetBinding(Label.TextProperty, "TableNameId");
            Grid.SetRow(lblTableName, 0);
            Grid.SetRowSpan(lblTableName, 2);
            Grid.SetColumn(lblTableName, 0);
            MainGridLayout.Children.Add(lblTableName);
            #endregion
            #region  Blinds
            lblBlinds = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = App.DefaultFontSize12,
                TranslationX = 0,
                TranslationY = App.ConvertHeightPixelsToDp(140),
            };
            // The prefix is translated once, here, and baked into the format string; a later
            // language change does not update it. With Blinds equal to "10/20" the text reads as
            // the prefix followed by " : 10/20".
            lblBlinds.SetBinding(Label.TextProperty, "Blinds", BindingMode.Default, null, App.translateExtension.TranslateTextValue("lblbtnBlinds") + " : {0}");
            Grid.SetRow(lblBlinds, 0);
            Grid.SetRowSpan(lblBlinds, 2);
            Grid.SetColumn(lblBlinds, 0);
            MainGridLayout.Children.Add(lblBlinds);
            #endregion
            #region  Hand Number
            lblHandnumber = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = App.DefaultFontSize12,
                TranslationX = 0,
                TranslationY = App.ConvertHeightPixelsToDp(180),
            };
            // The format has no colon, so a HandNumber of 42 shows as the translated prefix, a
            // space, then 42.
            lblHandnumber.SetBinding(Label.TextProperty, "HandNumber", BindingMode.Default, null, App.translateExtension.TranslateTextValue("lblHandNumber") + " {0}");
            Grid.SetRow(lblHandnumber, 0);
            Grid.SetRowSpan(lblHandnumber, 2);
            Grid.SetColumn(lblHandnumber, 0);
            MainGridLayout.Children.Add(lblHandnumber);
            #endregion
            #region  Rebuyed Count
            // Unlike the labels above, font size is a fixed 12 and the offset scales by
            // App.DisplayScaleY rounded to one decimal; with a scale of 1.5, 65 becomes 97.5.
            lblRebuy = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(65 * App.DisplayScaleY, 1),
            };
            // The "Rebuy : " prefix is a literal and is not run through the translator.
            lblRebuy.SetBinding(Label.TextProperty, "RebuyCount", BindingMode.Default, null, "Rebuy : {0}");
            // Visibility comes from an IsTourney property on the binding context, which is not the
            // page's own IsTourney field used elsewhere in this file.
            lblRebuy.SetBinding(Label.IsVisibleProperty, "IsTourney");
            Grid.SetRow(lblRebuy, 0);
            Grid.SetRowSpan(lblRebuy, 2);
            Grid.SetColumn(lblRebuy, 0);
            #endregion
            #region  LevelTime
            // Level timer uses yellow text and the same DisplayScaleY rounding; a scale of 2.0
            // turns 75 into 150.
            LevelTime = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Yellow,
                Opacity = 0.4,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(75 * App.DisplayScaleY, 1),
            };
            LevelTime.SetBinding(Label.TextProperty, "LevelTime");
            // The timer is hidden or shown from the binding context's IsTourney, so it can change
            // while the page is open.
            LevelTime.SetBinding(Label.IsVisibleProperty, "IsTourney");
            Grid.SetRow(LevelTime, 0);
            Grid.SetRowSpan(LevelTime, 2);
            Grid.SetColumn(LevelTime, 0);
            MainGridLayout.Children.Add(LevelTime);
            #endregion
            #region  Player Name
            PlayerName = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.4,
                FontSize = App.DefaultFontSize12,
                TranslationX = 0,
                TranslationY = IsTourney ? App.ConvertHeightPixelsToDp(280) : App.ConvertHeightPixelsToDp(240),
            };
            // An explicit source makes this binding ignore the page's BindingContext and read
            // UserEmail from the shared main user view model.
            PlayerName.SetBinding(Label.TextProperty, new Binding("UserEmail", source: App.objMainUserViewModel));
            Grid.SetRow(PlayerName, 0);
            Grid.SetRowSpan(PlayerName, 2);
            Grid.SetColumn(PlayerName, 0);
            MainGridLayout.Children.Add(PlayerName);
            #endregion
        }
        #endregion

        #region Chip Images
        public void PlayerChips()
        {
            #region MainPot
            // The pot label sits above the centre of the cell, because a negative TranslationY
            // moves it up by the converted 198 pixels.
            lblMainPot = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                TranslationX = 0,
                TranslationY = App.ConvertHeightPixelsToDp(198) * -1,
            };
            if (IsTourney)
            {
                // If the currency converter returns a number, {0:N0} formats it with group
                // separators and no decimals; for example, 12500 shows as 12,500 under an English
                // culture.
                lblMainPot.SetBinding(Label.TextProperty, "PotValue", BindingMode.Default, ObjCurrencyConverter, App.translateExtension.TranslateTextValue("lblVisPot") + " : {0:N0}");
            }
            else
            {
                lblMainPot.SetBinding(Label.TextProperty, "PotValue", BindingMode.Default, ObjCurrencyConverter, App.translateExtension.TranslateTextValue("lblVisPot") + " : {0:N0}");
            }
            // Opacity is driven by the same PotValue through a separate converter, so the label's
            // visibility follows the pot amount with no code here.
            lblMainPot.SetBinding(Label.OpacityProperty, "PotValue", BindingMode.Default, ObjOpacityConverter, null);
            Grid.SetRow(lblMainPot, 0);
            Grid.SetRowSpan(lblMainPot, 2);
            Grid.SetColumn(lblMainPot, 0);
            MainGridLayout.Children.Add(lblMainPot);

            // The main pot chip starts at zero and is given DefaultX and DefaultY; its Y of minus
            // 265 converted pixels puts it above the pot label at minus 198.
            MainPot = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_MainChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                DefaultX = 0,
                DefaultY = App.ConvertHeightPixelsToDp(265) * -1,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(MainPot, 0);
            Grid.SetRowSpan(MainPot, 2);
            Grid.SetColumn(MainPot, 0);
            // Children added later are drawn over earlier ones in the same cell, so chips appear
            // above the info labels added by TableInfo when it runs first.
            MainGridLayout.Children.Add(MainPot);
            #endregion

            #region PlayerChips 1

            // The ten player chips are built alike: a zero value, the player chip icon, and a 52
            // by 188 size converted separately for height and width. No DefaultX or DefaultY is
            // set here, so they start at the centre of the cell.
            PlayerChip1 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip1, 0);
            Grid.SetRowSpan(PlayerChip1, 2);
            Grid.SetColumn(PlayerChip1, 0);
            MainGridLayout.Children.Add(PlayerChip1);
            #endregion

            #region PlayerChips 2

            // Same setup as the first player chip; only the field that holds it differs.
            PlayerChip2 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip2, 0);
            Grid.SetRowSpan(PlayerChip2, 2);
            Grid.SetColumn(PlayerChip2, 0);
            MainGridLayout.Children.Add(PlayerChip2);
            #endregion
            #region PlayerChips 3

            // Third seat chip, identical to the others apart from its field.
            PlayerChip3 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip3, 0);
            Grid.SetRowSpan(PlayerChip3, 2);
            Grid.SetColumn(PlayerChip3, 0);
            MainGridLayout.Children.Add(PlayerChip3);
            #endregion
            #region PlayerChips 4

            // Fourth seat chip, built the same way.
            PlayerChip4 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip4, 0);
            Grid.SetRowSpan(PlayerChip4, 2);
            Grid.SetColumn(PlayerChip4, 0);
            MainGridLayout.Children.Add(PlayerChip4);
            #endregion
            #region PlayerChips 5

            // Fifth seat chip, built the same way.
            PlayerChip5 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip5, 0);
            Grid.SetRowSpan(PlayerChip5, 2);
            Grid.SetColumn(PlayerChip5, 0);
            MainGridLayout.Children.Add(PlayerChip5);

            #endregion
            #region PlayerChips 6

            // Sixth seat chip, built the same way.
            PlayerChip6 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip6, 0);
            Grid.SetRowSpan(PlayerChip6, 2);
            Grid.SetColumn(PlayerChip6, 0);
            MainGridLayout.Children.Add(PlayerChip6);

            #endregion
            #region PlayerChips 7

            // Seventh seat chip, built the same way.
            PlayerChip7 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip7, 0);
            Grid.SetRowSpan(PlayerChip7, 2);
            Grid.SetColumn(PlayerChip7, 0);
            MainGridLayout.Children.Add(PlayerChip7);

            #endregion
            #region PlayerChips 8

            // Eighth seat chip, built the same way.
            PlayerChip8 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip8, 0);
            Grid.SetRowSpan(PlayerChip8, 2);
            Grid.SetColumn(PlayerChip8, 0);
            MainGridLayout.Children.Add(PlayerChip8);

            #endregion
            #region PlayerChips 9

            // Ninth seat chip, built the same way.
            PlayerChip9 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip9, 0);
            Grid.SetRowSpan(PlayerChip9, 2);
            Grid.SetColumn(PlayerChip9, 0);
            MainGridLayout.Children.Add(PlayerChip9);

            #endregion

            #region PlayerChips 10

            // Tenth and last seat chip; together with PlayerChip1 to PlayerChip9 this gives ten
            // player chip fields, each filled only by this method.
            PlayerChip10 = new CSTImageChip
            {
                PlayerChipSource = AnimationCLS.Icon_PlayerChip,
                PlayerChipValue = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ConvertHeightPixelsToDp(52),
                WidthRequest = App.ConvertWidthPixelsToDp(188),
                IsTourney = IsTourney,
            };

            Grid.SetRow(PlayerChip10, 0);
            Grid.SetRowSpan(PlayerChip10, 2);
            Grid.SetColumn(PlayerChip10, 0);
            // As the last child added in this method, this chip draws above every earlier view in
            // the cell where they overlap.
            MainGridLayout.Children.Add(PlayerChip10);

            #endregion
        }
        #endregion
    }
}
