/*
 * Keeps a table's id and name and one event through which every command is broadcast.
 * NotifyPlayerControl wraps the seat number, command word and details in a CmdEventArgs and raises
 * the event for all subscribers.
 */
using System;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTables
{
    /// <summary>
    /// Relays table commands from the page to the seat and action controls that subscribed to it.
    /// </summary>
    public partial class BaseGameTable
    {
        public event NotifyChildDelegate UpdatePlayerControl;

        /// <summary>
        /// Id and name are set only by the constructor.
        /// </summary>
        public int TableId { get; private set; }
        public string TableName { get; private set; }

        public BaseGameTable(int TableId, string TableName)
        {
            this.TableId = TableId;
            this.TableName = TableName;
        }

        public void NotifyPlayerControl(int PlayerSeatNo, string Command, params string[] CommandDetails)
        {
            try
            {
                // With no subscribers nothing happens. The handlers' Tasks are not awaited, so
                // only exceptions thrown before a handler's first await reach the catch below.
                UpdatePlayerControl?.Invoke(new CmdEventArgs(PlayerSeatNo, Command, CommandDetails));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BaseGameTable-NotifyPlayerControl " + ex.Message);
            }
        }
    }
}
