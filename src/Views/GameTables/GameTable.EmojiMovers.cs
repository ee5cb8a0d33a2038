/*
 * Adds overlay controls to MainGridLayout: ten hidden emoji images and a pre/post-flop action
 * button bar. Every control goes into row 0, column 0, spanning two rows. They therefore all stack
 * over the same area and are shown or hidden rather than moved between cells. Each emoji image
 * takes its source from its own EmojiMoverSrc property on the binding context. The button bar's
 * events are forwarded to this page, with bet amount calculations handed on to BetBar.
 * MainGridLayout must exist before either builder runs, since both add straight into its Children.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Creates EmojiMover1 through EmojiMover10 with identical settings; only the field and the
        /// bound property name differ, so EmojiMover3 reads EmojiMoverSrc3. Calling this twice adds
        /// a second set of ten images to the grid, and the fields then refer only to the newer set.
        /// </summary>
        public void EmojiMover()
        {
            // The image starts hidden, centered in its area, and requests 50 by 50 units, so it
            // appears only once other code sets IsVisible to true.
            EmojiMover1 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            // The binding names no source, so it resolves against the BindingContext the image
            // inherits from the page. If that context has no EmojiMoverSrc1 property, the image
            // source stays unset.
            EmojiMover1.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc1"));
            Grid.SetRow(EmojiMover1, 0);
            Grid.SetRowSpan(EmojiMover1, 2);
            Grid.SetColumn(EmojiMover1, 0);
            // In a Grid, children added later draw above earlier ones in the same cell. Where
            // these images overlap, EmojiMover10 ends up on top of EmojiMover1.
            MainGridLayout.Children.Add(EmojiMover1);

            EmojiMover2 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover2.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc2"));
            Grid.SetRow(EmojiMover2, 0);
            Grid.SetRowSpan(EmojiMover2, 2);
            Grid.SetColumn(EmojiMover2, 0);
            MainGridLayout.Children.Add(EmojiMover2);


            EmojiMover3 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover3.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc3"));
            Grid.SetRow(EmojiMover3, 0);
            Grid.SetRowSpan(EmojiMover3, 2);
            Grid.SetColumn(EmojiMover3, 0);
            MainGridLayout.Children.Add(EmojiMover3);


            EmojiMover4 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover4.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc4"));
            Grid.SetRow(EmojiMover4, 0);
            Grid.SetRowSpan(EmojiMover4, 2);
            Grid.SetColumn(EmojiMover4, 0);
            MainGridLayout.Children.Add(EmojiMover4);


            EmojiMover5 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover5.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc5"));
            Grid.SetRow(EmojiMover5, 0);
            Grid.SetRowSpan(EmojiMover5, 2);
            Grid.SetColumn(EmojiMover5, 0);
            MainGridLayout.Children.Add(EmojiMover5);


            EmojiMover6 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover6.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc6"));
            Grid.SetRow(EmojiMover6, 0);
            Grid.SetRowSpan(EmojiMover6, 2);
            Grid.SetColumn(EmojiMover6, 0);
            MainGridLayout.Children.Add(EmojiMover6);

            EmojiMover7 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover7.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc7"));
            Grid.SetRow(EmojiMover7, 0);
            Grid.SetRowSpan(EmojiMover7, 2);
            Grid.SetColumn(EmojiMover7, 0);
            MainGridLayout.Children.Add(EmojiMover7);

            EmojiMover8 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover8.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc8"));
            Grid.SetRow(EmojiMover8, 0);
            Grid.SetRowSpan(EmojiMover8, 2);
            Grid.SetColumn(EmojiMover8, 0);
            MainGridLayout.Children.Add(EmojiMover8);

            EmojiMover9 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover9.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc9"));
            Grid.SetRow(EmojiMover9, 0);
            Grid.SetRowSpan(EmojiMover9, 2);
            Grid.SetColumn(EmojiMover9, 0);
            MainGridLayout.Children.Add(EmojiMover9);

            EmojiMover10 = new Image
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50,
                HeightRequest = 50
            };
            EmojiMover10.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc10"));
            Grid.SetRow(EmojiMover10, 0);
            Grid.SetRowSpan(EmojiMover10, 2);
            Grid.SetColumn(EmojiMover10, 0);
            MainGridLayout.Children.Add(EmojiMover10);
        }


        /// <summary>
        /// Builds the hidden pre/post-flop action bar, wires its three events and adds it to the
        /// grid. Any exception is logged and swallowed, so the page carries on with the bar partly
        /// set up or missing, depending on which step threw. If this runs after EmojiMover, the bar
        /// draws above the emoji images.
        /// </summary>
        public void AddPREPOSTActionButtons()
        {
            try
            {
                // On Android the bar sits flush with the bottom edge. On other platforms it gets a
                // bottom margin equal to the value App.ConvertHeightPixelsToDp returns for 38.
                PlayerPREPOSTActionButton = new SubViews.CSTPreAndPostFlopActionButtons()
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Margin = Device.RuntimePlatform == "Android" ? new Thickness(0, 0, 0, 0) : new Thickness(0, 0, 0, App.ConvertHeightPixelsToDp(38))
                };
                // The handlers are anonymous lambdas, so they cannot be removed later with -=. The
                // bar keeps a reference to this page for as long as the bar itself lives.
                PlayerPREPOSTActionButton.OnButtonClickEventNew += (obj1, obj2) =>
                {
                    OnButtonClickEventNew(obj1, obj2);
                };
                PlayerPREPOSTActionButton.OnCalculateBetAmount += (obj1, obj2) =>
                {
                    OnCalculateBetAmount(obj1, obj2);
                };
                // The all-in event is routed to CalculateBetAmountForAllIn, which has no On
                // prefix, unlike the other bet handler.
                PlayerPREPOSTActionButton.OnCalculateBetAmountForAllIn += (obj1, obj2) =>
                {
                    CalculateBetAmountForAllIn(obj1, obj2);
                };
                Grid.SetRow(PlayerPREPOSTActionButton, 0);
                Grid.SetRowSpan(PlayerPREPOSTActionButton, 2);
                Grid.SetColumn(PlayerPREPOSTActionButton, 0);
                MainGridLayout.Children.Add(PlayerPREPOSTActionButton);
                // Tournament mode is read from IsTourney as it stands at this call; later changes
                // to IsTourney are not passed to the bar by this method.
                PlayerPREPOSTActionButton.SetIsTourney(IsTourney);
            }
            catch (Exception e)
            {
                // Only the exception message is logged, prefixed with the method name, so the
                // stack trace is lost.
                ModCommon.TraceLog("GameTable AddPREPOSTActionButtons : " + e.Message);
            }
        }

        /// <summary>
        /// Passes the action type and value from the button bar unchanged to BetBar. BetBar must
        /// already be assigned by the time the bar raises OnCalculateBetAmount.
        /// </summary>
        public void OnCalculateBetAmount(string ActionType, double Actionvalue)
        {
            BetBar.CalculateBetAmount(ActionType, Actionvalue);
        }

        /// <summary>
        /// Same pass-through as OnCalculateBetAmount, but it targets BetBar's all-in calculation
        /// and is invoked by the bar's OnCalculateBetAmountForAllIn event.
        /// </summary>
        public void CalculateBetAmountForAllIn(string ActionType, double Actionvalue)
        {
            BetBar.CalculateBetAmountForAllIn(ActionType, Actionvalue);
        }
    }
}
