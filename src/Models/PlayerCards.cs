/*
 * Holds up to seven card strings for one hand, plus highlight, selection and table identity. Every
 * property writes its backing field through the inherited SetProperty instead of assigning it
 * directly. The card slots, the highlight card and the flags are all set independently; nothing in
 * this class links them.
 */
namespace BraroDex.Models
{
    public class PlayerCards : ChangePropertyClass
    {
        /// <summary>
        /// These back PlayerCard1 to PlayerCard7 in order. Unused slots stay null.
        /// </summary>
        string _PlayerCard1, _PlayerCard2, _PlayerCard3, _PlayerCard4, _PlayerCard5, _PlayerCard6, _PlayerCard7;
        /// <summary>
        /// HighLightCard is a separate string, not an index into the card slots. Nothing here
        /// checks that it matches one of them.
        /// </summary>
        string _HighLightCard, _TableID, _TableName;
        /// <summary>
        /// IsHighlight and IsSelected start false and change only when set.
        /// </summary>
        bool _IsHighlight, _IsSelected;

        public string PlayerCard1 { get { return _PlayerCard1; } set { SetProperty(ref _PlayerCard1, value); } }
        public string PlayerCard2 { get { return _PlayerCard2; } set { SetProperty(ref _PlayerCard2, value); } }
        public string PlayerCard3 { get { return _PlayerCard3; } set { SetProperty(ref _PlayerCard3, value); } }
        public string PlayerCard4 { get { return _PlayerCard4; } set { SetProperty(ref _PlayerCard4, value); } }
        public string PlayerCard5 { get { return _PlayerCard5; } set { SetProperty(ref _PlayerCard5, value); } }
        public string PlayerCard6 { get { return _PlayerCard6; } set { SetProperty(ref _PlayerCard6, value); } }
        public string PlayerCard7 { get { return _PlayerCard7; } set { SetProperty(ref _PlayerCard7, value); } }
        public string HighLightCard { get { return _HighLightCard; } set { SetProperty(ref _HighLightCard, value); } }
        public string TableID { get { return _TableID; } set { SetProperty(ref _TableID, value); } }
        public string TableName { get { return _TableName; } set { SetProperty(ref _TableName, value); } }
        public bool IsHighlight { get { return _IsHighlight; } set { SetProperty(ref _IsHighlight, value); } }
        public bool IsSelected { get { return _IsSelected; } set { SetProperty(ref _IsSelected, value); } }
    }
}
