/*
 * Runs the default constructor, then puts the tournament id, lobby flag and password on the view
 * model.
 */
namespace BraroDex.Views.GlobalTournaments
{
    public partial class TournamentGameDetails
    {
        public TournamentGameDetails(int TourID, bool IsFromLobby, string Password) : this()
        {
            tvm.TourID = TourID;
            tvm.IsFromLobby = IsFromLobby;
            tvm.Password = Password;
        }
    }
}
