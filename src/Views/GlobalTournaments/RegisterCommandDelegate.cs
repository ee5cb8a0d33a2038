/*
 * Parameterless callback raised when a register command completes.
 */
namespace BraroDex.Views.GlobalTournaments
{
    public delegate void RegisterCommandDelegate();
}
