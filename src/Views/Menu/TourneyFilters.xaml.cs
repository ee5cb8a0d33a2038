/*
 * Handles taps on the tournament filter panel. Each filter toggle swaps a pair of images and
 * writes a matching static flag in TournamentFilters or LobbyFilters. Each section header opens
 * one collapsible menu and closes the others. The on/off state on screen lives in the images'
 * Opacity, which is read back on the next tap to choose the direction, so the flags and images
 * must be kept in step. The toggles only record flags, while the clear handler resets every flag,
 * calls TournamentFilters.ApplyFilters and then ItemClicked_Reset, and every handler logs its
 * exceptions through ModCommon.TraceLog instead of letting them propagate.
 */
using BraroDex.Models;
using BraroDex.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Menu
{
	public partial class TourneyFilters : ContentView
	{
		/// <summary>
		/// Toggles b_HideFullTourn. The two images act as a switch: when the first image is fully
		/// opaque the filter is off, so the tap turns the flag on and shows the second image.
		/// Otherwise it turns the flag off and restores the first image. The flag is only stored
		/// here; this handler does not call ApplyFilters.
		/// </summary>
		void OnBadBeatsTblClick(object sender, EventArgs args)
		{
			try
			{
				// Only an exact opacity of 1 counts as off; any other value falls to the else
				// branch and switches the filter off.
				if (RB_BadTablImage.Opacity == 1)
				{
					TournamentFilters.b_HideFullTourn = true;
					RB_BadTablImage.Opacity = 0;
					RB_BadTablImage1.Opacity = 1;
				}
				else
				{
					TournamentFilters.b_HideFullTourn = false;
					RB_BadTablImage.Opacity = 1;
					RB_BadTablImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnBadBeatsTblClick " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Same switch for b_TexasSng. For example, starting with RB_TexasSNGImage at opacity 1, a
		/// first tap sets the flag true and the opacities to 0 and 1. A second tap sets it false
		/// and restores 1 and 0.
		/// </summary>
		void OnTSNGClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_TexasSNGImage.Opacity == 1)
				{
					TournamentFilters.b_TexasSng = true;
					RB_TexasSNGImage.Opacity = 0;
					RB_TexasSNGImage1.Opacity = 1;
				}
				else
				{
					TournamentFilters.b_TexasSng = false;
					RB_TexasSNGImage.Opacity = 1;
					RB_TexasSNGImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnTSNGClick " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Same switch for b_OmahaSng, with RB_OmahaSNGImage at opacity 1 meaning the flag is off.
		/// </summary>
		void OnOmahaSNGClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_OmahaSNGImage.Opacity == 1)
				{
					TournamentFilters.b_OmahaSng = true;
					RB_OmahaSNGImage.Opacity = 0;
					RB_OmahaSNGImage1.Opacity = 1;
				}
				else
				{
					TournamentFilters.b_OmahaSng = false;
					RB_OmahaSNGImage.Opacity = 1;
					RB_OmahaSNGImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				// The logged label names OnTSNGClick, so trace entries with that text can come
				// from this handler as well as from OnTSNGClick.
				ModCommon.TraceLog("Error OnTSNGClick " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Same switch for b_TexasMtt; the clear handler later forces this flag true and this image
		/// pair into the on state.
		/// </summary>
		void OnTexasMTTClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_TexasMTTImage.Opacity == 1)
				{
					TournamentFilters.b_TexasMtt = true;
					RB_TexasMTTImage.Opacity = 0;
					RB_TexasMTTImage1.Opacity = 1;
				}
				else
				{
					TournamentFilters.b_TexasMtt = false;
					RB_TexasMTTImage.Opacity = 1;
					RB_TexasMTTImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnTexasMTTClick " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Same switch for b_OmahaMtt, again deciding the direction from RB_OmahaMTTImage's opacity
		/// alone.
		/// </summary>
		void OnOmahaMTTClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_OmahaMTTImage.Opacity == 1)
				{
					TournamentFilters.b_OmahaMtt = true;
					RB_OmahaMTTImage.Opacity = 0;
					RB_OmahaMTTImage1.Opacity = 1;
				}
				else
				{
					TournamentFilters.b_OmahaMtt = false;
					RB_OmahaMTTImage.Opacity = 1;
					RB_OmahaMTTImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				// The logged label names OnTexasMTTClick, so trace entries with that text can come
				// from this handler too.
				ModCommon.TraceLog("Error OnTexasMTTClick " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Resets the filters to defaults. Speed, limit, type, guarantee and status flags are set
		/// true with their second image shown. The private-table, late-registration,
		/// hide-full-table and hide-empty-table flags are set false with their first image shown.
		/// If any step throws, the remaining steps, including ApplyFilters, are skipped and earlier
		/// writes stay.
		/// </summary>
		void onFilterClearClick(object sender, EventArgs args)
		{
			// Speed
			try
			{
				// Normal
				{
					// Speed and limit flags are written on LobbyFilters rather than
					// TournamentFilters, so this reset changes both classes.
					LobbyFilters.b_SpeedNormal = true;
					RB_NormalImage.Opacity = 0;
					RB_NormalImage1.Opacity = 1;
				}

				// Turbo
				{
					LobbyFilters.b_SpeedTurbo = true;
					RB_TurboImage.Opacity = 0;
					RB_TurboImage1.Opacity = 1;
				}

				// Super Turbo
				{
					LobbyFilters.b_SpeedSuperTurbo = true;
					RB_SuperTbroImage.Opacity = 0;
					RB_SuperTbroImage1.Opacity = 1;
				}

				// No limit
				{
					LobbyFilters.b_NoLimit = true;
					RB_NoLimitImage.Opacity = 0;
					RB_NoLimitImage1.Opacity = 1;
				}

				// Pot Limit
				{
					LobbyFilters.b_PotLimit = true;
					RB_PotLimitImage.Opacity = 0;
					RB_PotLimitImage1.Opacity = 1;
				}

				// Bet Limit
				{
					LobbyFilters.b_BetLimit = true;
					RB_BetLimitImage.Opacity = 0;
					RB_BetLimitImage1.Opacity = 1;
				}

				// FreeRoll
				{
					TournamentFilters.b_FreeRoll = true;
					RB_FreeRollImage.Opacity = 0;
					RB_FreeRollImage1.Opacity = 1;
				}

				// Gauranteed Tournament
				{
					TournamentFilters.b_GuranantedTour = true;
					RB_GuranantedTourImage.Opacity = 0;
					RB_GuranantedTourImage1.Opacity = 1;
				}

				// Non Gauranteed Tournament
				{
					TournamentFilters.b_NonGauranted = true;
					RB_NonGurImage.Opacity = 0;
					RB_NonGurImage1.Opacity = 1;
				}

				// Annouced status
				{
					TournamentFilters.b_AnnouncedStatus = true;
					RB_AnnouncedImage.Opacity = 0;
					RB_AnnouncedImage1.Opacity = 1;
				}

				// Registering Status
				{
					TournamentFilters.b_RegisteringStatus = true;
					RB_RegStatmage.Opacity = 0;
					RB_RegStatmage1.Opacity = 1;
				}

				// Running Status
				{
					TournamentFilters.b_RunningStatus = true;
					RB_RunImage.Opacity = 0;
					RB_RunImage1.Opacity = 1;
				}

				// Cancelled Status
				{
					TournamentFilters.b_CancelledStatus = true;
					RB_CancelledImage.Opacity = 0;
					RB_CancelledImage1.Opacity = 1;
				}

				// Finished status
				{
					TournamentFilters.b_FinishStatus = true;
					RB_FinishImage.Opacity = 0;
					RB_FinishImage1.Opacity = 1;
				}

				// Hide private tables
				{
					// Private tables reset to false with the first image visible, the reverse of
					// the pattern used by the blocks above.
					LobbyFilters.b_PrivateTbl = false;
					RB_PrivatetblImage.Opacity = 1;
					RB_PrivatetblImage1.Opacity = 0;
				}

				// Visible Late Registration
				{
					// Late registration writes the RB_HideTblImage pair, the same images the
					// hide-full-table block below writes; both leave them at opacity 1 and 0.
					TournamentFilters.b_LateRegistration = false;
					RB_HideTblImage.Opacity = 1;
					RB_HideTblImage1.Opacity = 0;
				}

				// Hide full tables
				{
					LobbyFilters.b_HideFullTbl = false;
					RB_HideTblImage.Opacity = 1;
					RB_HideTblImage1.Opacity = 0;
				}

				// Hide empty tables
				{
					LobbyFilters.b_HideEmptyTbl = false;
					RB_HideEmpttblImage.Opacity = 1;
					RB_HideEmpttblImage1.Opacity = 0;
				}

				// Texas MTT
				{
					TournamentFilters.b_TexasMtt = true;
					RB_TexasMTTImage.Opacity = 0;
					RB_TexasMTTImage1.Opacity = 1;
				}

				// Omaha MTT
				{
					TournamentFilters.b_OmahaMtt = true;
					RB_OmahaMTTImage.Opacity = 0;
					RB_OmahaMTTImage1.Opacity = 1;
				}

				// Texas SNG
				{
					TournamentFilters.b_TexasSng = true;
					RB_TexasSNGImage.Opacity = 0;
					RB_TexasSNGImage1.Opacity = 1;
				}

				// Omaha SNG
				{
					TournamentFilters.b_OmahaSng = true;
					RB_OmahaSNGImage.Opacity = 0;
					RB_OmahaSNGImage1.Opacity = 1;
				}

				// ApplyFilters runs only after every flag has been written, so it sees the whole
				// reset state at once.
				TournamentFilters.ApplyFilters();
				// ItemClicked_Reset receives the same sender and args that reached this handler.
				ItemClicked_Reset(sender, args);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TournyFilters-onFilterClearClick" + ex.Message.ToString());
			}
		}

		#region Game and Limits

		/// <summary>
		/// Expands or collapses the Game section. Up at opacity 1 means the section is open, so the
		/// tap closes it. Down at 1 means it is closed, so the tap opens GameMenu and forces Limit,
		/// Gametype, Players, Stakes and Others closed. After an opening tap, GameMenu is the only
		/// one of the six menus left visible. If neither arrow is at 1, nothing changes.
		/// </summary>
		void OnGameClick(object sender, EventArgs args)
		{
			try
			{
				// The open state is tested first, so if both arrows were at opacity 1 the tap
				// would close the section. tornament13 is hidden on both branches.
				if (UpGame.Opacity == 1)
				{
					DownGame.Opacity = 1;
					UpGame.Opacity = 0;
					GameMenu.IsVisible = false;

					// Tournament
					tornament13.IsVisible = false;
				}
				else if (DownGame.Opacity == 1)
				{
					DownGame.Opacity = 0;
					UpGame.Opacity = 1;
					GameMenu.IsVisible = true;

					// Limit
					{
						DownLimit.Opacity = 1;
						UpLimit.Opacity = 0;
						LimitMenu.IsVisible = false;
					}

					// Gametype
					{
						DownMoney.Opacity = 1;
						UpMoney.Opacity = 0;
						MoneyMenu.IsVisible = false;
					}

					// Players
					{
						DownPlayers.Opacity = 1;
						UpPlayers.Opacity = 0;
						PlayersMenu.IsVisible = false;
					}

					// Stakes
					{
						DownStakes.Opacity = 1;
						UpStakes.Opacity = 0;
						StakesMenu.IsVisible = false;
					}

					// Others
					{
						DownOthers.Opacity = 1;
						UpOthers.Opacity = 0;
						OthersMenu.IsVisible = false;
					}

					// Tournament
					tornament13.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TournyFilters-OnGameClick" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Limit header, following the same rule as OnGameClick: opening LimitMenu closes the other
		/// five sections and hides tornament13.
		/// </summary>
		void OnLimitClick(object sender, EventArgs args)
		{
			try
			{
				if (UpLimit.Opacity == 1)
				{
					DownLimit.Opacity = 1;
					UpLimit.Opacity = 0;
					LimitMenu.IsVisible = false;

					// Tournament
					tornament13.IsVisible = false;
				}
				else if (DownLimit.Opacity == 1)
				{
					DownLimit.Opacity = 0;
					UpLimit.Opacity = 1;
					LimitMenu.IsVisible = true;

					// Gametype
					{
						DownMoney.Opacity = 1;
						UpMoney.Opacity = 0;
						MoneyMenu.IsVisible = false;
					}

					GameMenu.IsVisible = false;
					DownGame.Opacity = 1;
					UpGame.Opacity = 0;

					// Players
					{
						DownPlayers.Opacity = 1;
						UpPlayers.Opacity = 0;
						PlayersMenu.IsVisible = false;
					}

					// Stakes
					{
						DownStakes.Opacity = 1;
						UpStakes.Opacity = 0;
						StakesMenu.IsVisible = false;
					}

					// Others
					{
						DownOthers.Opacity = 1;
						UpOthers.Opacity = 0;
						OthersMenu.IsVisible = false;
					}

					// Tournament
					tornament13.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TournyFilters-OnLimitClick" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Gametype header, whose arrows and menu use the Money names; the same rule applies, and
		/// it also closes Game, Players, Stakes, Others and Limit.
		/// </summary>
		void OnGameTypeClick(object sender, EventArgs args)
		{
			try
			{
				if (UpMoney.Opacity == 1)
				{
					DownMoney.Opacity = 1;
					UpMoney.Opacity = 0;
					MoneyMenu.IsVisible = false;

					// Tournament
					tornament13.IsVisible = false;
				}
				else if (DownMoney.Opacity == 1)
				{
					DownMoney.Opacity = 0;
					UpMoney.Opacity = 1;
					MoneyMenu.IsVisible = true;
					GameMenu.IsVisible = false;
					DownGame.Opacity = 1;
					UpGame.Opacity = 0;

					// Players
					{
						DownPlayers.Opacity = 1;
						UpPlayers.Opacity = 0;
						PlayersMenu.IsVisible = false;
					}

					// Stakes
					{
						DownStakes.Opacity = 1;
						UpStakes.Opacity = 0;
						StakesMenu.IsVisible = false;
					}

					// Others
					{
						DownOthers.Opacity = 1;
						UpOthers.Opacity = 0;
						OthersMenu.IsVisible = false;
					}

					// Limit
					{
						DownLimit.Opacity = 1;
						UpLimit.Opacity = 0;
						LimitMenu.IsVisible = false;
					}

					// Tournament
					tornament13.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TournyFilters-OnGameTypeClick" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Players header. Unlike the other headers, it closes the other sections before showing
		/// its own menu. Each step writes different controls, so the final state matches the other
		/// order.
		/// </summary>
		void OnPlayersClick(object sender, EventArgs args)
		{
			try
			{
				if (UpPlayers.Opacity == 1)
				{
					DownPlayers.Opacity = 1;
					UpPlayers.Opacity = 0;
					PlayersMenu.IsVisible = false;

					// Tournament
					tornament13.IsVisible = false;
				}
				else if (DownPlayers.Opacity == 1)
				{
					GameMenu.IsVisible = false;
					DownGame.Opacity = 1;
					UpGame.Opacity = 0;

					// Stakes
					{
						DownStakes.Opacity = 1;
						UpStakes.Opacity = 0;
						StakesMenu.IsVisible = false;
					}

					// Others
					{
						DownOthers.Opacity = 1;
						UpOthers.Opacity = 0;
						OthersMenu.IsVisible = false;
					}

					// Limit
					{
						DownLimit.Opacity = 1;
						UpLimit.Opacity = 0;
						LimitMenu.IsVisible = false;
					}

					// Gametype
					{
						DownMoney.Opacity = 1;
						UpMoney.Opacity = 0;
						MoneyMenu.IsVisible = false;
					}

					// PlayersMenu is shown last, after the other five menus have been hidden.
					DownPlayers.Opacity = 0;
					UpPlayers.Opacity = 1;
					PlayersMenu.IsVisible = true;

					// Tournament
					tornament13.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TournyFilters-OnPlayersClick" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Stakes header, with the same rule: opening StakesMenu closes Game, Players, Others,
		/// Gametype and Limit and hides tornament13.
		/// </summary>
		void OnStakesClick(object sender, EventArgs args)
		{
			try
			{
				if (UpStakes.Opacity == 1)
				{
					DownStakes.Opacity = 1;
					UpStakes.Opacity = 0;
					StakesMenu.IsVisible = false;

					// Tournament
					tornament13.IsVisible = false;
				}
				else if (DownStakes.Opacity == 1)
				{
					DownStakes.Opacity = 0;
					UpStakes.Opacity = 1;
					StakesMenu.IsVisible = true;
					GameMenu.IsVisible = false;
					DownGame.Opacity = 1;
					UpGame.Opacity = 0;

					// Players
					{
						DownPlayers.Opacity = 1;
						UpPlayers.Opacity = 0;
						PlayersMenu.IsVisible = false;
					}

					// Others
					{
						DownOthers.Opacity = 1;
						UpOthers.Opacity = 0;
						OthersMenu.IsVisible = false;
					}

					// Gametype
					{
						DownMoney.Opacity = 1;
						UpMoney.Opacity = 0;
						MoneyMenu.IsVisible = false;
					}

					// Limit
					{
						DownLimit.Opacity = 1;
						UpLimit.Opacity = 0;
						LimitMenu.IsVisible = false;
					}

					// Tournament
					tornament13.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TournyFilters-OnStakesClick" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Others header. Opening it is the only branch in this panel that shows tornament13,
		/// alongside OthersMenu. Closing Others, or opening any other section, hides tornament13
		/// again.
		/// </summary>
		void OnOtherClick(object sender, EventArgs args)
		{
			try
			{
				if (UpOthers.Opacity == 1)
				{
					DownOthers.Opacity = 1;
					UpOthers.Opacity = 0;
					OthersMenu.IsVisible = false;

					// Tournament
					tornament13.IsVisible = false;
				}
				else if (DownOthers.Opacity == 1)
				{
					DownOthers.Opacity = 0;
					UpOthers.Opacity = 1;
					OthersMenu.IsVisible = true;
					GameMenu.IsVisible = false;
					DownGame.Opacity = 1;
					UpGame.Opacity = 0;

					// Players
					{
						DownPlayers.Opacity = 1;
						UpPlayers.Opacity = 0;
						PlayersMenu.IsVisible = false;
					}

					// Stakes
					{
						DownStakes.Opacity = 1;
						UpStakes.Opacity = 0;
						StakesMenu.IsVisible = false;
					}

					// Gametype
					{
						DownMoney.Opacity = 1;
						UpMoney.Opacity = 0;
						MoneyMenu.IsVisible = false;
					}

					// Limit
					{
						DownLimit.Opacity = 1;
						UpLimit.Opacity = 0;
						LimitMenu.IsVisible = false;
					}

					// Tournament
					tornament13.IsVisible = true;
				}
			}
			catch (Exception ex)
			{
				// The logged label reads OnStakesClick, so trace entries with that text may come
				// from this handler as well.
				ModCommon.TraceLog("Error TournyFilters-OnStakesClick" + ex.Message.ToString());
			}
		}

		#endregion Game and Limits
	}
}
