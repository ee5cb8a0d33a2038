/*
 * Builds a list item template in which each item becomes a one-cell grid showing a single image
 * bound to the item's Value.
 */
using Rg.Plugins.Popup.Pages;
using System;
using BraroDex.Helpers;
using BraroDex.ViewModels;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using System.Drawing;
using BraroDex.Models;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileDataForCobra : PopupPage, IDisposable
    {

        private DataTemplate CreateEmojiItemTemplate()
        {
            // The factory runs each time an item is realized, so every item gets its own grid and
            // image.
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                // The fixed 135-unit row sets item height whatever the image size.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(135) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                var emojiImage = new Xamarin.Forms.Image
                {
                    Margin = new Thickness(5),
                    HeightRequest = 128,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetRow(emojiImage, 0);
                Grid.SetColumn(emojiImage, 0);
                // The path resolves against each item's binding context, which must expose Value
                // as an image source.
                emojiImage.SetBinding(Xamarin.Forms.Image.SourceProperty, "Value");

                itemGrid.Children.Add(emojiImage);
                return itemGrid;
            });
        }
    }
}
