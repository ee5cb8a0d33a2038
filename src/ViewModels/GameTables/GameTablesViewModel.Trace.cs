/*
 * Writes a message to the trace log, prefixed with "Error GameTablesViewModel " so each entry
 * shows where it came from.
 */
using BraroDex.UtilityClasses;

namespace BraroDex.ViewModels.GameTables
{
    public partial class GameTablesViewModel
    {
        public void TraceException(string Message)
        {
            ModCommon.TraceLog("Error GameTablesViewModel " + Message);
        }
    }
}
