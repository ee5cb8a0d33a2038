/*
 * Routes per-seat player commands, carried as CmdEventArgs, onto the Cobra table's UI. Each
 * command is first forwarded to objBaseGameTable. The method then switches on the command string
 * to rebuild the local hand, show or hide the action and pre-play panels, post chat and messages,
 * or clear sit-out state. It reads and writes ObjGameTablesViewModel, ObjPlayerCards and
 * ObjChatBox. Every stage has its own try/catch that logs through ModCommon.TraceLog, so a bad
 * payload stops only that stage. GetPlayerLocation reads a seat view's translation and returns it
 * as chip coordinates.
 */
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.Chat;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.Models;
using BraroDex.ViewModels.CobraGameTable;

namespace BraroDex.Views.GameTables
{
	public partial class CobraGameTable : ContentPage
	{
		#region Methods
		/// <summary>
		/// Runs synchronously and always returns Task.CompletedTask. Because of the nested catches
		/// the returned task is never faulted. The seat stage and the command switch sit in
		/// separate try blocks, so a failure in the first does not block the second.
		/// </summary>
		private Task ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
		{
			try
			{
				try
				{
					// Forwarding happens before any local handling; if objBaseGameTable is null,
					// nothing is forwarded.
					objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);

					// Seats 1 to 10 map to the Player1 through Player10 views, and any other
					// number matches no case. A null view or model here throws, and the catch
					// below logs it.
					switch (e.playerSeatNo)
					{
						case 1:
							var Player1Name = Player1.OBJPlayerModel.PlayerName;
							break;
						case 2:
							var Player2Name = Player2.OBJPlayerModel.PlayerName;
							break;
						case 3:
							var Player3Name = Player3.OBJPlayerModel.PlayerName;
							break;
						case 4:
							var Player4Name = Player4.OBJPlayerModel.PlayerName;
							break;
						case 5:
							var Player5Name = Player5.OBJPlayerModel.PlayerName;
							break;
						case 6:
							var Player6Name = Player6.OBJPlayerModel.PlayerName;
							break;
						case 7:
							var Player7Name = Player7.OBJPlayerModel.PlayerName;
							break;
						case 8:
							var Player8Name = Player8.OBJPlayerModel.PlayerName;
							break;
						case 9:
							var Player9Name = Player9.OBJPlayerModel.PlayerName;
							break;
						case 10:
							var Player10Name = Player10.OBJPlayerModel.PlayerName;
							break;
					}
				}
				catch (Exception Ex)
				{
					ModCommon.TraceLog("Error GameTableNew -  OnSetToSinglePlayerAction " + Ex.Message + Ex.StackTrace);
				}

				try
				{
					// Commands are matched exactly and case-sensitively, and an unknown command
					// falls to default and does nothing.
					switch (e.command)
					{
						case "SETDETAILS":
							// The hand is rebuilt only when the details are for the local seat.
							// The panel hiding and reserve reset after this block run for every
							// seat.
							if (ObjGameTablesViewModel.MySeatNo == e.playerSeatNo)
							{
								try
								{
									// Index 7 holds the card codes separated by spaces. For
									// example, "5 18 -1" is split into three tokens; "-1" is
									// skipped, and 5 and 18 become cards with CardID "1" and "2".
									var sets = e.objCommandDetails[7].Split(' ');
									// The hand is cleared before it is rebuilt, so a repeated
									// SETDETAILS replaces the cards instead of adding to them.
									ObjGameTablesViewModel.CardItems.Clear();
									int i = 1;
									bool isCardsAvail = false;
									foreach (var card in sets)
									{
										// A skipped token does not advance i, which keeps the
										// CardIDs of the added cards consecutive.
										if (card.Contains("-1") && !card.Contains("-2"))
										{
											continue;
										}
										else
										{
											isCardsAvail = true;
											// Only values from 0 to 52 are added, but any token
											// that reaches this branch still advances i, so a
											// value such as 60 uses up a CardID. A token that is
											// not a number makes Convert.ToInt32 throw and ends
											// the loop at that token. CardItems then keeps only
											// the cards added so far.
											if (Convert.ToInt32(card) >= 0 && Convert.ToInt32(card) <= 12)
											{
												ObjGameTablesViewModel.CardItems.Add(new CobraCard() { GroupName = "1", IsDraggable = true, IsDroppable = true, IsJokerCard = false, CardID = $"{i}", ImageSource1 = ModCommon.GetDeckCard(Convert.ToInt32(card)), InitAnimation = false, IsSelectedCard = false });
											}
											else if (Convert.ToInt32(card) >= 13 && Convert.ToInt32(card) <= 25)
											{
												ObjGameTablesViewModel.CardItems.Add(new CobraCard() { GroupName = "1", IsDraggable = true, IsDroppable = true, IsJokerCard = false, CardID = $"{i}", ImageSource1 = ModCommon.GetDeckCard(Convert.ToInt32(card)), InitAnimation = false, IsSelectedCard = false });
											}
											else if (Convert.ToInt32(card) >= 26 && Convert.ToInt32(card) <= 38)
											{
												ObjGameTablesViewModel.CardItems.Add(new CobraCard() { GroupName = "1", IsDraggable = true, IsDroppable = true, IsJokerCard = false, CardID = $"{i}", ImageSource1 = ModCommon.GetDeckCard(Convert.ToInt32(card)), InitAnimation = false, IsSelectedCard = false });
											}
											else if (Convert.ToInt32(card) >= 39 && Convert.ToInt32(card) <= 52)
											{
												ObjGameTablesViewModel.CardItems.Add(new CobraCard() { GroupName = "1", IsDraggable = true, IsDroppable = true, IsJokerCard = false, CardID = $"{i}", ImageSource1 = ModCommon.GetDeckCard(Convert.ToInt32(card)), InitAnimation = false, IsSelectedCard = false });
											}
											i++;
										}
									}

									// This block runs only if at least one token got past the
									// filter. A hand made only of "-1" tokens leaves CardItems
									// empty and the visibility flags unchanged.
									if (isCardsAvail)
                                    {
										ObjGameTablesViewModel.IsClosedDeckVisible = true;
										ObjGameTablesViewModel.IsStackDiscardedCardsVisible = true;
										ObjGameTablesViewModel.IsCardCollectionVisible = true;
										// Every card has GroupName "1", so this builds a single
										// CobraGroup holding the whole hand. Assigning a new
										// collection gives bound views a new instance rather than
										// changing the old one.
										ObjGameTablesViewModel.GroupedCobraCards = new ObservableCollection<CobraGroup>(ObjGameTablesViewModel.CardItems.GroupBy(card => card.GroupName)
											.Select(group => new CobraGroup(group.Key, group)));
										
										// The first seven tokens are read by position, including
										// any that were skipped above. With fewer than seven
										// tokens this throws, after the panels have already been
										// made visible.
										ObjPlayerCards.PlayerCard1 = ModCommon.GetMultiTabCard(Convert.ToInt32(sets[0]));
										ObjPlayerCards.PlayerCard2 = ModCommon.GetMultiTabCard(Convert.ToInt32(sets[1]));
										ObjPlayerCards.PlayerCard3 = ModCommon.GetMultiTabCard(Convert.ToInt32(sets[2]));
										ObjPlayerCards.PlayerCard4 = ModCommon.GetMultiTabCard(Convert.ToInt32(sets[3]));
										ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(sets[4]));
										ObjPlayerCards.PlayerCard6 = ModCommon.GetMultiTabCard(Convert.ToInt32(sets[5]));
										ObjPlayerCards.PlayerCard7 = ModCommon.GetMultiTabCard(Convert.ToInt32(sets[6]));
									}
								}
								catch (Exception Ex)
								{
									ModCommon.TraceLog("Error GameTable -  SETDETAILS " + Ex.Message + Ex.StackTrace);
								}

								// This is a separate try, so a failure while parsing the cards
								// does not stop the dealer-chip step.
								try
								{
									// Index 5 is parsed as a boolean, such as "True" or "False".
									// When it is true, the action controls are hidden and the
									// dealer chip is placed at this seat.
									if (Convert.ToBoolean(e.objCommandDetails[5]))
									{
										objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
										SetDealerChip(Convert.ToInt32(e.playerSeatNo));
									}
								}
								catch (Exception Ex)
								{
									ModCommon.TraceLog("Error GameTable SETDETAILS " + Ex.Message + Ex.StackTrace);
								}
							}
							HideActionControlButtons();
							// Once the local user holds a seat (MySeatNo greater than 0), the
							// pending reserve seat is reset to -1.
							if (ObjGameTablesViewModel.MySeatNo > 0)
							{
								ObjGameTablesViewModel.SeatNoForReserve = -1;
							}
							break;

						case "SETMYASEATNUMBER":
							HideActionControlButtons();
							if (ObjGameTablesViewModel.MySeatNo > 0)
							{
								ObjGameTablesViewModel.SeatNoForReserve = -1;
							}
							break;

						case "MOVEPLAYERACTION":
							try
							{
								// The card panel is marked selected unless it is already in the
								// HIGHTLIGHT state.
								if (ObjPlayerCards != null && ObjPlayerCards.HighLightCard != GameTableCard.HIGHTLIGHT)
								{
									ObjPlayerCards.IsSelected = true;
								}

								// Index 1 holds the acting seat, and the final winner panel is
								// hidden only when that seat is the local one.
								if (ObjGameTablesViewModel.MySeatNo == Convert.ToInt32(e.objCommandDetails[1]))
								{
									if (ObjCobraFinalWinnerPanel != null)
										ObjCobraFinalWinnerPanel.HideWinnerPanel();
								}
							}
							catch (Exception Ex)
							{
								ModCommon.TraceLog("Error GameTable -  MOVEPLAYERACTION " + Ex.Message + Ex.StackTrace);
							}
							break;

						case "PREPLAY":
							// Both panels are hidden first, then pre-play is shown again with
							// indices 2 and 3, so the new values replace the old state.
							objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[] { "" });
							objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
							objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "PREPLAY", new[] { e.objCommandDetails[2], e.objCommandDetails[3] });
							break;

						case "PLAYERACTION":
							if (ObjPlayerDeclarePopup != null) ObjPlayerDeclarePopup.HideDeclarePanel();
							break;

						case "SHOWMUCK":
							objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
							objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[] { "" });
							break;

						case "CHAT":
							try
							{
								try
								{
									// The mute check applies only to seated senders. A seat with
									// no player component gives ID -1.
									if (e.playerSeatNo > 0)
									{
										long PlayerID = GetPlayerComponent(e.playerSeatNo)?.PlayerId ?? -1;
										if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(PlayerID))
										{
											PlayerNoteDetails playerNoteDetails = SettingsImplementationChanges.ObjPlayerNote[PlayerID];
											if(playerNoteDetails != null && playerNoteDetails.IsMutePlayer)
                                            {
												// A muted player's chat ends the whole handler here:
												// no sound is played, nothing reaches the chat box
												// and no animation runs.
												return Task.CompletedTask;
                                            }
										}
									}
								}
                                catch (Exception Ex)
                                {
									ModCommon.TraceLog("Error GameTable case CHAT: " + Ex.Message + Ex.StackTrace);
								}


								string ProfileImageURL = "";
								string PlayerDisplayName = "";
								string[] ssChatData;

								// Index 1 is expected in the form "sender>text". Without a '>',
								// reading s[1] below throws, and the outer catch logs it.
								var s = e.objCommandDetails[1].Split('>');

								// A sender whose text equals the local user's email uses that
								// user's own image. A seated sender uses the seat component's name
								// and image. Anyone else shows the raw sender text and the default
								// avatar.
								if (App.objMainUserViewModel.UserEmail == $"{s[0]}".Trim())
								{
									PlayerDisplayName = $"{s[0]}".Trim();
									ProfileImageURL = App.objMainUserViewModel.ProfileImageSource;
								}
								else if (e.playerSeatNo > 0)
								{
									PlayerDisplayName = GetPlayerComponent(e.playerSeatNo).PlayerDisplayName;
									ProfileImageURL = GetPlayerComponent(e.playerSeatNo).PlayerImageURL;
								}
								else
								{
									PlayerDisplayName = $"{s[0]}".Trim();
								}
								
								PlayGameTableSound("WATCHERCHAT");

								if (string.IsNullOrEmpty(ProfileImageURL)) ProfileImageURL = "DefaultAvatar25";

								// Each literal "//n" sequence in the payload becomes a real
								// newline before display.
								var sChat = $"{s[1]}".Contains("//n") ? $"{s[1]}".Replace("//n", "\n") : $"{s[1]}";
								ssChatData = new[] { $"{PlayerDisplayName}", $"{sChat}", ProfileImageURL };

								if (ObjChatBox != null)
								{
									ObjChatBox.ReceiveChat(ssChatData);
								}

								// The animation receives the full, unparsed command details.
								WatcherChatAnimation(e.objCommandDetails);
							}
							catch (Exception Ex)
							{
								ModCommon.TraceLog("Error GAMETABLE CHAT " + Ex.Message);
							}
							break;
						case "MESSAGE":
							try
							{
								// A null message is ignored, as is a missing chat box.
								if (e.objCommandDetails[1] != null)
								{
									if (ObjChatBox != null)
									{
										ObjChatBox.AddMessagesToChat($"{e.objCommandDetails[1]}");
									}
								}
							}
							catch (Exception Ex)
							{
								ModCommon.TraceLog("Error CMD-MESSAGE " + Ex.Message);
							}
							break;
						case "CLEARSTANDUPNSITOUT":
							// Clears sit-out, hides the action panel type and sends hide commands
							// to both overlays, so no stale controls stay visible.
							ActionControl.IsPlayerSitout = false;
							ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
							objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new[] { "" });
							objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new[] { "" });
							break;
						case "SINGLEBOUNTYUPDATE":
							ModCommon.TraceLog("COMMAND RECIVIED SINGLEBOUNTYUPDATE = " + e.objCommandDetails?.ToString());
							break;
						default: break;
					}
				}
				catch (Exception Ex)
				{
					ModCommon.TraceLog($"Error OnSetToSinglePlayerAction command = {e.command}, Msg = {Ex.Message}, Stacktrace = {Ex.StackTrace} ");
				}
			}
			catch (Exception Ex)
			{
				ModCommon.TraceLog("Error ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl" + Ex.Message + Ex.StackTrace);
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Returns the seat view's TranslationX and TranslationY. A seat outside 1 to 10, or an
		/// exception, returns the new PlayerChipCoOrdinates without any values assigned here.
		/// </summary>
		private PlayerChipCoOrdinates GetPlayerLocation(int SeatNumer)
		{
			PlayerChipCoOrdinates playerChipCoOrdinates = new PlayerChipCoOrdinates();

			try
			{
				switch (SeatNumer)
				{
					case 1:
						playerChipCoOrdinates.X = Player1.TranslationX;
						playerChipCoOrdinates.Y = Player1.TranslationY;
						break;

					case 2:
						playerChipCoOrdinates.X = Player2.TranslationX;
						playerChipCoOrdinates.Y = Player2.TranslationY;
						break;

					case 3:
						playerChipCoOrdinates.X = Player3.TranslationX;
						playerChipCoOrdinates.Y = Player3.TranslationY;
						break;

					case 4:
						playerChipCoOrdinates.X = Player4.TranslationX;
						playerChipCoOrdinates.Y = Player4.TranslationY;
						break;

					case 5:
						playerChipCoOrdinates.X = Player5.TranslationX;
						playerChipCoOrdinates.Y = Player5.TranslationY;
						break;

					case 6:
						playerChipCoOrdinates.X = Player6.TranslationX;
						playerChipCoOrdinates.Y = Player6.TranslationY;
						break;

					case 7:
						playerChipCoOrdinates.X = Player7.TranslationX;
						playerChipCoOrdinates.Y = Player7.TranslationY;
						break;

					case 8:
						playerChipCoOrdinates.X = Player8.TranslationX;
						playerChipCoOrdinates.Y = Player8.TranslationY;
						break;

					case 9:
						playerChipCoOrdinates.X = Player9.TranslationX;
						playerChipCoOrdinates.Y = Player9.TranslationY;
						break;

					case 10:
						playerChipCoOrdinates.X = Player10.TranslationX;
						playerChipCoOrdinates.Y = Player10.TranslationY;
						break;
				}
			}
			catch (Exception Ex)
			{
				ModCommon.TraceLog("Error GameTableLayer -  GetChipLocation " + Ex.Message + Ex.StackTrace);
			}
			return playerChipCoOrdinates;
		}
		#endregion
    }
}
