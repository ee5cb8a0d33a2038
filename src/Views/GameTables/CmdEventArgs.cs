/*
 * Payload and handler signature for table commands: a seat number, a command word and its string
 * details. Handlers return a Task.
 */
using System;
using System.Threading.Tasks;

namespace BraroDex.Views.GameTables
{
    public delegate Task NotifyChildDelegate(CmdEventArgs e);

    public class CmdEventArgs : EventArgs
    {
        public int playerSeatNo { get; set; }
        public string command { get; set; }
        public string[] objCommandDetails { get; set; }

        public CmdEventArgs(int playerSeatNo, string command, string[] objCommandDetails)
        {
            this.playerSeatNo = playerSeatNo;
            this.command = command;
            // The caller's array is stored as is, so every handler of one event sees the same
            // array instance.
            this.objCommandDetails = objCommandDetails;
        }
    }
}
