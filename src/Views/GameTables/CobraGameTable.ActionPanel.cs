/*
 * Code for the Cobra game table that toggles whether the game tab is active, adds dealt cards to
 * the local player's hand, plays the emoji animation and handles action-panel buttons. The two tab
 * methods set the card highlight and IsGameTabActive on the view model, then send SETACTIVETAB to
 * the player control. While the view model is missing, or after an exception, they re-run
 * themselves after 2 seconds. Button clicks become tab-separated, newline-terminated text commands
 * sent over a socket. After each click the panel falls back to either the sit-back panel or the
 * info panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BraroDex.Models;
using DLToolkit.Forms.Controls;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.ViewModels.CobraGameTable;
using static LanmeRen.UtilityClasses.AppServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Permissions;
using Point = Xamarin.Forms.Point;


namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
 #pragma warning disable CA1822

        /// <summary>
        /// Marks the game tab inactive and removes the highlight from the player's cards.
        /// </summary>
        private async void ChangeHideTopTable()
        {
            try
            {
                // Until the view model is set, the method schedules itself again every 2 seconds
                // rather than failing.
                if (this.ObjGameTablesViewModel != null)
                {
                    this.ObjPlayerCards.HighLightCard = GameTableCard.DNTHIGHTLIGHT;
                    this.ObjGameTablesViewModel.IsGameTabActive = false;
                    // The argument "0" means inactive; Set_HideTopTableActive sends "1" for the
                    // active state.
                    this.objBaseGameTable?.NotifyPlayerControl(0, "SETACTIVETAB", new[] { "0" });
                }
                else
                {
                    // The delay is not awaited here, so this call returns at once and the retry
                    // runs later on a continuation.
                    Task.Delay(2000).ContinueWith(t => ChangeHideTopTable());
                }
            }
            catch (Exception)
            {
                await Task.Delay(2000).ContinueWith(t => ChangeHideTopTable());
            }
        }
        /// <summary>
        /// Makes the game tab active, highlights the cards and clears any card selection.
        /// </summary>
        private async void Set_HideTopTableActive()
        {
            try
            {
                if (this.ObjGameTablesViewModel != null)
                {
                    this.ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;
                    this.ObjGameTablesViewModel.IsGameTabActive = true;
                    if (this.ObjPlayerCards != null)
                    {
                        this.ObjPlayerCards.IsSelected = false;
                    }
                    this.objBaseGameTable?.NotifyPlayerControl(0, "SETACTIVETAB", new[] { "1" });
                }
                else
                {
                    Task.Delay(2000).ContinueWith(t => Set_HideTopTableActive());
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChangeHideTopTable " + e.Message.ToString() + e.StackTrace);
                await Task.Delay(2000).ContinueWith(t => Set_HideTopTableActive());
            }
        }
        /// <summary>
        /// Adds one dealt card to the local player's hand; cards dealt to other seats are ignored.
        /// </summary>
        private async Task AddPlayerCardInCollection(int PlayerId, int cardIndex, int cardNum)
        {
            try
            {
                if (this.ObjGameTablesViewModel.MySeatNo == PlayerId)
                {
                    var crd = new CobraCard();
                    // Every new card starts in group "1", so after a regroup the hand holds a
                    // single group until GroupName is changed elsewhere.
                    crd.GroupName = "1";
                    crd.IsDraggable = true;
                    crd.IsDroppable = true;
                    crd.IsJokerCard = false;
                    // The card's ID is its deal index as a string, and its image comes from the
                    // card number.
                    crd.CardID = Convert.ToString(cardIndex);
                    crd.ImageSource1 = ModCommon.GetDeckCard(cardNum);
                    crd.InitAnimation = true;
                    crd.IsSelectedCard = false;

                    this.ObjGameTablesViewModel.CardItems.Add(crd);


                    // The grouped view is rebuilt only for cardIndex 7 and above. For example,
                    // cards with index 6 or lower are only appended to CardItems, while each later
                    // card rebuilds GroupedCobraCards.
                    if (cardIndex > 6)
                    {

                        // OnPropertyChanged is looked up by reflection as a non-public instance
                        // method; if it is not found, the null-conditional skips the call.
                        this.ObjGameTablesViewModel.GetType().GetMethod("OnPropertyChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.Invoke(this.ObjGameTablesViewModel, new object[] { "CardItems" });
                        // Replaces the whole collection, with one CobraGroup per GroupName, in the
                        // order each name first appears.
                        this.ObjGameTablesViewModel.GroupedCobraCards = new ObservableCollection<CobraGroup>(from item in this.ObjGameTablesViewModel.CardItems
                                                                                                               group item by item.GroupName into g
                                                                                                               select new CobraGroup(g.Key, g));
                        this.ObjGameTablesViewModel.GetType().GetMethod("OnPropertyChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.Invoke(this.ObjGameTablesViewModel, new object[] { "GroupedCobraCards" });

                    }


                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CobraGameTable -  AddPlayerCardInCollection : " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// After a 100 ms delay, this fades the emoji mover in and blanks its image. It then
        /// forwards the EMOJI command to the target seat and moves the mover to the sender's
        /// position over 250 ms.
        /// </summary>
        private async Task WhenClickOnEmojiAnim(string[] cmdArray, PlayerChipCoOrdinates SenderLocation, string otherImage)
        {
            try
            {
                await Task.Delay(100).ContinueWith(t =>
                {
                    try
                    {
                        this.EmojiMover10.Animate("EMOJIMOVERANIM1110", new Animation(d => this.EmojiMover10.FadeTo(d, 1000), 0, 1), 1, 1);
                        this.ObjGameTablesViewModel.EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
                        // cmdArray[2] must hold the target seat number; if it cannot be converted,
                        // the inner catch silently drops the rest of the animation.
                        this.objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                        this.EmojiMover10.Animate("EMOJIMOVERTRANLATERE110", new Animation(d => this.EmojiMover10.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);

                    }
                    catch (Exception)
                    {

                    }
                });

            }
            catch (Exception e)
            {
                ModCommon.TraceLog($"ERROR AT WhenClickOnEmojiAnim MESSAGE : {e.Message} STACK STRACE : {e.StackTrace} ");
            }
        }
        /// <summary>
        /// Maps an action-panel button name to a server command and updates which panel is shown;
        /// unknown names only reach the panel reset below.
        /// </summary>
        private async void ActionControl_OnButtonClickEvent(string ActionType)
        {
            try
            {
                switch (ActionType)
                {
                    case "INVITEFRIEND":
                        // Invitations go out on the shared DB socket, not the table socket. They
                        // carry the skin ID, email, table name and the fee formatted in the app
                        // culture.
                        LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync($"BROADCASTINVITATION\t{App.objMainUserViewModel.SkinID}\t{App.objMainUserViewModel.UserEmail} invites you to join him at |{ObjGameTablesViewModel.TableName} | with fees {ObjCurrencyConverter.Convert(Convert.ToDouble(ObjGameTablesViewModel.CobraFees), typeof(string), null, App.CustCultureInfo)}\n");
                        ActionControl.OnDisableInviteFriendPanel(true);
                        break;
                    case "RESTARTGAME":
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        ObjGameTablesViewModel.CobraSocketManager.SendAsync($"RESTARTGAME\t{ObjGameTablesViewModel.MySeatNo}\n");
                        break;
                    case "EXITGAME":
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        ObjGameTablesViewModel.CobraSocketManager.SendAsync($"EXITGAME\t{ObjGameTablesViewModel.MySeatNo}\n");
                        break;
                    case "CONFORMPANELYES":
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        // YES or NO is sent only while the table socket is connected, but the
                        // panel is hidden either way.
                        if (ObjGameTablesViewModel.CobraSocketManager.IsConnected == true)
                        {
                            ObjGameTablesViewModel.CobraSocketManager.SendAsync($"YES\n");
                        }

                        break;
                    case "CONFORMPANELNO":
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        if (ObjGameTablesViewModel.CobraSocketManager.IsConnected == true)
                        {
                            ObjGameTablesViewModel.CobraSocketManager.SendAsync($"NO\n");
                        }
                        break;
                    case "STARTGAME":
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        ObjGameTablesViewModel.CobraSocketManager.SendAsync($"STARTGAME\t{ObjGameTablesViewModel.MySeatNo}\n");
                        break;
                    case "WAITGAME":
                        // Waiting leaves the confirm panel on screen; any other panel is hidden.
                        if (ActionControl.ControlPNLType != GameActionPanel.CONFIRMPANEL)
                        {
                            ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                        }
                        ObjGameTablesViewModel.CobraSocketManager.SendAsync($"WAITGAME\t{ObjGameTablesViewModel.MySeatNo}\n");
                        break;
                }

                // This reset overrides the HIDEPANEL set in the switch unless the panel is
                // sit-back or invite-friend. For example, after EXITGAME by a seated player
                // (MySeatNo 3) who is sitting out, the panel becomes SITBACKPANEL; otherwise it
                // becomes INFOPANEL.
                if (ActionControl.ControlPNLType != GameActionPanel.SITBACKPANEL && ActionControl.ControlPNLType != GameActionPanel.INVITEFRIENDPANEL)
                {
                    ActionControl.ControlPNLType = (ActionControl.IsPlayerSitout == true && ObjGameTablesViewModel.MySeatNo > 0) ? GameActionPanel.SITBACKPANEL : GameActionPanel.INFOPANEL;
                }
            }
            catch (Exception e)
            {
                // The button name is logged so the failing command can be identified.
                ModCommon.TraceLog($"Error ActionControl_OnButtonClickEvent Command = {ActionType} ,Msg={e.Message} ,StackTrace={e.StackTrace} ");
            }
        }
    }
}
