/*
 * Code-behind of the lobby filter menu: builds its XAML view and declares a reset event.
 */
using System;

namespace BraroDex.Views.Menu
{
    public partial class MainLobbyFilters
    {
        public event EventHandler ItemClicked_Reset;
        bool myfag = false;

        public MainLobbyFilters()
        {
            InitializeComponent();
        }
    }
}
