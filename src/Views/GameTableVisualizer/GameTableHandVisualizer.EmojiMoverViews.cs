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
    public void EmojiMover()
    {
      EmojiMover1 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj65 = this.EmojiMover1;
        __bindobj65.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc1"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover1, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover1, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover1, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover1);
      EmojiMover2 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj66 = this.EmojiMover2;
        __bindobj66.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc2"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover2, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover2, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover2, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover2);
      EmojiMover3 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj67 = this.EmojiMover3;
        __bindobj67.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc3"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover3, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover3, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover3, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover3);
      EmojiMover4 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj68 = this.EmojiMover4;
        __bindobj68.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc4"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover4, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover4, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover4, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover4);
      EmojiMover5 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj69 = this.EmojiMover5;
        __bindobj69.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc5"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover5, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover5, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover5, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover5);
      EmojiMover6 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj70 = this.EmojiMover6;
        __bindobj70.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc6"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover6, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover6, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover6, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover6);
      EmojiMover7 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj71 = this.EmojiMover7;
        __bindobj71.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc7"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover7, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover7, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover7, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover7);
      EmojiMover8 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj72 = this.EmojiMover8;
        __bindobj72.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc8"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover8, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover8, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover8, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover8);
      EmojiMover9 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj73 = this.EmojiMover9;
        __bindobj73.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc9"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover9, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover9, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover9, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover9);
      EmojiMover10 = new global::Xamarin.Forms.Image {IsVisible = false, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, WidthRequest = (double)50, HeightRequest = (double)50};
      {
        global::Xamarin.Forms.BindableObject __bindobj74 = this.EmojiMover10;
        __bindobj74.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding{Path = new global::Xamarin.Forms.PropertyPath("EmojiMoverSrc10"), Mode = global::Xamarin.Forms.BindingMode.Default});
      }
      global::Xamarin.Forms.Grid.SetRow(EmojiMover10, (int)0);
      global::Xamarin.Forms.Grid.SetRowSpan(EmojiMover10, (int)2);
      global::Xamarin.Forms.Grid.SetColumn(EmojiMover10, (int)0);
      this.MainGridLayout.Children.Add(EmojiMover10);
    }
    }
}
