/*
 * Handles card and winner-slider input on the Cobra table, plus hand-history menu shortcuts. A tap
 * on a card flips that card's selection and passes the card to the view model's item-tapped
 * command. The winner slider sends a confirmation line over the game socket only when it is
 * dragged fully to its end; otherwise it snaps back.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.CobraGameTable;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable
    {
        #region Card Collection Events
        private void OnCertificateCheckBoxClick(object sender)
        {
            try
            {
                // A sender without a binding context, or one not bound to a CobraCard, is ignored.
                if ((sender as BindableObject)?.BindingContext is CobraCard TapedCard)
                {
                    // The flag flips before the command runs, so the command sees the new
                    // selection state.
                    TapedCard.IsSelectedCard = !TapedCard.IsSelectedCard;
                    ObjGameTablesViewModel.ItemTappedCommand.Execute(TapedCard);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-OnCertificateCheckBoxClick " + ex.Message);
            }
        }

        private void cardValue_Tapped(object sender, EventArgs e)
        {
            OnCertificateCheckBoxClick(sender);
        }

        private void OnWinnerSliderDragCompleted(object sender, EventArgs e)
        {
            try
            {
                if (sender is Slider slider)
                {
                    // Only a drag that reaches Maximum counts. For example, with range 0–100,
                    // releasing at 99 resets the slider to 0 and sends nothing.
                    if (slider.Value >= slider.Maximum)
                    {
                        // With no socket manager or no connection the send is skipped silently and
                        // the slider stays at its maximum; the send itself is not awaited.
                        if (ObjGameTablesViewModel.CobraSocketManager != null && ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                            ObjGameTablesViewModel.CobraSocketManager.SendAsync("YES\n");
                    }
                    else
                    {
                        slider.Value = slider.Minimum;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable-OnWinnerSliderDragCompleted " + ex.Message);
            }
        }
        #endregion

        #region Hand History
        /// <summary>
        /// Both history entries reuse TabMenuOptionCommand with the same command words that the
        /// table menu raises.
        /// </summary>
        private void OnHandHistoryClick()
        {
            TabMenuOptionCommand("HANDHISTORY");
        }

        private void OnHandHistoryDetailsClick()
        {
            TabMenuOptionCommand("HANDHISTORYDETAILS");
        }
        #endregion
    }
}
