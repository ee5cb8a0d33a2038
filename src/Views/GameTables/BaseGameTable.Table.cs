/*
 * Turns table-level user actions into commands. Each public method picks a fixed command word and
 * sends it through NotifyPlayerControl with seat 0, so every control subscribed to
 * UpdatePlayerControl receives it. Most methods pass the table id as the only detail; SeatSelected
 * passes the flag's text and TableAsPerSpeed passes the speed string.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTables
{
    public partial class BaseGameTable
    {
        /// <summary>
        /// Shared scoring helper; CalculateCobraHand is the member it offers.
        /// </summary>
        public CobraTableDesign objTableDesign = new CobraTableDesign();

        #region Table requests
        public void SendStandUp()
        {
            NotifyPlayerControl(0, "STANDUP", TableId.ToString());
        }

        public void SendStandUpinNxtRound()
        {
            NotifyPlayerControl(0, "STANDUPNXT", TableId.ToString());
        }

        public void Re_EntrybtnGame()
        {
            NotifyPlayerControl(0, "REENTRY", TableId.ToString());
        }

        public void Close_Table_Request()
        {
            NotifyPlayerControl(0, "CLOSETABLE", TableId.ToString());
        }

        public void SeatSelected(bool IsSeatSelected)
        {
            // The bool goes out as its text, "True" or "False", not as a table id.
            NotifyPlayerControl(0, "SEATSELECTED", IsSeatSelected.ToString());
        }

        public void TableAsPerSpeed(string TableSpeed)
        {
            // A null speed becomes an empty string, so the details array never carries null.
            NotifyPlayerControl(0, "TABLESPEED", TableSpeed ?? "");
        }

        public Task JoinSeat()
        {
            NotifyPlayerControl(0, "JOINSEAT", TableId.ToString());
            // The command goes out synchronously before this line, so awaiting JoinSeat does not
            // wait for any handler's work.
            return Task.CompletedTask;
        }
        #endregion
    }
}
