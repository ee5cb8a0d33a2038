/*
 * Part of the GameTable page that prepares a table for play. It registers the table in the
 * app-wide player-cards list, picks the table and card-back images from settings with fixed
 * fallbacks, and redraws dealt community cards when the theme changes. It also resets the main
 * pot, hands the shared table handlers to the seats and buttons, and subscribes view-model events
 * to this page's handlers. Each method catches and logs its own exceptions through
 * ModCommon.TraceLog rather than rethrowing. The theme methods update local state first, then
 * forward a notice through objBaseGameTable, which is skipped when that field is null.
 */
using System;
using BraroDex.External;
using BraroDex.Interfaces;
using BraroDex.Models;
using BraroDex.Service;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.ViewModels.Socket;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.Popup;
using BraroDex.Views.Registration;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.Views.GameTables.SubViews.CSTActionButtons;
using Rg.Plugins.Popup.Pages;
using BraroDex.Views.Summary;
using Xamarin.Essentials;
using ProgressRingControl.Forms.Plugin;
using BraroDex.Views.Payment;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Plugin.Badge;
using BraroDex.Views.Help;
using System.Linq;
using Android.Graphics;
using Android.Content;
using Plugin.Share;
using static Xamarin.Forms.Shapes.Rectangle;
using Plugin.Share.Abstractions;
using Newtonsoft.Json;

namespace BraroDex.Views.GameTables
{
	public partial class GameTable : ContentPage
	{
		public void AddSmallTableTabBar()
		{
			try
			{
				// A tournament table's key is the tournament id and table id joined with a dash,
				// so tournament 12, table 3 gives "12-3". This keeps it apart from a cash table
				// whose id is 3. ObjPlayerCards.TableID and RefererID always receive the same key.
				if (IsTourney == false)
				{
					ObjPlayerCards.TableID = Convert.ToString(objTable.tableid);
					RefererID = Convert.ToString(objTable.tableid);
				}
				else
				{
					ObjPlayerCards.TableID = Convert.ToString(objTable.Tournamentid + "-" + objTable.tableid);

					RefererID = Convert.ToString(objTable.Tournamentid + "-" + objTable.tableid);
				}

				ObjPlayerCards.IsHighlight = false;
				ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;
				// The card entry is added only when no entry with this TableID exists, so calling
				// this again for the same table keeps one entry per table.
				var Item = App.PlayerCardsList.Where(x => x.TableID == ObjPlayerCards.TableID).ToList();
				try
				{
					if (Item == null || Item.Count == 0)
					{
						App.PlayerCardsList.Add(ObjPlayerCards);
					}
				}
				catch (Exception ex)
				{
					ModCommon.TraceLog(string.Format("GameTable - AddSmallTableTabBar[INNER] {0}{1}", ex.Message, ex.StackTrace));
				}

				// The header-change message is sent after the list is updated, so any subscriber
				// that reads App.PlayerCardsList sees this table's entry.
				MessagingCenter.Send(((App)Application.Current), "ChangeTopHeader");

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog(string.Format("GameTable - AddSmallTableTabBar {0}{1}", ex.Message, ex.StackTrace));
			}
		}
		public void SetTableTheme()
		{
			try
			{
				// Only an empty setting selects the default "GameTable1". Any other value,
				// including null, is used as the background name.
				if (SettingsImplementationChanges.TABLENAME != "")
				{
					objGameTablesViewModel.TableBackground = SettingsImplementationChanges.TABLENAME;
				}
				else
				{
					objGameTablesViewModel.TableBackground = "GameTable1";
				}

				// The card-back setting follows the same rule, with "backcard3" as the fallback
				// for an empty value.
				if (SettingsImplementationChanges.BACKCARDNAME != "")
				{
					objGameTablesViewModel.TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
				}
				else
				{
					objGameTablesViewModel.TableDealCard = "backcard3";
				}

				// The outer table background is always "Tablebgmain" and does not come from
				// settings.
				objGameTablesViewModel.MainTableBackground = "Tablebgmain";
				// Player controls are notified after the view-model properties are set. This way
				// they pick up the new background and card-back names.
				objBaseGameTable?.NotifyPlayerControl(0, "CHANGETHEME", new string[] { "CHANGETHEME" });
			}
			catch (Exception ex)
			{
				// On any failure all three images are reset to their defaults, so the table never
				// keeps a partly applied theme.
				objGameTablesViewModel.MainTableBackground = "Tablebgmain";
				objGameTablesViewModel.TableBackground = "GameTable1";
				objGameTablesViewModel.TableDealCard = "backcard3";
				ModCommon.TraceLog("Error GameTableNew -  SetTableTheme " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		public void SetFaceCardTheme()
		{
			try
			{
				// Only slots that already show a card are redrawn. Slots still at BLANKIMAGE are
				// undealt and stay blank.
				if (TableCard1.CardSource != GameTableCard.BLANKIMAGE)
				{
					TableCard1.SetCardValue("CHANGETHEME");
				}

				if (TableCard2.CardSource != GameTableCard.BLANKIMAGE)
				{
					TableCard2.SetCardValue("CHANGETHEME");
				}

				if (TableCard3.CardSource != GameTableCard.BLANKIMAGE)
				{
					TableCard3.SetCardValue("CHANGETHEME");
				}

				if (TableCard4.CardSource != GameTableCard.BLANKIMAGE)
				{
					TableCard4.SetCardValue("CHANGETHEME");
				}

				if (TableCard5.CardSource != GameTableCard.BLANKIMAGE)
				{
					TableCard5.SetCardValue("CHANGETHEME");
				}

				// The second row of community cards is checked only on RIT tables.
				if (IsRITTable)
				{

					if (TableRITCard1.CardSource != GameTableCard.BLANKIMAGE)
					{
						TableRITCard1.SetCardValue("CHANGETHEME");
					}

					if (TableRITCard2.CardSource != GameTableCard.BLANKIMAGE)
					{
						TableRITCard2.SetCardValue("CHANGETHEME");
					}

					if (TableRITCard3.CardSource != GameTableCard.BLANKIMAGE)
					{
						TableRITCard3.SetCardValue("CHANGETHEME");
					}

					if (TableRITCard4.CardSource != GameTableCard.BLANKIMAGE)
					{
						TableRITCard4.SetCardValue("CHANGETHEME");
					}

					if (TableRITCard5.CardSource != GameTableCard.BLANKIMAGE)
					{
						TableRITCard5.SetCardValue("CHANGETHEME");
					}

				}

				// Players are told to redraw their own face cards after the community cards have
				// been updated.
				objBaseGameTable?.NotifyPlayerControl(0, "CHANGEFACECARDTHEME", new string[] { "CHANGEFACECARDTHEME" });
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableNew -  SetFaceCardTheme " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		public void SetMainPotDefaultPosition()
		{
			try
			{
				// Both the view-model pot and the MainPot control's chip value are set to 0, so
				// the bound value and the control agree.
				objGameTablesViewModel.PotValue = 0;
				this.MainPot.PlayerChipValue = 0;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableNew -  SetMainPotDefaultPosition " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		public void PlayersServerActions()
		{
			try
			{
				// Every seat gets objBaseGameTable. The action and pre/post action buttons share
				// objBaseGameTableAction, and the pre-play button gets
				// objBaseGameTablePrePlayeAction.
				this.Player1.SetBaseTableEvent(objBaseGameTable);
				this.Player2.SetBaseTableEvent(objBaseGameTable);
				this.Player3.SetBaseTableEvent(objBaseGameTable);
				this.Player4.SetBaseTableEvent(objBaseGameTable);
				this.Player5.SetBaseTableEvent(objBaseGameTable);
				this.Player6.SetBaseTableEvent(objBaseGameTable);
				this.Player7.SetBaseTableEvent(objBaseGameTable);
				this.Player8.SetBaseTableEvent(objBaseGameTable);
				this.Player9.SetBaseTableEvent(objBaseGameTable);
				this.Player10.SetBaseTableEvent(objBaseGameTable);
				this.PlayerActionButton.SetBaseTableEvent(objBaseGameTableAction);
				this.PlayerPREPOSTActionButton.SetBaseTableEvent(objBaseGameTableAction);
				this.PlayerPrePlayButton.SetBaseTableEvent(objBaseGameTablePrePlayeAction);

				// These subscriptions use +=, so each call to this method adds another handler to
				// each event, and a raised event then runs every added handler.
				objGameTablesViewModel.ReserveAction += (obj, obj2) =>
				{
					OnReserveAction(obj, obj2);
				};

				objGameTablesViewModel.OpenPlayerSeatControlAction += () =>
				{
					OnOpenPlayerSeatControlAction();
				};

				objGameTablesViewModel.MarkReserveAction += (obj) =>
				{
					OnMarkReserveAction(obj);
				};

				objGameTablesViewModel.SetReserveUnReserveAction += (obj, obj2) =>
				{
					OnSetReserveUnReserveAction(obj, obj2);
				};

				objGameTablesViewModel.SetPlayerCardsAnimationAction += (obj) =>
				{
					OnSetPlayerCardsAnimationAction(obj);
				};

				objGameTablesViewModel.SetPlayerChipsAction += (obj, obj2) =>
				{
					OnSetPlayerChipsAction(obj, obj2);
				};

				objGameTablesViewModel.SetPlayerSeatControlAction += () =>
				{
					// The seat-control update is posted to the main thread because it changes the
					// UI. It has its own try/catch because an exception inside the posted callback
					// would not reach the outer catch.
					Device.BeginInvokeOnMainThread(() =>
					{
						try
						{
							OnSetPlayerSeatControlAction();
						}
						catch (Exception ex)
						{
							ModCommon.TraceLog("Error GameTableLayer -  SetPlayerSeatControlAction[INNER] " + ex.Message.ToString() + ex.StackTrace);
						}
					});
				};

				objGameTablesViewModel.SetClearTableAction += () =>
				{
					OnSetClearTableAction();
				};

				objGameTablesViewModel.SetClearTableActionWithAnimation += () =>
				{
					OnSetClearTableActionWithAnimation();
				};


				objGameTablesViewModel.OpenCustomCreditPopup += async () =>
				{
					await OnOpenCustomCreditPopup();
				};

				objGameTablesViewModel.SetTableRoundAction += async (obj, obj1,obj2,obj3) =>
				{
					await OpenCardAnimation(obj, obj1, obj2, obj3);
				};

				objGameTablesViewModel.SetRITTableRoundAction += async (obj, obj1, obj2, obj3) =>
				{
					await OpenRITCardAnimation(obj, obj1, obj2, obj3);
				};


				objGameTablesViewModel.SetAllPlayerAction += (obj, obj2) =>
				{
					OnSetAllPlayerAction(obj, obj2);
				};

				objGameTablesViewModel.SetDrawCommunityCards += async (obj, obj1, obj2, obj3, obj4) =>
				{
					await DrawCommunityCards1(obj, obj1, obj2, obj3,obj4);
				};

				// All four coordinate sets are sized from Maxplayers. The view model must hold the
				// table's player count before this runs, and a non-numeric value throws into the
				// outer catch.
				PlayerDealerCoordinate =AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));
				TempPlayerDealerCoordinate =AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));
				PlayerChipCoordinate=AnimationCLS.GetPlayerChipCoordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));
				PlayerSeatCoordinate =AnimationCLS.GetPlayerControlCordinateNew(Convert.ToInt32(objGameTablesViewModel.Maxplayers));

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableNew -  PlayersServerActions " + ex.Message.ToString() + ex.StackTrace);
			}
		}
	}
}
