/*
 * Keeps the table's seat models, popups and server settings in step with the table type and the
 * user's choices. SetGameTypeToPlayerControl copies the game-type flags onto the player model of
 * each of the ten seats. AddPopups creates the popup objects and wires their events. The settings
 * popup's click handler turns the current settings into one batch of tab-separated text commands
 * for the server. That handler is subscribed in AddPopups, so settings changes reach the server
 * only after AddPopups has run.
 */
using System;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.Chat;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.GlobalTournaments;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// The blocks run in a fixed order, and the last block can overwrite IsOmaha on every seat
        /// after the table flag was applied, so the order matters.
        /// </summary>
        public void SetGameTypeToPlayerControl()
        {
            try
            {
                Player1.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player2.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player3.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player4.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player5.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player6.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player7.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player8.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player9.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player10.OBJPlayerModel.IsOmaha = IsOmahaTable;

                // The 5, 6 and 7 card flags are copied on their own; nothing here stops more than
                // one of them, or IsOmaha, from being true together.
                Player1.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player2.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player3.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player4.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player5.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player6.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player7.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player8.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player9.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player10.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;

                Player1.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player2.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player3.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player4.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player5.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player6.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player7.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player8.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player9.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player10.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;

                Player1.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player2.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player3.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player4.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player5.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player6.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player7.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player8.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player9.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player10.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;

                Player1.OBJPlayerModel.IsTourney = IsTourney;
                Player2.OBJPlayerModel.IsTourney = IsTourney;
                Player3.OBJPlayerModel.IsTourney = IsTourney;
                Player4.OBJPlayerModel.IsTourney = IsTourney;
                Player5.OBJPlayerModel.IsTourney = IsTourney;
                Player6.OBJPlayerModel.IsTourney = IsTourney;
                Player7.OBJPlayerModel.IsTourney = IsTourney;
                Player8.OBJPlayerModel.IsTourney = IsTourney;
                Player9.OBJPlayerModel.IsTourney = IsTourney;
                Player10.OBJPlayerModel.IsTourney = IsTourney;

                Player1.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player2.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player3.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player4.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player5.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player6.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player7.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player8.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player9.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player10.OBJPlayerModel.IsAnonymousTable = IsAnonymous;

                // This block runs only when IsOmahaTourney is true, and then it always writes
                // true. For example, with IsOmahaTable false and IsOmahaTourney true, every seat
                // ends with IsOmaha true. When IsOmahaTourney is false, the IsOmahaTable values
                // stay.
                if (IsOmahaTourney)
                {
                    Player1.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player2.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player3.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player4.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player5.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player6.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player7.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player8.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player9.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player10.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a null seat or player model, stops the remaining
                // assignments. Seats already updated keep their new values, and the error is only
                // logged.
                ModCommon.TraceLog(string.Format("GameTable - SetGameTypeToPlayerControl() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Each call builds new instances and overwrites the fields. A second call leaves the
        /// earlier popups holding their own subscriptions to this page.
        /// </summary>
        public void AddPopups()
        {
            try
            {
                // The RIT and tourney flags are passed in at construction, so the popup reflects
                // the table type as it stood when AddPopups ran.
                ObjTableSettingPopup = new GameTableSettingPopup(IsRITTable, IsTourney);
                ObjTableSettingPopup.OnButtonClickEvent += ObjTableSettingPopup_OnButtonClickEvent;

                ObjChatBox = new ChatBox();
                ObjChatBox.ChatCommand += SendChatToServer;

                ObjPlayerHandHistory = new PlayerHandHistory();

                ObjShowOwnProfileData = new ShowOwnProfileData();
                // The profile, fold-check and exit popups all forward to All_PopupCommand and
                // return whatever it returns.
                ObjShowOwnProfileData.PopupCommand += (obj) => { return All_PopupCommand(obj); };

                ObjShowOtherProfileData = new ShowOtherProfileData();
                ObjShowOtherProfileData.PopupCommand += (obj) => { return All_PopupCommand(obj); };

                ObjFoldCheckPopup = new FoldCheckPopup();
                ObjFoldCheckPopup.PopupCommand += (obj) => { return All_PopupCommand(obj); };

                // Only one of these two fields is assigned on each call, and the other keeps its
                // previous value, possibly null. Code that uses them should check IsTourney first.
                if (IsTourney)
                {
                    ObjTourneyInfo = new TourneyInfo();
                }
                else
                {
                    ObjgameTableInfoPopup = new GameTableInfoPopup();
                }

                ObjplayerRealtimeResult = new PlayerRealtimeResult();
                ObjrunningTourneyInfo = new RunningTourneyInfo();

                ObjTableExitPopup = new TableExitPopup();
                ObjTableExitPopup.PopupCommand += (obj) => { return All_PopupCommand(obj); };

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - AddPopups() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// ActionType and ActionValue are never read. Any button click sends the full set of
        /// settings again.
        /// </summary>
        private void ObjTableSettingPopup_OnButtonClickEvent(string ActionType, double ActionValue)
        {
            try
            {
                string SendData = string.Empty;

                // Each command is one line of tab-separated fields ending in a newline, and all
                // lines go out as a single string. The straddle state comes from slideUp, not from
                // the settings popup. Example: straddle on, auto-post on and reload off produce
                // STRADDLE true, AUTOMUCK with email and value, AUTOPOSTBLINDON with email, then
                // RELOADCHKFALSE.
                SendData = string.Format("STRADDLE\t{0}\n", slideUp.IsStraddle ? "true" : "false");

                // The AUTOMUCK value is sent in the form produced by ToString.
                SendData += string.Format("AUTOMUCK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, ObjTableSettingPopup.AUTOMUCK.ToString());

                if (ObjTableSettingPopup.IsAutopPostBlind)
                {
                    SendData += string.Format("AUTOPOSTBLINDON\t{0}\n", App.objMainUserViewModel.UserEmail);
                }
                else
                {
                    SendData += string.Format("AUTOPOSTBLINDOFF\t{0}\n", App.objMainUserViewModel.UserEmail);
                }

                // Unlike the blind commands, the reload commands carry no user email.
                if (ObjTableSettingPopup.IsAutoReloadCredit)
                {
                    SendData += string.Format("RELOADCHK\n");
                }
                else
                {
                    SendData += string.Format("RELOADCHKFALSE\n");
                }

                // When SendCommand is null, nothing is sent, but the sound setting below is still
                // applied.
                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(SendData);
                }

                // The vibration-on-turn choice is applied locally whether or not the commands were
                // sent.
                PlayerActionButton.SetSoundSettings(ObjTableSettingPopup.IsVibrationOnturn);
            }
            catch (Exception ex)
            {
                // The whole string is built before sending. An exception while building it, such
                // as a null user view model, means nothing is sent and the sound setting is not
                // updated.
                ModCommon.TraceLog(string.Format("GameTable - ObjTableSettingPopup_OnButtonClickEvent {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
