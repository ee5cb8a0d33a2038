/*
 * Nested callback types: a parameterless exit signal and a string-array command sender.
 */
namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable
    {
        public delegate void ExitTable();

        public delegate void WINNERSendCommand(string[] obj);
    }
}
