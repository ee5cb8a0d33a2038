/*
 * Describes a tournament entry whose name, ID and game type are plain properties that never
 * notify, while the checkbox image and checked state raise PropertyChanged through SetProperty,
 * and only when the value actually changes.
 */
namespace BraroDex.Models
{
    public class AutoPopupTournamentClass : ChangePropertyClass
    {
        public string TournamentName { get; set; }
        public string TournamentId { get; set; }
        public string TournamentGameType { get; set; }

        string _TournamentCheckBoxImage;
        public string TournamentCheckBoxImage
        {
            get { return _TournamentCheckBoxImage; }
            set { SetProperty(ref _TournamentCheckBoxImage, value); }
        }

        bool _IsTourneyChecked;
        public bool IsTourneyChecked
        {
            get { return _IsTourneyChecked; }
            set { SetProperty(ref _IsTourneyChecked, value); }
        }
    }
}
