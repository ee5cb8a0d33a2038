using BraroDex.Models;

namespace BraroDex.ViewModels.TournamentGames
{
    public class TournamentGameViewModel : ChangePropertyClass
    {
        bool _IsEnableButton = true;
        public bool IsEnableButton
        {
            get { return _IsEnableButton; }
            set { SetProperty(ref _IsEnableButton, value); }
        }

        int _TourID;
        public int TourID
        {
            get { return _TourID; }
            set { SetProperty(ref _TourID, value); }
        }

        bool _IsFromLobby;
        public bool IsFromLobby
        {
            get { return _IsFromLobby; }
            set { SetProperty(ref _IsFromLobby, value); }
        }

        string _Password;
        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }
    }
}
