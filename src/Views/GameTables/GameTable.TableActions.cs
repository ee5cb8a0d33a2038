/*
 * Carries out the seat, chip, card and credit actions used by the command handlers. Seat changes
 * go through GetPlayerComponent and skip seats that have no component. Chip and run-it-twice card
 * actions map seat numbers and rounds onto fixed views. Clearing the table blanks the board and
 * run-it-twice cards, zeroes each seat's chip up to Maxplayers and the main pot, then hides player
 * cards; the animated variant first awaits CollectAllChipsToPot. The credit action assembles an
 * AskCreditData from the view model, the account balance and the last MAINCREDIT limits before
 * opening the popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable
    {
        public string RefererID = string.Empty;

        #region Seats
        /// <summary>
        /// A seat without a player component is silently left unchanged.
        /// </summary>
        private void SetSeatState(int SeatNo, PlayerState State)
        {
            PlayerModel objPlayer = GetPlayerComponent(SeatNo);
            if (objPlayer != null)
                objPlayer.PlayerStatus = State;
        }

        private void OnReserveAction(string[] Seats, string UserName)
        {
            try
            {
                // Blank entries are skipped. A non-numeric entry throws in Convert, and the catch
                // leaves earlier seats reserved and later ones unchanged.
                foreach (string Seat in Seats.Where(s => !string.IsNullOrWhiteSpace(s)))
                    SetSeatState(Convert.ToInt32(Seat), PlayerState.RESERVED);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnReserveAction " + ex.Message + ex.StackTrace);
            }
        }

        private void OnMarkReserveAction(string[] Seats)
        {
            // Reuses the reserve path with an empty user name.
            OnReserveAction(Seats, string.Empty);
        }

        private void OnSetReserveUnReserveAction(int SeatNo, bool IsReserve)
        {
            try
            {
                PlayerModel objPlayer = GetPlayerComponent(SeatNo);
                if (objPlayer == null)
                    return;
                // Reserving always sets RESERVED. Unreserving changes only an empty seat (no
                // PlayerName): it becomes NOTAVIALABLETOSEAT if the user is already seated, else
                // AVIALABLETOSEAT. An occupied seat keeps its status.
                if (IsReserve)
                    objPlayer.PlayerStatus = PlayerState.RESERVED;
                else if (string.IsNullOrEmpty(objPlayer.PlayerName))
                    objPlayer.PlayerStatus = objGameTablesViewModel.MySeatNo > 0 ? PlayerState.NOTAVIALABLETOSEAT : PlayerState.AVIALABLETOSEAT;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetReserveUnReserveAction " + ex.Message + ex.StackTrace);
            }
        }

        private void OnOpenPlayerSeatControlAction()
        {
            try
            {
                // Seats are numbered from 1 up to Maxplayers inclusive; only empty seats that are
                // not RESERVED are reopened.
                for (int SeatNo = 1; SeatNo <= Convert.ToInt32(objGameTablesViewModel.Maxplayers); SeatNo++)
                {
                    PlayerModel objPlayer = GetPlayerComponent(SeatNo);
                    if (objPlayer != null && string.IsNullOrEmpty(objPlayer.PlayerName) && objPlayer.PlayerStatus != PlayerState.RESERVED)
                        objPlayer.PlayerStatus = PlayerState.AVIALABLETOSEAT;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnOpenPlayerSeatControlAction " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region Cards And Chips
        /// <summary>
        /// As async void, callers cannot await this method; exceptions inside are logged by the
        /// catch. It hides the player cards by sending HIDECARDS for seat 0.
        /// </summary>
        private async void OnSetPlayerCardsAnimationAction(string[] PlayerCards)
        {
            try
            {
                // the deal itself runs from UpdateGameTable's ALLPLAYERCARDS: the last hand's cards go first
                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", new string[] { "HIDECARDS" });
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetPlayerCardsAnimationAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps seats 1 to 10 onto their chip views; any other number, including 0, returns null so
        /// callers skip it.
        /// </summary>
        private CSTImageChip GetPlayerChip(int SeatNo)
        {
            switch (SeatNo)
            {
                case 1: return PlayerChip1;
                case 2: return PlayerChip2;
                case 3: return PlayerChip3;
                case 4: return PlayerChip4;
                case 5: return PlayerChip5;
                case 6: return PlayerChip6;
                case 7: return PlayerChip7;
                case 8: return PlayerChip8;
                case 9: return PlayerChip9;
                case 10: return PlayerChip10;
                default: return null;
            }
        }

        private void OnSetPlayerChipsAction(int SeatNo, double Chips)
        {
            try
            {
                CSTImageChip PlayerChip = GetPlayerChip(SeatNo);
                if (PlayerChip != null)
                {
                    PlayerChip.PlayerChipValue = Chips;
                    // A chip is shown only for a positive amount, so passing 0 both zeroes and
                    // hides it, as the table clear does.
                    PlayerChip.IsVisible = Chips > 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetPlayerChipsAction " + ex.Message + ex.StackTrace);
            }
        }

        private void OnSetClearTableAction()
        {
            try
            {
                // Covers the five board cards and the five run-it-twice cards; null-conditional
                // calls skip frames that are not assigned.
                foreach (CSTImageFrame TableCard in new[] { TableCard1, TableCard2, TableCard3, TableCard4, TableCard5, TableRITCard1, TableRITCard2, TableRITCard3, TableRITCard4, TableRITCard5 })
                    TableCard?.SetCardValue(GameCardValues.CLEARIMAGE);
                HideActionControlButtons();
                // Seats above 10 get no chip view from GetPlayerChip and are skipped.
                for (int SeatNo = 1; SeatNo <= Convert.ToInt32(objGameTablesViewModel.Maxplayers); SeatNo++)
                    OnSetPlayerChipsAction(SeatNo, 0);
                ObjMainPot = 0;
                MainPot.PlayerChipValue = 0;
                objBaseGameTableAllCommandAction?.NotifyPlayerControl(0, "HIDECARDS", new string[] { "HIDECARDS" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetClearTableAction " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Chips are collected into the pot before the table is cleared; if CollectAllChipsToPot
        /// throws, the clear is skipped and only logged.
        /// </summary>
        private async void OnSetClearTableActionWithAnimation()
        {
            try
            {
                await CollectAllChipsToPot();
                OnSetClearTableAction();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetClearTableActionWithAnimation " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Round 1 fills run-it-twice slots 1 to 3 from card1 to card3. Round 2 fills slot 4 and
        /// round 3 fills slot 5, each from card1 only. Any other round does nothing. The work is
        /// synchronous and a completed task is returned.
        /// </summary>
        private Task OpenRITCardAnimation(int round, int card1, int card2, int card3)
        {
            try
            {
                switch (round)
                {
                    case 1:
                        SetRITCard(TableRITCard1, card1);
                        SetRITCard(TableRITCard2, card2);
                        SetRITCard(TableRITCard3, card3);
                        break;
                    case 2:
                        SetRITCard(TableRITCard4, card1);
                        break;
                    case 3:
                        SetRITCard(TableRITCard5, card1);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OpenRITCardAnimation " + ex.Message + ex.StackTrace);
            }
            return Task.CompletedTask;
        }

        private static void SetRITCard(CSTImageFrame TableRITCard, int Card)
        {
            // A null frame or a negative card value leaves the slot unchanged; otherwise the frame
            // is shown with the card number as a string.
            if (TableRITCard == null || Card < 0)
                return;
            TableRITCard.IsVisible = true;
            TableRITCard.SetCardValue(Card.ToString());
        }
        #endregion

        #region Credit
        private Task OnOpenCustomCreditPopup()
        {
            try
            {
                // A seated user's credit is tied to MySeatNo, otherwise to SeatNoForReserve. The
                // balance is tourney chips on tourney tables, real chips when MoneyType is "R",
                // and play chips otherwise.
                bool IsSeated = objGameTablesViewModel.MySeatNo > 0;
                PlayerModel objPlayer = GetPlayerComponent(objGameTablesViewModel.MySeatNo);
                AskCreditData CreditData = new AskCreditData
                {
                    SeatNo = IsSeated ? objGameTablesViewModel.MySeatNo : objGameTablesViewModel.SeatNoForReserve,
                    Credit = IsTourney ? App.objMainUserViewModel.PlayerTourneyChips : objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip,      // the account's balance now
                    TableCredit = objPlayer != null ? objPlayer.PlayerCredit : 0,
                    Min_Limit = ObjCreditData?.Min_Limit ?? Convert.ToDouble(objGameTablesViewModel.Min_Limit),
                    Max_Limit = ObjCreditData?.Max_Limit ?? Convert.ToDouble(objGameTablesViewModel.Max_Limit),
                    BigBlind = objGameTablesViewModel.BigBlind,
                    IsManually = true
                };
                // Passes whether the user is unseated as the second argument and 0 as the third.
                OpenCreditPopup(CreditData, !IsSeated, 0);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnOpenCustomCreditPopup " + ex.Message + ex.StackTrace);
            }
            // A completed task is returned even after a logged error, so awaiting ASK_CREDIT never
            // throws from here.
            return Task.CompletedTask;
        }
        #endregion
    }
}
