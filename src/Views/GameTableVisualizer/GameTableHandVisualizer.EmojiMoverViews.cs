/*
 * Creates ten hidden, centered 50 by 50 images and stacks them all in the same cell of
 * MainGridLayout, each showing whatever its EmojiMoverSrc1 to EmojiMoverSrc10 binding supplies.
 * EmojiMover repeats one fixed sequence for each image: build it hidden, bind its Source, set its
 * grid position, then append it to the grid's children. The images share no state except the grid
 * they join and the binding context they inherit from it. MainGridLayout must already exist before
 * EmojiMover runs.
 */
#pragma warning disable CS0105
using BraroDex;
#pragma warning restore CS0105
using global::System;
using global::System.Collections.Generic;
using global::Xamarin.Forms;
using global::Xamarin.Forms.Xaml;
namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : global::Xamarin.Forms.ContentPage, global::System.IDisposable
    {
    /// <summary>
    /// Assigns the fields EmojiMover1 to EmojiMover10 and adds each image to MainGridLayout, so a
    /// null MainGridLayout throws at the first Add, after EmojiMover1 has been built. A second call
    /// does not remove the earlier images: it adds ten more, and the fields then refer only to the
    /// newest set.
    /// </summary>
    public void EmojiMover()
    {
      // The image starts with IsVisible false, so it is not drawn until other code shows it.
      // WidthRequest and HeightRequest of 50 fix its requested size, and Center alignment keeps it
      // in the middle of its cell instead of stretching to fill it.
      EmojiMover1 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj65 = this.EmojiMover1;
        // The binding names no Source, so it resolves EmojiMoverSrc1 against the image's
        // BindingContext, which it inherits from the grid once added. Mode Default takes
        // Image.Source's default mode, so values flow from the context to the image.
        __bindobj65.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc1"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      // Row 0 with a span of 2 and column 0 put the image in the same area as every other
      // EmojiMover image; for example, all ten cover rows 0 and 1 of the first column.
      global::Xamarin.Forms.Grid.SetRow(EmojiMover1, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover1, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover1, 0);
      // Adding in this order sets the drawing order, so when several images are visible at once,
      // the one added later is drawn on top of earlier ones.
      this.MainGridLayout.Children.Add(EmojiMover1);
      // EmojiMover2 through EmojiMover10 repeat the EmojiMover1 steps exactly, changing only the
      // field and the bound property name. Any change to size, alignment or placement has to be
      // made in all ten blocks to keep them aligned.
      EmojiMover2 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj66 = this.EmojiMover2;
        // The property name suffix matches the image number, so EmojiMover2 reads EmojiMoverSrc2.
        // A property missing from the context leaves the image without a source.
        __bindobj66.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc2"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover2, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover2, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover2, 0);
      this.MainGridLayout.Children.Add(EmojiMover2);
      EmojiMover3 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj67 = this.EmojiMover3;
        __bindobj67.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc3"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover3, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover3, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover3, 0);
      this.MainGridLayout.Children.Add(EmojiMover3);
      EmojiMover4 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj68 = this.EmojiMover4;
        __bindobj68.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc4"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover4, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover4, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover4, 0);
      this.MainGridLayout.Children.Add(EmojiMover4);
      EmojiMover5 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj69 = this.EmojiMover5;
        __bindobj69.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc5"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover5, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover5, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover5, 0);
      this.MainGridLayout.Children.Add(EmojiMover5);
      EmojiMover6 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj70 = this.EmojiMover6;
        __bindobj70.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc6"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover6, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover6, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover6, 0);
      this.MainGridLayout.Children.Add(EmojiMover6);
      EmojiMover7 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj71 = this.EmojiMover7;
        __bindobj71.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc7"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover7, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover7, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover7, 0);
      this.MainGridLayout.Children.Add(EmojiMover7);
      EmojiMover8 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj72 = this.EmojiMover8;
        __bindobj72.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc8"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover8, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover8, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover8, 0);
      this.MainGridLayout.Children.Add(EmojiMover8);
      EmojiMover9 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj73 = this.EmojiMover9;
        __bindobj73.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc9"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover9, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover9, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover9, 0);
      this.MainGridLayout.Children.Add(EmojiMover9);
      // EmojiMover10 is the last child added here, so of the ten images it is drawn on top when
      // visible.
      EmojiMover10 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50};
      {
        global::Xamarin.Forms.BindableObject __bindobj74 = this.EmojiMover10;
        __bindobj74.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc10"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover10, 0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover10, 2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover10, 0);
      // Once this Add completes, all ten images are children of the grid and each bound Source can
      // take effect whenever the grid's binding context supplies a value.
      this.MainGridLayout.Children.Add(EmojiMover10);
    }
    }
}
