/*
 * Holds the tournament lobby's state and control references: the view model, the last fetched
 * tournaments, the tap guard, the dispose state and the page's named controls. Two nested template
 * holders carry the page as root.
 */
using System;
using System.Runtime.InteropServices;
using BraroDex.Models;
using BraroDex.NativeControls;
using BraroDex.ViewModels.Lobby;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby
{
    public partial class NewTourneyLobby
    {
        GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Holds the last result of GetAllTournaments. SetDataToList filters it again on each tab
        /// or filter change without fetching again.
        /// </summary>
        MTTTables ObjTourneyTables;
        /// <summary>
        /// True while a details page is being opened; Handle_ItemTapped drops taps until it is
        /// cleared.
        /// </summary>
        bool IsTapped = false;
        bool disposed = false;
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        ContentPage ContentPageLobby;
        Grid MainGrid;
        Image GameMenuBG;
        Image BtnAllGames;
        Image BtnAllGames_Over;
        Image BtnTexas;
        Image BtnTexas_Over;
        Image BtnOmaha;
        Image BtnOmaha_Over;
        Image BtnFilter;
        ListView TourneyList1;
        FlowListView TourneyList2;
        ActivityIndicator ActPageLoder;
        BoxView FrameTourn;
        Image ImgNoDataFound;
        BraroDex.Views.Menu.TourneyFilters TourneyFilterOption;
        BraroDex.Views.Menu.MenuOption MenuOption;
        BraroDex.Views.IPhone.IPhoneMenuOption IPhoneMenuOption;
        NativeLabel lblGeastureLable;
        Image IconSwipeDownGesture;

        private sealed partial class TourneyItemTemplate
        {
            internal NewTourneyLobby root;
            internal object[] parentValues;
        }

        private sealed class TourneyListCellTemplate
        {
            internal NewTourneyLobby root;
            internal object[] parentValues;

            /// <summary>
            /// Builds a row by delegating to the owning page through root, so root must be set
            /// first.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.CreateTourneyRowCell();
            }
        }
    }
}
