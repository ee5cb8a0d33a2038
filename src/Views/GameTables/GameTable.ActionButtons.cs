/*
 * Builds the betting and action controls at the bottom of the game table and adds them to
 * MainGridLayout. The bet bar sits in row 0, while the action buttons, pre-play buttons and action
 * control all share cell row 1, column 0. Their click and value events are forwarded to the page's
 * own handlers.
 */
using System;
using Xamarin.Forms;
using BraroDex.Views.GameTables.SubViews;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : Xamarin.Forms.ContentPage, IDisposable
    {
        public void AddActionButtons()
        {
            // The bet bar starts hidden and is anchored to the end and bottom of its cell, then
            // shifted up and left by negative translations converted from pixels.
            BetBar = new CSTGameTableBetBarControl()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = App.ConvertHeightPixelsToDp(741),
                TranslationY = App.ConvertHeightPixelsToDp(53) * -1,
                TranslationX = App.ConvertWidthPixelsToDp(20) * -1,

            };
            // The keypad is shown only for game IDs "1", "13", "8" and "9". Any other ID hides it.
            if (objTable.GameID == "1" || objTable.GameID == "13" || objTable.GameID == "8" || objTable.GameID == "9")
            {
                BetBar.IsVisibleKeypad = true;
            }
            else
            {
                BetBar.IsVisibleKeypad = false;
            }
            BetBar.OnBetbarValueChange += (obj1, obj2) =>
            {
                BetBar_OnBetbarValueChange(obj1, obj2);
            };
            Grid.SetRow(BetBar, 0);
            Grid.SetColumn(BetBar, 0);
            MainGridLayout.Children.Add(BetBar);


            // The action buttons, pre-play buttons and action control are all placed in the same
            // grid cell. Only the first two start hidden, so the action control is the one visible
            // at first.
            PlayerActionButton = new CSTActionButtons()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, 0, 0, 0) : new Thickness(0, 0, 0, App.ConvertHeightPixelsToDp(25))
            };
            PlayerActionButton.OnButtonClickEvent += (obj1, obj2) =>
            {
                OnButtonClickEvent(obj1, obj2);
            };

            Grid.SetRow(PlayerActionButton, 1);
            Grid.SetColumn(PlayerActionButton, 0);
            MainGridLayout.Children.Add(PlayerActionButton);
            // The tourney flag is handed to the action buttons through a method here, and to the
            // action control through a property at the end.
            PlayerActionButton.SetIsTourney(IsTourney);

            PlayerPrePlayButton = new CSTPrePlayButton()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, 0, 0, 0) : new Thickness(0, 0, 0, App.ConvertHeightPixelsToDp(25))
            };
            PlayerPrePlayButton.OnButtonClickEvent += (obj1, obj2) =>
            {
                OnButtonClickEvent(obj1, obj2);
            };
            Grid.SetRow(PlayerPrePlayButton, 1);
            Grid.SetColumn(PlayerPrePlayButton, 0);
            MainGridLayout.Children.Add(PlayerPrePlayButton);

            ActionControl = new CSTActionControl()
            {

                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, 0, 0, 0) : new Thickness(0, 0, 0, App.ConvertHeightPixelsToDp(25))
            };
            ActionControl.OnButtonClickEvent += (obj1, obj2) =>
            {
                ActionControl_OnButtonClickEvent(obj1, obj2);
            };
            Grid.SetRow(ActionControl, 1);
            Grid.SetColumn(ActionControl, 0);
            MainGridLayout.Children.Add(ActionControl);

            ActionControl.IsTourney = IsTourney;
        }

    }
}
