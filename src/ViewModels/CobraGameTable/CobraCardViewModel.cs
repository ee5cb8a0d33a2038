/*
 * View models for cards laid out in named groups. CardsGroupViewModel is an observable collection
 * of CardViewModel items with a name, and CardViewModel holds per-card display and drag state.
 * Every CardViewModel setter stores the value and calls OnPropertyChanged unconditionally, even
 * when the value is unchanged, so each assignment refreshes bound views.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BraroDex.ViewModels.CobraGameTable
{
    /// <summary>
    /// The constructor's items are copied into the collection; Name is a plain auto-property, so
    /// renaming a group after binding raises no change event.
    /// </summary>
    public class CardsGroupViewModel : ObservableCollection<CardViewModel>
    {
        public string Name { get; set; }
        public CardsGroupViewModel(string name, IEnumerable<CardViewModel> items)
            : base(items)
        {
            Name = name;
        }
    }

    /// <summary>
    /// The backing fields are plain CLR fields rather than BindableProperty entries, so these
    /// properties can serve as binding sources but not as binding targets.
    /// </summary>
    public class CardViewModel : BindableObject
    {
        bool isBeingDragged;
        bool isBeingDraggedOver;
        /// <summary>
        /// Opacity starts fully opaque at 1. Every other field starts at its type default, so the
        /// flags are false, Id and SelectedCardno are 0 and Mar is a zero Thickness.
        /// </summary>
        double selectedImageOpacity = 1;
        string category;
        string title;
        bool isTimedOutCard;
        bool isSelectedCard;
        bool isFinishedCard;
        int id;
        Thickness mar;
        int _SelectedCardno;
        bool _IsVisibleJokerCard;
        public string Category
        {
            get => category;
            set
            {
                category = value;
                OnPropertyChanged(nameof(Category));
            }
        }

        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public bool IsBeingDragged
        {
            get => isBeingDragged;
            set
            {
                isBeingDragged = value;
                OnPropertyChanged(nameof(IsBeingDragged));
            }
        }

        public bool IsBeingDraggedOver
        {
            get => isBeingDraggedOver;
            set
            {
                isBeingDraggedOver = value;
                OnPropertyChanged(nameof(IsBeingDraggedOver));
            }
        }

        /// <summary>
        /// Thickness is a value type, so only assigning a whole new margin through this setter
        /// raises the change event.
        /// </summary>
        public Thickness Mar
        {
            get => mar;
            set
            {
                mar = value;
                OnPropertyChanged(nameof(Mar));
            }
        }

        public bool IsTimedOutCard
        {
            get => isTimedOutCard;
            set
            {
                isTimedOutCard = value;
                OnPropertyChanged(nameof(IsTimedOutCard));
            }
        }

        public bool IsSelectedCard
        {
            get => isSelectedCard;
            set
            {
                isSelectedCard = value;
                OnPropertyChanged(nameof(IsSelectedCard));
            }
        }

        public bool IsFinishedCard
        {
            get => isFinishedCard;
            set
            {
                isFinishedCard = value;
                OnPropertyChanged(nameof(IsFinishedCard));
            }
        }

        public double SelectedImageOpacity
        {
            get => selectedImageOpacity;
            set
            {
                selectedImageOpacity = value;
                OnPropertyChanged(nameof(SelectedImageOpacity));
            }
        }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public int SelectedCardno
        {
            get => _SelectedCardno;
            set
            {
                _SelectedCardno = value;
                OnPropertyChanged(nameof(SelectedCardno));
            }
        }

        public bool IsVisibleJokerCard
        {
            get => _IsVisibleJokerCard;
            set
            {
                _IsVisibleJokerCard = value;
                OnPropertyChanged(nameof(IsVisibleJokerCard));
            }
        }
    }
}
