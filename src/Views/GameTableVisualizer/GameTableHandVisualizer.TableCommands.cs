using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using BraroDex.Models;
using BraroDex.Models.GameTablesJsonData;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.ViewModels.GameTableVisualizer;
using BraroDex.Views.GameTables;
using BraroDex.Views.GameTablesTDA;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTableVisualizer
{
	public partial class GameTableHandVisualizer : ContentPage, IDisposable
	{
		/// <summary>
		/// Applies one table command chosen by name, reading its fields by position from
		/// objCommandDetails. A missing field, a bad number or a null coordinate map throws into
		/// the catch at the end. There it is logged with the command name, and a completed task is
		/// still returned.
		/// </summary>
		private Task ObjBaseGameTableAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
		{
			string[] cmdArray;
			try
			{
				cmdArray = e.objCommandDetails.ToArray();
				switch (e.command)
				{
				case "MAXPLAYERS":
					PlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(cmdArray[1]));
					TempPlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(cmdArray[1]));
					PlayerChipCoordinate = AnimationCLS.GetPlayerChipCoordinateNew(Convert.ToInt32(cmdArray[1]));
					PlayerSeatCoordinate = AnimationCLS.GetPlayerControlCordinateNew(Convert.ToInt32(cmdArray[1]));
					break;
				case "SEATAVAILABLE":
					// The email match ignores case and trims only the command side. The popup
					// opens only while that seat is still available to sit.
					if (App.objMainUserViewModel.UserEmail.ToUpper() == cmdArray[1].Trim().ToUpper() && GetPlayerComponent2(Convert.ToInt32(cmdArray[2])).PlayerControlState == PlayerState.AVIALABLETOSEAT)
					{
						OnOpenCustomCreditPopup();
					}
					break;
				case "POSTSMALLBLIND":
					// Placement waits until MAXPLAYERS has filled the coordinates. A still-null
					// map throws into the outer catch.
					if (PlayerDealerCoordinate.Count > 0)
					{
						SetDealerChip(Convert.ToInt32(cmdArray[4]));
					}
					break;
				case "SPLIPLAYERCHIP":
					SplitPotCount++;
					// Add throws on a repeated seat key. The outer catch logs it, after
					// SplitPotCount has already been incremented.
					splitPotList.Add(int.Parse(cmdArray[2]), float.Parse(cmdArray[1]));
					break;
				case "MOVESIDEPOT":
					try
					{
						// A repeated key or bad number is dropped here without logging, and the
						// first value for a key is kept.
						moveSidePotArray.Add(int.Parse(cmdArray[1]), Convert.ToInt32(cmdArray[2]));
					}
					catch (Exception)
					{
					}
					break;
				case "SIDEPOT":
				{
					int key = int.Parse(cmdArray[1]);
					float value = float.Parse(cmdArray[2]);
					// Unlike MOVESIDEPOT, a repeated pot key replaces the earlier amount.
					if (sidePotArray.ContainsKey(key))
					{
						sidePotArray[key] = value;
					}
					else
					{
						sidePotArray.Add(key, value);
					}
					break;
				}
				case "MESSAGECST":
				{
					string message = cmdArray[1];
					if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
					{
						CustomToast.ShortMessage(message);
					}
					break;
				}
				case "MESSAGE":
				{
					_ = cmdArray[1];
					break;
				}
				case "MAINCREDIT":
					ObjCreditData.Min_Limit = Convert.ToDouble(cmdArray[2]);
					ObjCreditData.Max_Limit = Convert.ToDouble(cmdArray[3]);
					ObjCreditData.Credit = Convert.ToDouble(cmdArray[4]);
					break;
				case "DEALERBTN":
					if (PlayerDealerCoordinate.Count > 0)
					{
						SetDealerChip(Convert.ToInt32(cmdArray[1]));
					}
					break;
				case "EMOJI":
					// When field 2 equals field 4, the emoji goes to that seat's player control.
					// Any other emoji is animated here, with its own log entry.
					if (Convert.ToInt32(cmdArray[2]) == Convert.ToInt32(cmdArray[4]))
					{
						objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
					}
					else
					{
						try
						{
							PlayOtherPlayerEmoji(cmdArray);
						}
						catch (Exception ex)
						{
							ModCommon.TraceLog("Error GameTableHandVisualizer CMD EMOJI " + ex.Message + ex.StackTrace);
						}
					}
					break;
				case "CLEARTABLE":
					OnClearTableAction();
					OnSetClearTableAction();
					break;
				case "THISHAND":
					objGameTablesViewModel.HandNumber = Convert.ToInt32(cmdArray[1]);
					// A hand number beyond int range throws in the line above, before HandNum is
					// set.
					HandNum = Convert.ToInt64(cmdArray[1]);
					if (CurrentHandDeatials != null)
					{
						CurrentHandDeatials.HandNumber = HandNum;
					}
					break;
				case "RAKE":
					currentHandRake = Convert.ToDouble(cmdArray[1]);
					break;
				case "POTCHIP":
					ObjMainPot = Convert.ToDouble(cmdArray[1]);
					break;
				case "POTAMT":
					// A field 5 below 1 shows field 1 minus field 3, so 500 and 50 give 450.
					// Otherwise field 1 is shown as is.
					if (Convert.ToInt32(cmdArray[5]) < 1)
					{
						objGameTablesViewModel.PotValue = (float)(Convert.ToDouble(cmdArray[1]) - Convert.ToDouble(cmdArray[3]));
						// With more than one side pot, the main pot is read from key 0. If key 0
						// is absent, the lookup throws after PotValue is already set, and
						// ObjMainPot keeps its old value.
						if (sidePotArray.Keys.Count > 1)
						{
							ObjMainPot = sidePotArray[0];
						}
						else
						{
							ObjMainPot = Convert.ToDouble(cmdArray[1]) - Convert.ToDouble(cmdArray[3]);
						}
					}
					else
					{
						objGameTablesViewModel.PotValue = (float)Convert.ToDouble(cmdArray[1]);
						if (sidePotArray.Keys.Count > 1)
						{
							ObjMainPot = sidePotArray[0];
						}
						else
						{
							ObjMainPot = Convert.ToDouble(cmdArray[1]);
						}
					}
					break;
				case "WINNER":
					CollectAllChipsToPot();
					// The pot move starts 800 ms after the chips are collected. The continuation
					// runs after this method has returned, so the catch below does not cover
					// errors in MovePotToWinner.
					Task.Delay(800).ContinueWith(delegate
					{
						MovePotToWinner(Convert.ToInt32(cmdArray[3]));
					});
					break;
				case "CRDCOMBINATION":
					SetWinningCards(cmdArray);
					break;
				case "IS_BACK":
				case "BACK1":
					objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[1]), "PLAYERBACK", new string[1] { "true" });
					if (objGameTablesViewModel.MySeatNo == Convert.ToInt32(cmdArray[1]))
					{
						objGameTablesViewModel.isStandup = false;
					}
					break;
				case "IS_SITOUT":
					objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[1]), "PLAYERBACK", new string[1] { "false" });
					break;
				case "REBUYTHRESHOLDDONE":
					if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
					{
						CustomToast.LongMessage(App.translateExtension.TranslateTextValue("rebuymessage2"));
					}
					break;
				case "REBUYPERIODEXPIRED":
					if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
					{
						CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgRebuyPeriodOver"));
					}
					break;
				case "REBUYCOUNT":
					objGameTablesViewModel.RebuyCount = $"{cmdArray[1]}/{cmdArray[2]}";
					break;
				case "REBUYPOPUP":
					if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
					{
						CustomToast.ShortMessage(cmdArray[1]);
					}
					break;
				case "REBUYFAILED":
					if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
					{
						CustomToast.ShortMessage(cmdArray[1]);
					}
					break;
				case "NEWTABLEID":
					if (objGameTablesViewModel.tableid != cmdArray[1])
					{
						// The old key is built before tableid is overwritten below, so this must
						// stay first. Tourney 12 moving from table 3 to 5 sends 12-3 and 12-5.
						string[] table = new string[2]
						{
							objGameTablesViewModel.TourneyID + "-" + objGameTablesViewModel.tableid,
							objGameTablesViewModel.TourneyID + "-" + cmdArray[1]
						};
						MessagingCenter.Send(Application.Current as App, "CHANGETABLEID", table);
					}
					objGameTablesViewModel.tableid = cmdArray[1];
					objGameTablesViewModel.TableNameId = $"{objGameTablesViewModel.TourneyName} [{objGameTablesViewModel.TourneyID}-{objGameTablesViewModel.tableid}]";
					if (!IsTourney)
					{
						RefererID = Convert.ToString(objGameTablesViewModel.tableid);
					}
					else
					{
						RefererID = Convert.ToString(objGameTablesViewModel.TourneyID + "-" + objGameTablesViewModel.tableid);
					}
					break;
				case "LEVEL":
					objGameTablesViewModel.Blinds = cmdArray[1] + " / " + cmdArray[2] + " (" + cmdArray[3] + ")";
					break;
				case "TOURNAMENTFINISHED":
				{
					try
					{
						objGameTablesViewModel.TourenyWinnerName = cmdArray[1].ToString();
					}
					catch (Exception)
					{
					}
					// Timers are nulled as well as disposed, so the next STARTTOURNAMENT,
					// LEVELTIME or BREAKTIME creates a fresh one.
					if (TournamentStartTimer != null)
					{
						TournamentStartTimer.Stop();
						TournamentStartTimer.Dispose();
						TournamentStartTimer = null;
					}
					if (levelChangeTimer != null)
					{
						levelChangeTimer.Stop();
						levelChangeTimer.Dispose();
						levelChangeTimer = null;
					}
					objGameTablesViewModel.LevelTime = "Tournament finished";
					break;
				}
				case "STARTTOURNAMENT":
					levelChangeCounter = 55;
					if (TournamentStartTimer == null)
					{
						TournamentStartTimer = new Timer(1000.0);
					}
					TournamentStartTimer.Elapsed += OnTourneyStart;
					TournamentStartTimer.Start();
					break;
				case "LEVELTIME":
					if (TournamentStartTimer != null)
					{
						TournamentStartTimer.Stop();
						TournamentStartTimer.Dispose();
						TournamentStartTimer = null;
						objGameTablesViewModel.LevelTime = "";
					}
					objGameTablesViewModel.RunningLevelTime = cmdArray[1];
					levelChangeCounter = int.Parse(cmdArray[1]);
					if (levelChangeTimer == null)
					{
						levelChangeTimer = new Timer(1000.0);
						levelChangeTimer.Elapsed += OnTimedEvent;
					}
					// Removing both handlers before adding one leaves exactly one OnTimedEvent
					// attached, whether the timer is new or last carried the break handler.
					// Removing a handler that is not attached does nothing.
					levelChangeTimer.Elapsed -= OnTourneyBreak;
					levelChangeTimer.Elapsed -= OnTimedEvent;
					levelChangeTimer.Elapsed += OnTimedEvent;
					levelChangeTimer?.Start();
					break;
				case "MOVEANTE":
					objGameTablesViewModel.PotValue = (float)Convert.ToDouble(cmdArray[1]);
					MainPot.PlayerChipValue = (float)Convert.ToDouble(cmdArray[1]);
					ObjMainPot = Convert.ToDouble(cmdArray[1]);
					CollectAllChipsToPot();
					break;
				case "BREAKTIME":
					if (levelChangeTimer != null)
					{
						levelChangeTimer.Stop();
					}
					tourneyCounter = Convert.ToInt32(cmdArray[1]);
					if (levelChangeTimer == null)
					{
						levelChangeTimer = new Timer(1000.0);
					}
					// Mirror of LEVELTIME: the shared timer ends up with only OnTourneyBreak
					// attached.
					levelChangeTimer.Elapsed -= OnTimedEvent;
					levelChangeTimer.Elapsed -= OnTourneyBreak;
					levelChangeTimer.Elapsed += OnTourneyBreak;
					levelChangeTimer?.Start();
					break;
				case "GEOLOGOUT":
					if (ModCommon.IsGameTableOpen)
					{
						CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgPlayeLocationClose"));
					}
					break;
				}
			}
			catch (Exception ex4)
			{
				ModCommon.TraceLog("Error GameTableHandVisualizer OnSetTableCommandeAction CMD = " + e.command + ex4.Message.ToString() + ex4.StackTrace);
			}
			return Task.CompletedTask;
		}

		private void ClearTableOnDisconnect()
		{
			try
			{
				// Both the main and RIT rows are cleared. An exception from one card leaves the
				// later cards and the view model unchanged.
				TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
				TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
				TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
				TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
				TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
				TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
				TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
				TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
				TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
				TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
				objGameTablesViewModel.TableDealCard = GameTableCard.BLANKIMAGE;
				objGameTablesViewModel.SetClearTableAction();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableHandVisualizer ClearTableOnDisconnect : " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		private async Task ObjGameTablesViewModel_UpdateGameTableMove(CmdEventArgs e)
		{
			try
			{
				await Task.CompletedTask;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableHandVisualizer -  No Action buttons " + string.Join(",", e.objCommandDetails) + ex.Message.ToString() + ex.StackTrace);
			}
		}

		private void TabCardCommand(string TableID)
		{
			try
			{
				MessagingCenter.Send(Application.Current as App, "CardTabInfo", TableID);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog($"GameTable - TabCardCommand{ex.Message}{ex.StackTrace}");
			}
		}
	}
}
