/*
 * Runs the table's socket connection from start to finish. Events from the AsyncSocketClient pass
 * incoming text to ObjAsyncSocketClient_CommandReceivedAsync, which queues it in MessageQueue and
 * calls ProcessAllCommands. A disconnect starts a shared four-second reconnect timer that calls
 * AttemptReconnect, and a connect stops that timer. The reconnect paths build a new
 * AsyncSocketClient, either from TourneyIP/TourneyPORT or from ModCommon.GetServerIPPort for the
 * GameID, attach the handlers and resend JOINTBL so the server seats this table again.
 * CloseSocketConnection sets isCloseApplication, which keeps AttemptReconnect from opening further
 * connections, and then cancels TokenSource.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables;
using Plugin.Settings;
using Xamarin.Forms;
using System.Net.Sockets;
using Plugin.ShareFile;
using Plugin.Share.Abstractions;
using Plugin.Share;
using System.Net;
using System.Collections.Concurrent;
using ScanbotSDK.Xamarin;

namespace BraroDex.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {
        /// <summary>
        /// Passes the reported network count to the table as a NETWORKCOUNT command with one string
        /// argument. For example, a count of 3 becomes the argument array {"3"}. Failures are only
        /// logged, and the returned task is already complete.
        /// </summary>
        private Task ObjAsyncSocketClient_OnNetworkStateChange(int NetworkCount)
        {
            try
            {
                // The null-conditional call means nothing happens when no listener is attached to
                // UpdateGameTableAllCommands.
                UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, "NETWORKCOUNT", new string[] { Convert.ToString(NetworkCount) }));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-ObjAsyncSocketClient_OnNetworkStateChange :" + ex.Message);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Closes the connection for good. After this call, AttemptReconnect skips all of its
        /// connect branches, because isCloseApplication stays true.
        /// </summary>
        public void CloseSocketConnection()
        {
            // This is set first, so a reconnect tick that runs during or after the teardown sees
            // the flag and does nothing.
            isCloseApplication = true;
            try
            {
                if (objAsyncSocketClient != null)
                {
                    // Disconnect(false) marks the socket as not reusable, and Close releases it.
                    // Clearing ObjSocket and Connected afterwards leaves the client object showing
                    // no connection.
                    objAsyncSocketClient.ObjSocket.Disconnect(false);
                    objAsyncSocketClient.ObjSocket.Close();
                    objAsyncSocketClient.ObjSocket = null;
                    objAsyncSocketClient.Connected = false;
                    // The handlers are detached before the reference is dropped, so the old client
                    // can no longer call back into this view model.
                    objAsyncSocketClient.OnCommandReceived -= ObjAsyncSocketClient_OnCommandReceived;
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                    objAsyncSocketClient = null;
                }

                // Cancels TokenSource, so work that watches its token can stop. This also runs
                // when there was no client to close.
                TokenSource.Cancel();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Bridges the client's synchronous string event to the asynchronous parser. Because the
        /// method is async void, the event raiser does not wait for parsing to finish.
        /// </summary>
        private async void ObjAsyncSocketClient_OnCommandReceived(string strcmd)
        {
            await ObjAsyncSocketClient_CommandReceivedAsync(strcmd);
        }

        /// <summary>
        /// Runs when the client reports a connection. Each handler is removed before it is added
        /// again, so a client that already had one subscription of each still has one afterwards,
        /// not two. Removing a delegate that is not attached does nothing.
        /// </summary>
        private void ObjAsyncSocketClient_OnConnected(bool obj)
        {
            objAsyncSocketClient.OnCommandReceived -= ObjAsyncSocketClient_OnCommandReceived;
            objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
            objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
            objAsyncSocketClient.OnCommandReceived += ObjAsyncSocketClient_OnCommandReceived;
            objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
            objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
            // Stops the reconnect timer that ObjAsyncSocketClient_Disconnected started, so
            // AttemptReconnect stops firing once the link is back.
            SocketReconnectTimer.Stop();
        }

        /// <summary>
        /// Handles three states: a client whose socket has dropped, a client whose socket was
        /// already cleared, and no client at all. In each case it shows the no-connection state and
        /// builds a new client for the endpoint chosen by GameID. Only when the new socket reports
        /// connected does it clear that state, attach the handlers and send JOINTBL. If the new
        /// socket is not connected, the no-connection state stays on.
        /// </summary>
        private void AttemptReconnect()
        {
            try
            {
                // Nothing happens once CloseSocketConnection has set isCloseApplication.
                if (objAsyncSocketClient != null && !isCloseApplication)
                {
                    if (objAsyncSocketClient.ObjSocket != null)
                    {
                        // A client whose socket still reports connected is left alone.
                        if (!objAsyncSocketClient.ObjSocket.Connected)
                        {
                            try
                            {
                                // Disconnect can throw SocketException on a socket that is already
                                // broken. That exception is ignored so that Close and the cleanup
                                // below still run.
                                objAsyncSocketClient.ObjSocket.Disconnect(false);
                            }
                            catch (SocketException)
                            {
                            }
                            objAsyncSocketClient.ObjSocket.Close();
                            objAsyncSocketClient.ObjSocket = null;
                            objAsyncSocketClient.Connected = false;
                            objAsyncSocketClient.OnCommandReceived -= ObjAsyncSocketClient_OnCommandReceived;
                            objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                            objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                            objAsyncSocketClient = null;
                            // The no-connection state is shown before the attempt and is cleared
                            // only if the new socket connects.
                            NoInternetConnection(true);

                            // GameID 8, 9, 10 and 11 connect to TourneyIP and TourneyPORT. Any
                            // other id gets its endpoint from ModCommon.GetServerIPPort, where
                            // element 0 is the address text and element 1 is the port text.
                            if (GameID == "8" || GameID == "9" || GameID == "10" || GameID == "11")
                            {
                                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                            }
                            else
                            {
                                var info = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(info[0]),
                                Convert.ToInt32(info[1]), true);
                            }

                            // Success is decided by the socket's own Connected state, and the
                            // client's Connected flag is then set to match it.
                            if (objAsyncSocketClient.ObjSocket.Connected)
                            {
                                objAsyncSocketClient.Connected = true;
                                if (objAsyncSocketClient.Connected)
                                {
                                    NoInternetConnection(false);
                                    objAsyncSocketClient.OnCommandReceived += ObjAsyncSocketClient_OnCommandReceived;
                                    objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                                    objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;

                                    // For these fourteen GameID values, JOINTBL carries eight
                                    // tab-separated fields: email, GameID, tableid, MoneyType,
                                    // StakeType, Maxplayers, local IP and user id. Any other id
                                    // sends six fields: email, TourneyID, tableid, TourneyIP,
                                    // local IP and user id. Each line ends with a newline
                                    // character.
                                    if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                                    {
                                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                                    }
                                    else
                                    {
                                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                                    }
                                }

                            }
                        }

                    }
                    else if (objAsyncSocketClient.ObjSocket == null && !isCloseApplication)
                    {
                        NoInternetConnection(true);
                        if (GameID == "8" || GameID == "9" || GameID == "10" || GameID == "11")
                        {
                            objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                        }
                        else
                        {
                            var info = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                            objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(info[0]),
                            Convert.ToInt32(info[1]), true);
                        }

                        if (objAsyncSocketClient.ObjSocket.Connected)
                        {
                            objAsyncSocketClient.Connected = true;
                            if (objAsyncSocketClient.Connected)
                            {
                                NoInternetConnection(false);
                                objAsyncSocketClient.OnCommandReceived += ObjAsyncSocketClient_OnCommandReceived;
                                objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                                objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;

                                if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                                {
                                    objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                                }
                                else
                                {
                                    objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                                }
                            }
                        }
                    }
                }
                else if (objAsyncSocketClient == null && !isCloseApplication)
                {
                    NoInternetConnection(true);
                    if (GameID == "8" || GameID == "9" || GameID == "10" || GameID == "11")
                    {
                        objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                    }
                    else
                    {
                        var info = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                        objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(info[0]),
                        Convert.ToInt32(info[1]), true);
                    }

                    if (objAsyncSocketClient.ObjSocket.Connected)
                    {
                        objAsyncSocketClient.Connected = true;
                        if (objAsyncSocketClient.Connected)
                        {
                            NoInternetConnection(false);
                            objAsyncSocketClient.OnCommandReceived += ObjAsyncSocketClient_OnCommandReceived;
                            objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                            objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;

                            if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                            {
                                objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                            }
                            else
                            {
                                objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Creates the reconnect timer on the first disconnect, with a four-second interval and
        /// AttemptReconnect as its callback, and reuses it after that. Start is called on every
        /// disconnect. The Started handler also runs AttemptReconnect, so an attempt is made when
        /// the timer starts, as well as on its callback.
        /// </summary>
        private void ObjAsyncSocketClient_Disconnected(SocketAsyncEventArgs obj)
        {
            try
            {
                if (SocketReconnectTimer == null)
                {
                    SocketReconnectTimer = new SharedTimer(TimeSpan.FromSeconds(4), AttemptReconnect, false, "");

                    SocketReconnectTimer.Started += () =>
                    {
                        AttemptReconnect();
                    };
                }
                SocketReconnectTimer.Start();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-ObjAsyncSocketClient_Disconnected :" + ex.Message);
            }
        }

        /// <summary>
        /// Feeds a made-up CLEARTABLE line through the same parser as server input, so the table is
        /// cleared by the normal command handling. The trailing newline is required, because the
        /// parser ignores text without one.
        /// </summary>
        private void clearTableOnDisconnection()
        {
            try
            {
                ObjAsyncSocketClient_CommandReceivedAsync("CLEARTABLE\n");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Replaces the connection unconditionally, even when it is still up. It detaches the
        /// handlers from the old client, picks the endpoint from IsTourney instead of GameID, and
        /// rejoins the table with JOINTBL. isStandup is cleared only when the new client reports
        /// connected.
        /// </summary>
        private Task SocketReconnectForStandUp()
        {
            try
            {
                if (objAsyncSocketClient != null)
                {
                    // Socket teardown is skipped when ObjSocket is already null. The handlers are
                    // still detached in that case.
                    if (objAsyncSocketClient.ObjSocket != null)
                    {
                        objAsyncSocketClient.ObjSocket.Disconnect(false);
                        objAsyncSocketClient.ObjSocket.Close();
                        objAsyncSocketClient.ObjSocket = null;
                    }
                    objAsyncSocketClient.Connected = false;
                    objAsyncSocketClient.OnCommandReceived -= ObjAsyncSocketClient_OnCommandReceived;
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                }

                string[] info;

                if (!IsTourney)
                {
                    info = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                }
                else
                {
                    // The tourney endpoint is wrapped in a two-element array so that both branches
                    // feed the same constructor call.
                    info = new string[] { TourneyIP, TourneyPORT };
                }

                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(info[0]),
                    Convert.ToInt32(info[1]), true);

                // This path checks the client's own Connected flag, while AttemptReconnect checks
                // ObjSocket.Connected.
                if (objAsyncSocketClient.Connected)
                {
                    objAsyncSocketClient.OnCommandReceived += ObjAsyncSocketClient_OnCommandReceived;
                    objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;

                    Task.Delay(3000);

                    if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                    {
                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                    }
                    else
                    {
                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                    }

                    // isStandup is reset only after JOINTBL has been sent on a connected client.
                    // It is left unchanged when the reconnect fails.
                    isStandup = false;
                }

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return null;
            }

        }

        /// <summary>
        /// Splits raw socket text into lines and queues them. Input with no newline at all is
        /// dropped, carriage returns are removed and blank lines are skipped. For example,
        /// "A\tx\r\nB\n" queues "A\tx" and then "B", and ProcessAllCommands then handles the queue.
        /// Text after the last newline is still queued as a line of its own.
        /// </summary>
        public async Task ObjAsyncSocketClient_CommandReceivedAsync(string strcmd)
        {
            if (strcmd.Contains("\n"))
            {
                try
                {
                    strcmd = strcmd.Replace("\r", "");
                    foreach (var item in strcmd.Split('\n').ToList().ToList())
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            // A ConcurrentQueue lets the event bridge and
                            // clearTableOnDisconnection add lines without taking a lock.
                            MessageQueue.Enqueue(item);
                        }
                    }
                    await ProcessAllCommands();
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}
