/*
 * Tournament filter panel: builds its controls and exposes a reset event.
 */
using System;

namespace BraroDex.Views.Menu
{
    public partial class TourneyFilters
    {
        public event EventHandler ItemClicked_Reset;

        public TourneyFilters()
        {
            InitializeComponent();
        }
    }
}
