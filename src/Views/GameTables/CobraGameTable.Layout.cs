/*
 * Builds the Cobra table's view tree in code. InflateLayout creates the panels, labels and popup
 * hosts and stacks them in one full-size grid. It then attaches that grid to MainGridLayout when
 * it exists, or sets it as the page content. The fields keep the created views so other parts of
 * the class can show, hide or fill them; they are null until InflateLayout runs. Several overlays
 * start hidden and are only shown elsewhere.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable
    {
        #region Layout
        private Grid GameViewHolder, PlayerContainer, TablePlayerseatContainer, CloseChatPasteBoardMaster, ClosedDeckSelectedGrid;
        private Grid ReserveViewPortForSeatControl, TableControlGrid, Grd_TableNotificationMessage;
        private StackLayout TopPNLPlayerControl, ChatPasteBoard, StackChatPopup;
        private Image OuterRingImage1;
        private ContentView ReBuyPopUp, TopReserveNotifyBox;
        private Label PNLTotalWin, PNLTotalLost, PlayerPointsControl;

        /// <summary>
        /// Returns the page itself once Content is set and null before then, so a null check tells
        /// whether content exists.
        /// </summary>
        private CobraGameTable ContentView
        {
            get { return Content != null ? this : null; }
        }

        /// <summary>
        /// Read-only view of IsReleaseMemory, so outside code can check release without changing
        /// it.
        /// </summary>
        public bool IsDisposed
        {
            get { return IsReleaseMemory; }
        }

        private void InflateLayout()
        {
            try
            {
                // InputTransparent with CascadeInputTransparent false lets taps pass through the
                // holder grid itself while its child views still receive them.
                GameViewHolder = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, InputTransparent = true, CascadeInputTransparent = false };
                OuterRingImage1 = new Image { Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                TableControlGrid = new Grid();
                PlayerContainer = new Grid();
                TablePlayerseatContainer = new Grid();
                // These overlays start hidden and stay hidden until other code turns them on.
                ReserveViewPortForSeatControl = new Grid { IsVisible = false };
                ClosedDeckSelectedGrid = new Grid { IsVisible = false };
                TopPNLPlayerControl = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Start };
                PNLTotalWin = new Label();
                PNLTotalLost = new Label();
                PlayerPointsControl = new Label();
                // The win, loss and points labels sit side by side in the horizontal strip pinned
                // to the top.
                TopPNLPlayerControl.Children.Add(PNLTotalWin);
                TopPNLPlayerControl.Children.Add(PNLTotalLost);
                TopPNLPlayerControl.Children.Add(PlayerPointsControl);
                TopReserveNotifyBox = new ContentView { IsVisible = false, VerticalOptions = LayoutOptions.Start };
                ReBuyPopUp = new ContentView { IsVisible = false };
                CloseChatPasteBoardMaster = new Grid { IsVisible = false };
                ChatPasteBoard = new StackLayout();
                StackChatPopup = new StackLayout();
                // The chat paste board and chat popup share one hidden grid, so that grid's
                // visibility toggles both at once.
                CloseChatPasteBoardMaster.Children.Add(ChatPasteBoard);
                CloseChatPasteBoardMaster.Children.Add(StackChatPopup);
                Grd_TableNotificationMessage = new Grid { VerticalOptions = LayoutOptions.Start };

                // Later children draw over earlier ones, so the ring image is at the back and the
                // notification grid is in front of everything.
                GameViewHolder.Children.Add(OuterRingImage1);
                GameViewHolder.Children.Add(TableControlGrid);
                GameViewHolder.Children.Add(PlayerContainer);
                GameViewHolder.Children.Add(TablePlayerseatContainer);
                GameViewHolder.Children.Add(ReserveViewPortForSeatControl);
                GameViewHolder.Children.Add(ClosedDeckSelectedGrid);
                GameViewHolder.Children.Add(TopPNLPlayerControl);
                GameViewHolder.Children.Add(TopReserveNotifyBox);
                GameViewHolder.Children.Add(ReBuyPopUp);
                GameViewHolder.Children.Add(CloseChatPasteBoardMaster);
                GameViewHolder.Children.Add(Grd_TableNotificationMessage);

                // When MainGridLayout exists, the holder spans rows 0 and 1 of column 0 beside any
                // existing children; otherwise it replaces the page content.
                if (MainGridLayout != null)
                {
                    Grid.SetRow(GameViewHolder, 0);
                    Grid.SetRowSpan(GameViewHolder, 2);
                    Grid.SetColumn(GameViewHolder, 0);
                    MainGridLayout.Children.Add(GameViewHolder);
                }
                else
                {
                    Content = GameViewHolder;
                }
            }
            catch (Exception ex)
            {
                // A failure part way through leaves the fields created so far set and the rest
                // null.
                ModCommon.TraceLog("Error CobraGameTable-InflateLayout " + ex.Message);
            }
        }
        #endregion
    }
}
