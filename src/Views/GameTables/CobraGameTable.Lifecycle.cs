/*
 * Handles leaving and tearing down the Cobra game table page. It releases event subscriptions,
 * popups and timers, decides whether a seated player may leave, toggles the menu, and routes tab
 * actions to chat, exit or lobby. It also builds the card view for the card collection. Each card
 * binds to its own item model and to page-level commands, and runs a staggered entry animation
 * when its item asks for one. Small nested classes carry per-animation state, meaning seat
 * positions and the table reference, so callbacks can slide seat and emoji controls to
 * PlayerSeatCoordinate entries and report completion back to the table.
 */
using System;
using Lottie.Forms;
using System.Linq;
using System.Timers;
using Xamarin.Forms;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using RoundedBoxView.Forms.Plugin.Abstractions;

using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.Chat;
using BraroDex.Controls;
using BraroDex.Models;
using BraroDex.ViewModels.CobraGameTable;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES.Animation;
using DLToolkit.Forms.Controls;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.Views.CocossharpGameTable;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Sets IsReleaseMemory first, then unhooks the four view-model events so server updates
        /// stop reaching this page's handlers, then disposes and nulls each popup and timer, and
        /// calls Dispose last. Every block is null-guarded, so on a second call the already-nulled
        /// objects are skipped. Any exception is traced and swallowed, which leaves objects later
        /// in the sequence unreleased.
        /// </summary>
        public void ReleaseGameTableMemory()
        {
            try
            {
                IsReleaseMemory = true;
                ObjGameTablesViewModel.UpdateGameTable -= ObjGameTablesViewModel_UpdateGameTable;
                ObjGameTablesViewModel.UpdateGameTableMove -= ObjGameTablesViewModel_UpdateGameTableMove;
                ObjGameTablesViewModel.UpdateGameTableAllCommands -= ObjBaseGameTableAllCommandAction_UpdatePlayerControl;
                ObjGameTablesViewModel.UpdateGameTablePlayerCommands -= ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl;

                if (ObjChatBox != null) { ObjChatBox.ChatCommand -= SendChatToServer; ObjChatBox.Dispose(); ObjChatBox = null; }
                if (ObjShowOwnProfileData != null) { ObjShowOwnProfileData.PopupCommand -= (obj) => { return All_PopupCommand(obj); }; ObjShowOwnProfileData.Dispose(); ObjShowOwnProfileData = null; }
                if (ObjShowOtherProfileData != null) { ObjShowOtherProfileData.PopupCommand -= (obj) => { return All_PopupCommand(obj); }; ObjShowOtherProfileData.Dispose(); ObjShowOtherProfileData = null; }
                if (ObjplayerWattchers != null) { ObjplayerWattchers.Dispose(); ObjplayerWattchers = null; }
                if (ObjTableExitPopup != null) { ObjTableExitPopup.PopupCommand -= (obj) => { return All_PopupCommand(obj); }; ObjTableExitPopup.Dispose(); ObjTableExitPopup = null; }
                if (ObjPlayerDeclarePopup != null) { ObjPlayerDeclarePopup.PopupCommand -= (obj) => { return All_PopupCommand(obj); }; ObjPlayerDeclarePopup.Dispose(); ObjPlayerDeclarePopup = null; }
                // The three timers are handled alike: stopped, detached from their Elapsed
                // handler, disposed and nulled, in that order.
                if (TableWattingPlayersTimer != null) { TableWattingPlayersTimer.Stop(); TableWattingPlayersTimer.Elapsed -= OnWattingPlayersTimerStart; TableWattingPlayersTimer.Dispose(); TableWattingPlayersTimer = null; }
                if (TableNewGameWattingTimer != null) { TableNewGameWattingTimer.Stop(); TableNewGameWattingTimer.Elapsed -= OnTableNewGameWattingTimer; TableNewGameWattingTimer.Dispose(); TableNewGameWattingTimer = null; }
                if (ConformStartGameTimer != null) { ConformStartGameTimer.Stop(); ConformStartGameTimer.Elapsed -= OnConformStartGameTimer; ConformStartGameTimer.Dispose(); ConformStartGameTimer = null; }
                Dispose();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("GameTable ReleaseGameTableMemory" + Ex.Message);
            }
        }

        /// <summary>
        /// A seated player (MySeatNo &gt; 0) is stopped with a toast while the action panel shows
        /// the waiting-players or new-game panel, or while the re-entry popup is visible. Otherwise
        /// the exit confirmation popup is shown. A user without a seat exits at once through
        /// OnExitTable(true).
        /// </summary>
        private void OnCloseClicked()
        {
            try
            {
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    if (ActionControl != null)
                    {
                        if (ActionControl.ControlPNLType == GameActionPanel.WATTINGPLAYERSPANEL || ActionControl.ControlPNLType == GameActionPanel.NEWGAMEPANEL)
                        {
                            CustomToast.CustomeTableAlert("Please take action before leave.", -160); return;
                        }
                    }

                    if (ObjReEntryPopup != null && ObjReEntryPopup.IsPanelVisible)
                    {
                        CustomToast.CustomeTableAlert("Please take action before leave.", -160); return;
                    }


                    // IsGameTableOpen keeps the popup from opening once the table is closed.
                    // IsPageOpen is set before the push, so a repeated tap while the popup is open
                    // does not push it a second time.
                    if (ModCommon.IsGameTableOpen && !ObjTableExitPopup.IsPageOpen)
                    {
                        // A null or BLANKIMAGE first card is read as no hand in play, and the
                        // plain confirmation is shown. Otherwise the warning text quotes
                        // CobraFees, formatted through ObjCurrencyConverter with
                        // App.CustCultureInfo.
                        ObjTableExitPopup.TableExitMessage = ObjPlayerCards.PlayerCard1 != GameTableCard.BLANKIMAGE && ObjPlayerCards.PlayerCard1 != null ?
                            "You are in the middle of a hand.\n If you leave now, your points will be set to 100 and you will forfeit your boot amount of ( " + (string)ObjCurrencyConverter.Convert(ObjGameTablesViewModel.CobraFees, typeof(string), null, App.CustCultureInfo) + ")."
                            : "Are you sure want to leave the table.";
                        ObjTableExitPopup.IsPageOpen = true;
                        // The push is not awaited, so this method returns while the popup is still
                        // being shown.
                        PopupNavigation.Instance.PushAsync(ObjTableExitPopup);
                    }
                }
                else
                {
                    OnExitTable(true);
                }
            }
            catch (Exception Ex) { ModCommon.TraceLog("GameTable OnCloseClicked" + Ex.Message); }
        }
        /// <summary>
        /// Flips the menu overlay between visible and hidden on each tap. Exceptions are ignored.
        /// </summary>
        private void LobbyMenuOtionClicked(object sender, EventArgs args)
        {
            try
            {
                if (objGameTableMenuOption.IsVisible) { objGameTableMenuOption.IsVisible = false; }
                else { objGameTableMenuOption.IsVisible = true; }
            }
            catch (Exception Ex) { }
        }
        /// <summary>
        /// Seated and unseated users alike send "ShowTableGameTable" with false through
        /// MessagingCenter, using the current App as sender. Whatever subscribes to that message
        /// does the navigation.
        /// </summary>
        private void LobbyClicked(object sender, EventArgs args)
        {
            try
            {
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", false);
                }
                else
                {
                    MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", false);
                }
            }
            catch (Exception Ex) { }
        }
        /// <summary>
        /// Dispatches on the action string: "CHAT" opens the chat popup, "CLOSE" runs the exit flow
        /// and "LOBBY" sends the lobby message. Any other value does nothing. The method is async
        /// void, so callers cannot await it, and errors are only traced by the outer catch.
        /// </summary>
        private async void TabClickCommand(string Action)
        {
            try
            {
                switch (Action)
                {
                    case "CHAT":
                        // The chat push has its own try, so a failure is logged with its stack
                        // trace and the switch still breaks normally.
                        try
                        {
                            if (ModCommon.IsGameTableOpen && !ObjChatBox.IsPageOpen)
                            {
                                ObjChatBox.IsPageOpen = true;
                                await PopupNavigation.Instance.PushAsync(ObjChatBox);
                            }
                        }
                        catch (Exception Ex) { ModCommon.TraceLog("Error OnChatPopupClick " + Ex.Message.ToString() + Ex.StackTrace); }
                        break;
                    case "CLOSE":
                        // Same exit decision as OnCloseClicked, but without the action-panel and
                        // re-entry checks, and the popup push is awaited.
                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            if (ModCommon.IsGameTableOpen && !ObjTableExitPopup.IsPageOpen)
                            {
                                ObjTableExitPopup.TableExitMessage = ObjPlayerCards.PlayerCard1 != GameTableCard.BLANKIMAGE && ObjPlayerCards.PlayerCard1 != null ?
                                    "You are in the middle of a hand.\n If you leave now, your points will be set to 100 and you will forfeit your boot amount of ( " + (string)ObjCurrencyConverter.Convert(ObjGameTablesViewModel.CobraFees, typeof(string), null, App.CustCultureInfo) + ")."
                                    : "Are you sure want to leave the table.";
                                ObjTableExitPopup.IsPageOpen = true;
                                await PopupNavigation.Instance.PushAsync(ObjTableExitPopup);
                            }
                        }
                        else
                        {
                            OnExitTable(true);
                        }
                        break;
                    case "LOBBY":
                        // Sends the same message whichever branch runs, as LobbyClicked does.
                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", false);
                        }
                        else
                        {
                            MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", false);
                        }
                        break;
                }
            }
            catch (Exception Ex) { ModCommon.TraceLog(string.Format("GameTable - TabCardCommand {0} {1}", Ex.Message, Ex.StackTrace)); }
        }

        /// <summary>
        /// Called last by ReleaseGameTableMemory. The actual release work happens in that method
        /// before this call.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Builds one CSTCobraCard for the collection template and sets the page Padding to 0 on
        /// each call. The "." binding hands the whole item to ModelProperty, and the other
        /// unqualified bindings read properties of that same item. Image size and the drag, drop
        /// and tap commands bind to the page instead, so every card shares them.
        /// </summary>
        private object CreateCollectionCardView()
        {
            Padding = 0;
            CSTCobraCard cobraCard = new CSTCobraCard { CardType = "COLLECTIONCARD" };
            cobraCard.SetBinding(CSTCobraCard.ModelProperty, ".");
            cobraCard.SetBinding(CSTCobraCard.CardMarginProperty, "CardMargin");
            cobraCard.SetBinding(CSTCobraCard.CardIDProperty, "CardID");
            cobraCard.SetBinding(CSTCobraCard.ImageSource1Property, "ImageSource1");
            cobraCard.SetBinding(CSTCobraCard.IsDraggableProperty, "IsDraggable");
            cobraCard.SetBinding(CSTCobraCard.IsDroppableProperty, "IsDroppable");
            cobraCard.SetBinding(CSTCobraCard.IsJokerCardProperty, "IsJokerCard");
            cobraCard.SetBinding(CSTCobraCard.InitAnimationProperty, "InitAnimation");
            cobraCard.SetBinding(CSTCobraCard.IsSelectedCardProperty, "IsSelectedCard");
            // Passing BindingContext as source fixes the object read at the moment this factory
            // runs. If the page context is replaced later, these bindings keep pointing at the old
            // one.
            cobraCard.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", source: BindingContext));
            cobraCard.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", source: BindingContext));
            cobraCard.SetBinding(CSTCobraCard.DragOverCommandProperty, new Binding("DragOverCommand", source: BindingContext));
            cobraCard.SetBinding(CSTCobraCard.ItemDragStartingProperty, new Binding("DragStartingCommand", source: BindingContext));
            cobraCard.SetBinding(CSTCobraCard.ItemDragCompletedProperty, new Binding("DragCompletedCommand", source: BindingContext));
            cobraCard.SetBinding(CSTCobraCard.ItemDropCommandProperty, new Binding("ItemDropCommand", source: BindingContext));
            cobraCard.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", source: BindingContext));
            // Each time an item is assigned, a card whose InitAnimation is true plays its entry
            // animation. The flag is then cleared so a rebind of the same item does not replay it.
            cobraCard.BindingContextChanged += async (sender, args) =>
            {
                try
                {
                    // The context is cast with as. A non-null context that is not a CobraCard
                    // gives a null card, the property read throws, and the catch below logs it.
                    if (cobraCard.BindingContext != null)
                    {
                        CobraCard card = cobraCard.BindingContext as CobraCard;
                        if (card.InitAnimation)
                        {
                            // CardID must convert to an integer, or Convert throws into the catch.
                            // Later cards wait longer and move faster. For example, index 3 waits
                            // 150 ms and slides for max(300 - 120, 100) = 180 ms. From index 5 on,
                            // the slide stays at the 100 ms floor.
                            int cardIndex = Convert.ToInt32(card.CardID);
                            int delay = cardIndex * 50;
                            int duration = Math.Max(300 - cardIndex * 40, 100);
                            await Task.Delay(delay);
                            // The margin is zeroed during the slide and restored once TranslateTo
                            // completes. Opacity is set to 1 just before the slide, and
                            // TranslateTo(0, 0) moves the view from its current offset back to its
                            // layout position.
                            Thickness tempMargin = card.CardMargin;
                            card.CardMargin = ObjGameTablesViewModel.ZeroThikness;
                            cobraCard.Opacity = 1;
                            await cobraCard.TranslateTo(0, 0, (uint)duration, Easing.CubicOut);
                            card.CardMargin = tempMargin;
                            card.InitAnimation = false;
                        }
                    }
                }
                catch (Exception ex) { ModCommon.TraceLog("Error CobraGameTable AddCadrCollection-BindingContextChanged: " + ex.Message.ToString()); }
            };
            return cobraCard;
        }

        #region View Model Events

        /// <summary>
        /// Each of these four wrappers awaits its matching handler, so the returned Task completes
        /// only when that handler finishes.
        /// </summary>
        private async Task OnUpdateGameTable(CmdEventArgs obj)
        {
            await ObjGameTablesViewModel_UpdateGameTable(obj);
        }
        private async Task OnUpdateGameTableMove(CmdEventArgs obj)
        {
            await ObjGameTablesViewModel_UpdateGameTableMove(obj);
        }
        private async Task OnUpdateGameTableAllCommands(CmdEventArgs obj)
        {
            await ObjBaseGameTableAllCommandAction_UpdatePlayerControl(obj);
        }
        private async Task OnUpdateGameTablePlayerCommands(CmdEventArgs obj)
        {
            await ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(obj);
        }

        /// <summary>
        /// These three wrappers pass the flag unchanged to the page method that applies it.
        /// </summary>
        private void OnShowNoInternetView(bool IsShow)
        {
            ShowNoInternetView(IsShow);
        }
        private void OnTournamentWatcherChanged(bool IsWatcher)
        {
            IsShowTournamentWatcher(IsWatcher);
        }
        private void OnSponserImageExists(bool IsExists)
        {
            SetDefaultSponserSize(IsExists);
        }
        #endregion


        /// <summary>
        /// Plays the "CARDSHUFF" table sound. A failure is traced instead of thrown.
        /// </summary>
        private void PlayShuffleSound()
        {
            try { PlayGameTableSound("CARDSHUFF"); }
            catch (Exception ex) { ModCommon.TraceLog("Error SHUFFLECARDS " + ex.Message.ToString()); }
        }

        /// <summary>
        /// The Task parameter is never read, so these callbacks apply the same top-table change
        /// whatever state the given task ended in. The two Hide variants share one body, and so do
        /// the three Set variants.
        /// </summary>
        private void HideTopTableAfterTask(Task t)
        {
            ChangeHideTopTable();
        }
        private void HideTopTableAfterTask2(Task t)
        {
            ChangeHideTopTable();
        }
        private void SetTopTableAfterTask(Task t)
        {
            ChangeSetTopTable();
        }
        private void SetTopTableAfterTask2(Task t)
        {
            ChangeSetTopTable();
        }
        private void SetTopTableAfterTask3(Task t)
        {
            ChangeSetTopTable();
        }

        /// <summary>
        /// Only forwards to the base page. None of the work in ReleaseGameTableMemory is triggered
        /// from here.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        /// <summary>
        /// The static delegate fields start null and are not assigned within this class. Instance
        /// is a single shared object for calling CreateCenteredLabel.
        /// </summary>
        private class CachedLambdas
        {
            public static Func<object> ObjectFactory;

            public static Func<bool> BoolCheck1;

            public static Func<bool> BoolCheck2;

            public static Func<CobraCard, string> CardGroupKeySelector;

            public static Func<IGrouping<string, CobraCard>, CobraGroup> CardGroupSelector;

            public static Func<CobraCard, string> CardGroupKeySelector2;

            public static Func<IGrouping<string, CobraCard>, CobraGroup> CardGroupSelector2;

            public static Action<double, bool> SeatAnimationFinished;

            public static readonly CachedLambdas Instance = new CachedLambdas();

            /// <summary>
            /// Builds a bold label centred both ways, with no text set. Its left and right padding
            /// are 4 pixels each, converted to dp by App.ConvertWidthPixelsToDp, and its vertical
            /// padding is zero. The label is returned typed as object.
            /// </summary>
            internal object CreateCenteredLabel()
            {
                Label label9 = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(App.ConvertWidthPixelsToDp(4f), 0.0, App.ConvertWidthPixelsToDp(4f), 0.0)
                }; 
               return label9;
            }
        }
        /// <summary>
        /// Holds the table and the firstPlayer value for one seat-rotation animation. Its callback
        /// has the (double, bool) shape of a Xamarin.Forms animation finished handler. It ignores
        /// both arguments and always passes firstPlayer and false to
        /// OnCompleteSeatControlAnimation.
        /// </summary>
        private class SeatRotationState
        {
            public double firstPlayer;
            public CobraGameTable Table;

            internal void OnSeatAnimationFinished(double v, bool c)
            {
                Table.OnCompleteSeatControlAnimation(firstPlayer, false);
            }
        }
        /// <summary>
        /// Pos1 to Pos10 are target indexes into PlayerSeatCoordinate for seats 1 to 10, and each
        /// must be a valid index there. Every Move method ignores its double argument and starts a
        /// 250 ms TranslateTo without awaiting it, so the call returns immediately.
        /// </summary>
        private class SeatRotationMoves
        {
            public int Pos1;
            public int Pos2;
            public int Pos3;
            public int Pos4;
            public int Pos5;
            public int Pos6;
            public int Pos7;
            public int Pos8;
            public int Pos9;
            public int Pos10;
            public SeatRotationState State;

            internal void MovePlayer1(double v)
            {
                // Slides Player1 to its target seat with linear easing. For example, with Pos1 =
                // 3, Player1 moves to the X and Y of PlayerSeatCoordinate[3].
                State.Table.Player1.TranslateTo(State.Table.PlayerSeatCoordinate[Pos1].X, State.Table.PlayerSeatCoordinate[Pos1].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji1(double v)
            {
                // The emoji mover for seat 1 goes to the same point as Player1, so the two stay
                // together. It passes null easing where the player view passes Easing.Linear.
                State.Table.EmojiMover1.TranslateTo(State.Table.PlayerSeatCoordinate[Pos1].X, State.Table.PlayerSeatCoordinate[Pos1].Y, 250U, null);
            }
            internal void MovePlayer2(double v)
            {
                // The same pattern repeats for seats 2 to 10. Each MovePlayerN and MoveEmojiN pair
                // reads PosN, so a player and its emoji always share a destination.
                State.Table.Player2.TranslateTo(State.Table.PlayerSeatCoordinate[Pos2].X, State.Table.PlayerSeatCoordinate[Pos2].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji2(double v)
            {
                State.Table.EmojiMover2.TranslateTo(State.Table.PlayerSeatCoordinate[Pos2].X, State.Table.PlayerSeatCoordinate[Pos2].Y, 250U, null);
            }
            internal void MovePlayer3(double v)
            {
                State.Table.Player3.TranslateTo(State.Table.PlayerSeatCoordinate[Pos3].X, State.Table.PlayerSeatCoordinate[Pos3].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji3(double v)
            {
                State.Table.EmojiMover3.TranslateTo(State.Table.PlayerSeatCoordinate[Pos3].X, State.Table.PlayerSeatCoordinate[Pos3].Y, 250U, null);
            }
            internal void MovePlayer4(double v)
            {
                State.Table.Player4.TranslateTo(State.Table.PlayerSeatCoordinate[Pos4].X, State.Table.PlayerSeatCoordinate[Pos4].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji4(double v)
            {
                State.Table.EmojiMover4.TranslateTo(State.Table.PlayerSeatCoordinate[Pos4].X, State.Table.PlayerSeatCoordinate[Pos4].Y, 250U, null);
            }
            internal void MovePlayer5(double v)
            {
                State.Table.Player5.TranslateTo(State.Table.PlayerSeatCoordinate[Pos5].X, State.Table.PlayerSeatCoordinate[Pos5].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji5(double v)
            {
                State.Table.EmojiMover5.TranslateTo(State.Table.PlayerSeatCoordinate[Pos5].X, State.Table.PlayerSeatCoordinate[Pos5].Y, 250U, null);
            }
            internal void MovePlayer6(double v)
            {
                State.Table.Player6.TranslateTo(State.Table.PlayerSeatCoordinate[Pos6].X, State.Table.PlayerSeatCoordinate[Pos6].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji6(double v)
            {
                State.Table.EmojiMover6.TranslateTo(State.Table.PlayerSeatCoordinate[Pos6].X, State.Table.PlayerSeatCoordinate[Pos6].Y, 250U, null);
            }
            internal void MovePlayer7(double v)
            {
                State.Table.Player7.TranslateTo(State.Table.PlayerSeatCoordinate[Pos7].X, State.Table.PlayerSeatCoordinate[Pos7].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji7(double v)
            {
                State.Table.EmojiMover7.TranslateTo(State.Table.PlayerSeatCoordinate[Pos7].X, State.Table.PlayerSeatCoordinate[Pos7].Y, 250U, null);
            }
            internal void MovePlayer8(double v)
            {
                State.Table.Player8.TranslateTo(State.Table.PlayerSeatCoordinate[Pos8].X, State.Table.PlayerSeatCoordinate[Pos8].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji8(double v)
            {
                State.Table.EmojiMover8.TranslateTo(State.Table.PlayerSeatCoordinate[Pos8].X, State.Table.PlayerSeatCoordinate[Pos8].Y, 250U, null);
            }
            internal void MovePlayer9(double v)
            {
                State.Table.Player9.TranslateTo(State.Table.PlayerSeatCoordinate[Pos9].X, State.Table.PlayerSeatCoordinate[Pos9].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji9(double v)
            {
                State.Table.EmojiMover9.TranslateTo(State.Table.PlayerSeatCoordinate[Pos9].X, State.Table.PlayerSeatCoordinate[Pos9].Y, 250U, null);
            }
            internal void MovePlayer10(double v)
            {
                State.Table.Player10.TranslateTo(State.Table.PlayerSeatCoordinate[Pos10].X, State.Table.PlayerSeatCoordinate[Pos10].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji10(double v)
            {
                State.Table.EmojiMover10.TranslateTo(State.Table.PlayerSeatCoordinate[Pos10].X, State.Table.PlayerSeatCoordinate[Pos10].Y, 250U, null);
            }
        }
        /// <summary>
        /// Counterpart of SeatRotationState for seat-reset animations. It reports completion the
        /// same way, with firstPlayer and false, and ignores both callback arguments.
        /// </summary>
        private class SeatResetState
        {
            public double firstPlayer;
            public CobraGameTable Table;

            internal void OnSeatAnimationFinished(double v, bool c)
            {
                Table.OnCompleteSeatControlAnimation(firstPlayer, false);
            }
        }
        private partial class SeatResetMoves
        {
            /// <summary>
            /// Seat target indexes into PlayerSeatCoordinate, read through State.Table the same way
            /// SeatRotationMoves reads them.
            /// </summary>
            public int Pos1;
            public int Pos2;
            public int Pos3;
            public int Pos4;
            public int Pos5;
            public int Pos6;
            public int Pos7;
            public int Pos8;
            public int Pos9;
            public int Pos10;
            public SeatResetState State;

            /// <summary>
            /// Player views move with linear easing and emoji movers with null easing, 250 ms each.
            /// None of the moves are awaited.
            /// </summary>
            internal void MovePlayer1(double v)
            {
                State.Table.Player1.TranslateTo(State.Table.PlayerSeatCoordinate[Pos1].X, State.Table.PlayerSeatCoordinate[Pos1].Y, 250U, Easing.Linear);
            } 
            internal void MoveEmoji1(double v)
            {
                State.Table.EmojiMover1.TranslateTo(State.Table.PlayerSeatCoordinate[Pos1].X, State.Table.PlayerSeatCoordinate[Pos1].Y, 250U, null);
            }
            internal void MovePlayer2(double v)
            {
                State.Table.Player2.TranslateTo(State.Table.PlayerSeatCoordinate[Pos2].X, State.Table.PlayerSeatCoordinate[Pos2].Y, 250U, Easing.Linear);
            }
            internal void MoveEmoji2(double v)
            {
                State.Table.EmojiMover2.TranslateTo(State.Table.PlayerSeatCoordinate[Pos2].X, State.Table.PlayerSeatCoordinate[Pos2].Y, 250U, null);
            }
        }
    }
}
