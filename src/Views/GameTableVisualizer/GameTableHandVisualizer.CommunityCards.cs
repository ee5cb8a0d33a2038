/*
 * Builds two layers of the game-table page: the community-card slots and the player seats.
 * AddCommunityCards creates an upper row and a lower "RIT" row of five CSTImageFrame slots each,
 * plus five invisible Image elements bound to "TableDealCard". All of them go into the same cell
 * of MainGridLayout, so they are told apart only by their X/Y offsets. AddPlayerControls stacks
 * ten hidden seat controls in a one-cell grid and adds that grid to the same cell. Each call
 * creates fresh controls and appends them, so calling a method twice leaves two sets in
 * MainGridLayout. Grid children draw in the order they were added, so whatever is added later sits
 * on top.
 */
using System;

using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Rg.Plugins.Popup.Services;
using RoundedBoxView.Forms.Plugin.Abstractions;

using BraroDex.Views.GameTables;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTableVisualizer
{
	public partial class GameTableHandVisualizer : ContentPage
	{
		public void AddCommunityCards()
		{                       
			// Both values are in pixels and are converted to device units at each use.
			// Neighbouring slots are cw + offset = 137.6 px apart, and the outer slots are 2 *
			// 132.6 + 2 * 5 = 275.2 px from the centre. The five slots therefore sit at -275.2,
			// -137.6, 0, 137.6 and 275.2 px.
			const double cw = 132.6;
			const double offset = 5;
         
			// This must be set before the deal images below, because they copy it into their
			// TranslationY. With a DisplayScaleY of 1.5 it gives round(-180.0, 1) = -180.0.
			defualtCardYLocation = Math.Round(App.DisplayScaleY * -120.0f, 1);

			// Slot 5 is the right-most position, at +275.2 px. Every upper-row slot gets DefaultY
			// = -(30 px in dp), which puts the row just above the centre line.
			TableCard5 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw * 2 + offset * 2)),
		        DefaultY = App.ConvertHeightPixelsToDp(30f) * -1
	        };
			// Every element in this method uses row 0, a row span of 2 and column 0, so with
			// Center options they all start at the same middle point. DefaultX and DefaultY are
			// the only settings that differ from slot to slot.
			Grid.SetRow(TableCard5, 0);
			Grid.SetRowSpan(TableCard5, 2);
			Grid.SetColumn(TableCard5, 0);
			MainGridLayout.Children.Add(TableCard5);

			// Slot 4 sits one step right of centre, at +137.6 px.
			TableCard4 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw + offset)),
		        DefaultY = App.ConvertHeightPixelsToDp(30f) * -1
	        };
			Grid.SetRow(TableCard4, 0);
			Grid.SetRowSpan(TableCard4, 2);
			Grid.SetColumn(TableCard4, 0);
			MainGridLayout.Children.Add(TableCard4);

			// Slot 3 is the middle slot, with no horizontal offset.
			TableCard3 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = 0,
		        DefaultY = App.ConvertHeightPixelsToDp(30f) * -1
	        };
			Grid.SetRow(TableCard3, 0);
			Grid.SetRowSpan(TableCard3, 2);
			Grid.SetColumn(TableCard3, 0);
			MainGridLayout.Children.Add(TableCard3);

			// Slot 2 mirrors slot 4 by negating the same converted distance.
			TableCard2 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw + offset)) * -1,
		        DefaultY = App.ConvertHeightPixelsToDp(30f) * -1
	        };
			Grid.SetRow(TableCard2, 0);
			Grid.SetRowSpan(TableCard2, 2);
			Grid.SetColumn(TableCard2, 0);
			MainGridLayout.Children.Add(TableCard2);

			// Slot 1 mirrors slot 5, at -275.2 px.
			TableCard1 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw * 2 + offset * 2)) * -1,
		        DefaultY = App.ConvertHeightPixelsToDp(30f) * -1
	        };
			Grid.SetRow(TableCard1, 0);
			Grid.SetRowSpan(TableCard1, 2);
			Grid.SetColumn(TableCard1, 0);
			MainGridLayout.Children.Add(TableCard1);
            
			// Each slot is given the CLEARIMAGE value once it is in the grid, so the row starts
			// out empty.
			TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
			TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
			TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
			TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
			TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
            
			// The five deal images are created with Opacity 0, so they are invisible until
			// something changes it. Their size is scaled 30 x 42 rounded to one decimal; with both
			// scales at 2 that is 60.0 x 84.0. All five share TranslationX 0 and the same
			// TranslationY, so they stack on a single point above the card rows.
			TableCard01 = new Image
			{
				Opacity = 0,
				WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
				HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
				HorizontalOptions = LayoutOptions.Center, 
				VerticalOptions = LayoutOptions.Center, 

				TranslationX = 0, TranslationY = defualtCardYLocation
			};
            
			// Every deal image binds to the same "TableDealCard" path, so once a BindingContext
			// supplies it, all five show the same picture.
			TableCard01.SetBinding(Image.SourceProperty, "TableDealCard");
			Grid.SetRow(TableCard01, 0);
			Grid.SetRowSpan(TableCard01, 2);
			Grid.SetColumn(TableCard01, 0);
			MainGridLayout.Children.Add(TableCard01);

			// TableCard02 repeats TableCard01's settings exactly; nothing but the field it is
			// stored in tells them apart.
			TableCard02 = new Image
			{
				Opacity = 0,
				WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
				HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
				HorizontalOptions = LayoutOptions.Center, 
				VerticalOptions = LayoutOptions.Center, 

				TranslationX = 0, TranslationY = defualtCardYLocation
			};
            
			TableCard02.SetBinding(Image.SourceProperty, "TableDealCard");
			Grid.SetRow(TableCard02, 0);
			Grid.SetRowSpan(TableCard02, 2);
			Grid.SetColumn(TableCard02, 0);
			MainGridLayout.Children.Add(TableCard02);

			TableCard03 = new Image
			{
				Opacity = 0,
				WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
				HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
				HorizontalOptions = LayoutOptions.Center, 
				VerticalOptions = LayoutOptions.Center, 

				TranslationX = 0, TranslationY = defualtCardYLocation
			};
            
			TableCard03.SetBinding(Image.SourceProperty, "TableDealCard");
			Grid.SetRow(TableCard03, 0);
			Grid.SetRowSpan(TableCard03, 2);
			Grid.SetColumn(TableCard03, 0);
			MainGridLayout.Children.Add(TableCard03);

			// TableCard04 is likewise a copy with identical size, opacity, binding and position.
			TableCard04 = new Image
			{
				Opacity = 0,
				WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1),
				HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
				HorizontalOptions = LayoutOptions.Center, 
				VerticalOptions = LayoutOptions.Center, 

				TranslationX = 0, TranslationY = defualtCardYLocation
			};
            
			TableCard04.SetBinding(Image.SourceProperty, "TableDealCard");
			Grid.SetRow(TableCard04, 0);
			Grid.SetRowSpan(TableCard04, 2);
			Grid.SetColumn(TableCard04, 0);
			MainGridLayout.Children.Add(TableCard04);

			// TableCard05 is the last deal image; it is added after the other four, so it draws
			// above them.
			TableCard05 = new Image
			{
				Opacity = 0,
				WidthRequest = Math.Round(App.DisplayScaleX * 30.0f, 1), 
				HeightRequest = Math.Round(App.DisplayScaleY * 42.0f, 1),
				HorizontalOptions = LayoutOptions.Center, 
				VerticalOptions = LayoutOptions.Center, 

				TranslationX = 0, TranslationY = defualtCardYLocation
			};
            
			TableCard05.SetBinding(Image.SourceProperty, "TableDealCard");
			Grid.SetRow(TableCard05, 0);
			Grid.SetRowSpan(TableCard05, 2);
			Grid.SetColumn(TableCard05, 0);
			MainGridLayout.Children.Add(TableCard05);

			// The RIT row reuses the upper row's X offsets, so each RIT slot lines up under the
			// same-numbered upper slot. Its DefaultY is positive, which places it below the centre
			// line. That Y comes from DisplayScaleY, not from ConvertHeightPixelsToDp; a scale of
			// 1.5 gives round(27.0, 1) = 27.0.
			TableRITCard5 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw * 2 + offset * 2)),
		        DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1)
	        };
			Grid.SetRow(TableRITCard5, 0);
			Grid.SetRowSpan(TableRITCard5, 2);
			Grid.SetColumn(TableRITCard5, 0);
			MainGridLayout.Children.Add(TableRITCard5);

			TableRITCard4 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw + offset)),
		        DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1)
	        };
			Grid.SetRow(TableRITCard4, 0);
			Grid.SetRowSpan(TableRITCard4, 2);
			Grid.SetColumn(TableRITCard4, 0);
			MainGridLayout.Children.Add(TableRITCard4);

			// RIT slot 3 is centred horizontally, like upper slot 3.
			TableRITCard3 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = 0,
		        DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1)
	        };
			Grid.SetRow(TableRITCard3, 0);
			Grid.SetRowSpan(TableRITCard3, 2);
			Grid.SetColumn(TableRITCard3, 0);
			MainGridLayout.Children.Add(TableRITCard3);

			TableRITCard2 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw + offset)) * -1,
		        DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1)
	        };
			Grid.SetRow(TableRITCard2, 0);
			Grid.SetRowSpan(TableRITCard2, 2);
			Grid.SetColumn(TableRITCard2, 0);
			MainGridLayout.Children.Add(TableRITCard2);

			// RIT slot 1 is the left-most RIT position and is the last slot added to
			// MainGridLayout.
			TableRITCard1 = new CSTImageFrame
	        {
		        HorizontalOptions = LayoutOptions.Center,
		        VerticalOptions = LayoutOptions.Center,
		        DefaultX = App.ConvertWidthPixelsToDp((float)(cw * 2 + offset * 2)) * -1,
		        DefaultY = Math.Round(App.DisplayScaleY * 18.0f, 1)
	        };
			Grid.SetRow(TableRITCard1, 0);
			Grid.SetRowSpan(TableRITCard1, 2);
			Grid.SetColumn(TableRITCard1, 0);
			MainGridLayout.Children.Add(TableRITCard1);

			// The RIT slots are cleared the same way as the upper row, so both rows start blank.
			TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
			TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
			TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
			TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
			TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
		}

		public void AddPlayerControls()
		{
			// The container fills its cell, so the seat controls share the full area of the card
			// layer.
			playercontrolset = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
			// One star row and one star column make a single cell that takes all the space; the
			// 100 weight has no effect when it is the only entry.
			playercontrolset.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
			playercontrolset.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

			// Seats 1 to 10 differ only in PlayerSeatPosition. All start in PlayerState.HIDE with
			// zero translation, so they overlap at the centre until their state or position is
			// changed.
			Player1 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 1, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player2 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 2, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player3 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 3, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player4 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 4, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player5 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 5, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player6 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 6, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player7 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 7, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player8 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 8, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player9 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 9, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
			Player10 = new CSTVisualizerPlayerControl { PlayerSeatPosition = 10, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };

			// Children.Add(view, 0, 0) puts every seat in column 0, row 0. Seat 10 is added last,
			// so it draws on top where seats overlap.
			playercontrolset.Children.Add(Player1, 0, 0);
			playercontrolset.Children.Add(Player2, 0, 0);
			playercontrolset.Children.Add(Player3, 0, 0);
			playercontrolset.Children.Add(Player4, 0, 0);
			playercontrolset.Children.Add(Player5, 0, 0);
			playercontrolset.Children.Add(Player6, 0, 0);
			playercontrolset.Children.Add(Player7, 0, 0);
			playercontrolset.Children.Add(Player8, 0, 0);
			playercontrolset.Children.Add(Player9, 0, 0);
			playercontrolset.Children.Add(Player10, 0, 0);
         
			// The container is placed in the same cell, with the same two-row span, as the card
			// elements.
			Grid.SetRow(playercontrolset, 0);
			Grid.SetRowSpan(playercontrolset, 2);
			Grid.SetColumn(playercontrolset, 0);
			// Where it lands relative to the cards depends on the call order: if it is added after
			// AddCommunityCards, the seats draw above the cards.
			MainGridLayout.Children.Add(playercontrolset);
		}
	}
}
