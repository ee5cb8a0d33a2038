/*
 * Plain card data and a named group of cards. CobraCard carries drag, drop, joker, selection and
 * timeout flags, image text and margin as auto-properties without change notification. CobraGroup
 * is an observable collection of cards seeded from an enumerable under a read-only group name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BraroDex.ViewModels.CobraGameTable
{
    public class CobraCard
    {
        public bool IsDraggable { get; set; }
        public bool IsDroppable { get; set; }
        public bool IsJokerCard { get; set; }
        public string CardID { get; set; }
        public string ImageSource1 { get; set; }
        public bool InitAnimation { get; set; }
        public string GroupName { get; set; }
        public Thickness CardMargin { get; set; }
        public bool IsSelectedCard { get; set; }
        public bool IsTimeOutCard { get; set; }
    }

    public class CobraGroup : ObservableCollection<CobraCard>
    {
        public string GroupName { get; private set; }
        public CobraGroup(string groupName, IEnumerable<CobraCard> cards) : base(cards)
        {
            GroupName = groupName;
        }
    }
}
