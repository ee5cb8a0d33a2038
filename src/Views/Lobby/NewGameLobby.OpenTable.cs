/*
 * Opens a game table for a tapped lobby item. The item is stored in ObjLobbyData, and IsTapped
 * blocks repeat taps until ExecuteOpenGameTable or an error clears it.
 */
using System;
using Xamarin.Forms;
using BraroDex;
using BraroDex.Views.CommonPages;
using BraroDex.UtilityClasses;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using BraroDex.Resource;
using Plugin.SimpleAudioPlayer;
using DLToolkit.Forms.Controls;
using ProgressRingControl.Forms.Plugin;
using BraroDex.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;

namespace BraroDex.Views.Lobby
{
	public partial class NewGameLobby : Xamarin.Forms.ContentPage, IDisposable
	{
		private async void ExecuteOpenGameTable()
		{
			try
			{
				// When a table is already open, nothing is sent, but the flags are still reset.
				if (!ModCommon.IsGameTableOpen)
				{
					ModCommon.ImplemultiTable.NotifyMultiGameTableControl(ObjLobbyData);
					MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
				}
				// Clearing both flags lets the lobby accept another tap.
				vm.IsBusy = false;
				IsTapped = false;
			}
			catch (Exception ex)
			{
				// Reset on failure too, so taps aren't blocked for good.
				IsTapped = false;
				vm.IsBusy = false;
				ModCommon.TraceLog("Error Lobby-GetProtectedCommand[INNER] " + ex.Message.ToString());
			}
		}

		private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				if (e.Item == null)
				{
					return;
				}
				if (!IsTapped)
				{
					IsTapped = true;
					// Read later by ExecuteOpenGameTable and passed to the multi-table control.
					ObjLobbyData = e.Item;
					OnTapOpenGameTable();
				}
			}
			catch (Exception ex)
			{
				IsTapped = false;
				ModCommon.TraceLog("Error NewGameLobby-Handle_ItemTapped " + ex.Message.ToString());
			}
		}
	}
}
