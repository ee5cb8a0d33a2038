/*
 * Declares the lobby page's state: its view model, the lobby table data, tap and disposal flags,
 * and the controls it builds in code, such as background images, game-type buttons, list views,
 * menus, a loader and a swipe-gesture hint. The nested TableCellTemplate holds a reference back to
 * the page.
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
    public partial class NewGameLobby
    {
        GameLobbyViewModel vm = new GameLobbyViewModel();
        RingTables ObjLobbyTables;
        /// <summary>
        /// Declared dynamic, so member access on it is only checked at run time.
        /// </summary>
        dynamic ObjLobbyData;
        bool IsTapped = false;
        bool isBlindsAscDscClicked = false;
        bool isBuyInAscDscClicked = false;
        bool disposed = false;
        /// <summary>
        /// This handle wraps a zero pointer it does not own, so releasing it closes nothing.
        /// </summary>
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        Grid MainGrid;
        Image BackgroungBG;
        WebView CV_TopAdvertiseBanner;
        Image GameMenuBG;
        Image BtnAllGames;
        Image BtnCobraGames;
        Image BtnTexasGames;
        Image BtnPLOGames;
        Image Btn5CardsGames;
        Image Btn6CardsGames;
        Image Btn7CardsGames;
        Image BtnFilterGames;
        ListView GameTableList;
        FlowListView GameTableList2;
        BoxView FrameTest;
        Image lblGameLobbyNoDataFound;
        BraroDex.Views.Menu.MainLobbyFilters FilterOption;
        BraroDex.Views.Menu.MenuOption MenuOption;
        BraroDex.Views.IPhone.IPhoneMenuOption IPhoneMenuOption;
        ActivityIndicator ActPageLoder;
        NativeLabel lblGeastureLable;
        Image IconSwipeDownGesture;
        ContentPage ContentPageLobby;

        private sealed partial class TableCellTemplate
        {
            /// <summary>
            /// This is the back-reference from a cell template to its page.
            /// </summary>
            internal NewGameLobby root;
            internal object[] parentValues;
        }
    }
}
