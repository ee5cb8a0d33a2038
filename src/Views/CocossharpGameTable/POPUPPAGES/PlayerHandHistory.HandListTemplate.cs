/*
 * Builds the row template for a hand-history list inside a popup page, and lets the page set its
 * own card images by slot number. LoadDataTemplate looks up two converters through FindResource
 * and builds a ten-column grid. It layers a background image, seven hand-card images from
 * CreateHandCardImage, five open-card images from CreateOpenCardImage and labels bound to the
 * row's data, then wraps the grid in a NativeViewCell. Separately, showCardImage maps numbers 9
 * through 15 onto the page's MyCard1 to MyCard7 image sources.
 */
using System;
using BraroDex.CustomControls;
using BraroDex.ServiceManager;
using BraroDex.ViewModels;
using BraroDex.Views.CocossharpGameTable.Component;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// The number minus eight gives the card index, so 11 sets MyCard3 and 15 sets MyCard7. The
        /// checks are separate ifs on distinct values, so at most one branch runs, and any number
        /// outside 9 to 15 leaves every image unchanged.
        /// </summary>
        public async void showCardImage (String image, int num) {
            if(num == 9) {
                MyCard1.Source = getHandGameCardimage(image);
            }
            if(num == 10) {
                MyCard2.Source = getHandGameCardimage(image);
            }
            if(num == 11) {
                MyCard3.Source = getHandGameCardimage(image);
            }
            if(num == 12) {
                MyCard4.Source = getHandGameCardimage(image);
            }
            if(num == 13) {
                MyCard5.Source = getHandGameCardimage(image);
            }
            if(num == 14) {
                MyCard6.Source = getHandGameCardimage(image);
            }
            if(num == 15) {
                MyCard7.Source = getHandGameCardimage(image);
            }
        }



        /// <summary>
        /// The page's own Resources win over the application's, so a page-level entry with the same
        /// key overrides a global one. If the key is in neither dictionary, the application
        /// dictionary's indexer throws rather than returning null.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// All seven hand cards are placed in the same grid cell and are told apart only by
        /// TranslationX. The position converter computes it from HHCurentHandGameID, with the
        /// card's number ("1" to "7") as the converter parameter. The image source binds straight
        /// to cardPath without a converter.
        /// </summary>
        Image CreateHandCardImage(string cardPath, string cardPosition, IValueConverter cardPositionConverter)
        {
            var cardImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 143,
                WidthRequest = 102
            };
            cardImage.SetBinding(Image.SourceProperty, cardPath);
            cardImage.SetBinding(VisualElement.TranslationXProperty, new Binding("HHCurentHandGameID", converter: cardPositionConverter, converterParameter: cardPosition));
            return cardImage;
        }

        /// <summary>
        /// Unlike hand cards, open cards pass their source through cardConverter and get no
        /// translation. Each sits centred in its own column.
        /// </summary>
        Image CreateOpenCardImage(string cardPath, IValueConverter cardConverter)
        {
            var cardImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 143,
                WidthRequest = 102
            };
            cardImage.SetBinding(Image.SourceProperty, new Binding(cardPath, converter: cardConverter));
            return cardImage;
        }

        /// <summary>
        /// A new grid and new views are built on every call, so each cell gets its own children.
        /// The converters are fetched once per call and shared by every image in that cell.
        /// </summary>
        object LoadDataTemplate()
        {
            var cardPositionConverter = (IValueConverter)FindResource("HHCardPOSX");
            var cardConverter = (IValueConverter)FindResource("cardConverter");

            // The star weights add up to 100 (2 + 2×18.2 + 4 + 5×11.12 + 2). That makes them read
            // as percentages, so each open-card column takes 11.12% of the width. Row 0 is fixed
            // at 300 and row 1 at 12, and nothing here is placed in row 1.
            var clubGrid = new Grid
            {
                StyleId = "ClubGrid",
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*") },

                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("18.2*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("18.2*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("11.12*")},
                    new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*")}


                },
                RowDefinitions =
                {
                    new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("300")},
                    new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("12")}
                }
            };

            // In Children.Add(view, left, right, top, bottom) the right and bottom bounds are
            // exclusive, so 0, 10 spans all ten columns. The background is added first so that
            // later children draw over it.
            clubGrid.Children.Add(new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = "HandCardsBG"
            }, 0, 10, 0, 1);

            // Each card spans columns 1–2, and the order of adding sets the stacking. MyCard4 goes
            // in second, so cards 2, 3, 5, 6 and 7 draw over it where they overlap.
            clubGrid.Children.Add(CreateHandCardImage("MyCard1", "1", cardPositionConverter), 1, 3, 0, 1);
            clubGrid.Children.Add(CreateHandCardImage("MyCard4", "4", cardPositionConverter), 1, 3, 0, 1);
            clubGrid.Children.Add(CreateHandCardImage("MyCard2", "2", cardPositionConverter), 1, 3, 0, 1);
            clubGrid.Children.Add(CreateHandCardImage("MyCard3", "3", cardPositionConverter), 1, 3, 0, 1);
            clubGrid.Children.Add(CreateHandCardImage("MyCard5", "5", cardPositionConverter), 1, 3, 0, 1);
            clubGrid.Children.Add(CreateHandCardImage("MyCard6", "6", cardPositionConverter), 1, 3, 0, 1);
            clubGrid.Children.Add(CreateHandCardImage("MyCard7", "7", cardPositionConverter), 1, 3, 0, 1);

            // Columns 4 to 8 each hold one open card. Column 3 is left empty as a gap after the
            // hand cards.
            clubGrid.Children.Add(CreateOpenCardImage("OpenCard1", cardConverter), 4, 5, 0, 1);
            clubGrid.Children.Add(CreateOpenCardImage("OpenCard2", cardConverter), 5, 6, 0, 1);
            clubGrid.Children.Add(CreateOpenCardImage("OpenCard3", cardConverter), 6, 7, 0, 1);
            clubGrid.Children.Add(CreateOpenCardImage("OpenCard4", cardConverter), 7, 8, 0, 1);
            clubGrid.Children.Add(CreateOpenCardImage("OpenCard5", cardConverter), 8, 9, 0, 1);

            var handNumberLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 5, 0, 0)
            };
            // For a HandNumber of 57 the label reads "Hands ID: 57".
            handNumberLabel.SetBinding(Label.TextProperty, "HandNumber", stringFormat: "Hands ID: {0}");
            clubGrid.Children.Add(handNumberLabel, 0, 10, 0, 1);

            var playerNameLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 0, 0, 6)
            };
            playerNameLabel.SetBinding(Label.TextProperty, "PlayerName");
            // Spanning only columns 0–5 keeps the name on the left part of the row, clear of the
            // last open cards.
            clubGrid.Children.Add(playerNameLabel, 0, 6, 0, 1);

            clubGrid.Children.Add(new Label
            {
                Text = "",
                TextColor = Color.White,
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 5)
            }, 0, 10, 0, 1);

            clubGrid.Children.Add(new Label
            {
                Text = "",
                TextColor = Color.FromRgba(245, 99, 96, 255),
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 10, 5)
            }, 0, 10, 0, 1);

            // The grid becomes the cell's View, so the returned object can serve as the list's
            // cell for each row.
            return new BraroDex.NativeControls.NativeViewCell
            {
                View = clubGrid
            };
        }
    }
}
