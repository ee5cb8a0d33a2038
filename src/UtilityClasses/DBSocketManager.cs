/*
 * Keeps one TCP connection, sends text commands, and splits incoming data into lines. ConnectAsync
 * replaces any earlier socket and starts ListenAsync in the background. ListenAsync collects
 * received text in msgBuffer and raises OnMessageReceived for each non-blank line; it raises
 * OnDisconnected when the current connection ends. Disconnect closes and clears the socket, which
 * ends the loop without a report.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The main ("DB") socket: account, balance and lobby events. One command per text line, "VERB\tfield...\n".
    /// </summary>
    public class DBSocketManager
    {
        private Socket _socket;
        /// <summary>
        /// Holds the part of a line that has arrived but whose "\n" has not yet come.
        /// </summary>
        private string msgBuffer = string.Empty;

        /// <summary>
        /// Raised on the listener's thread-pool thread, not the UI thread.
        /// </summary>
        public event Action<string> OnMessageReceived;
        public event Action OnDisconnected;

        public bool IsConnected => _socket?.Connected ?? false;

        public async Task<bool> ConnectAsync(string ip, int port)
        {
            try
            {
                Disconnect();
                // IPv4 only. IPAddress.Parse needs a literal address, so a host name throws
                // FormatException and the method returns false.
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                await _socket.ConnectAsync(IPAddress.Parse(ip), port);
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                // Cleared so that a half line left from an earlier connection is not joined to the
                // first new one.
                msgBuffer = string.Empty;
                // The listener runs without being awaited, so ConnectAsync returns as soon as it
                // has started.
                _ = Task.Run(ListenAsync);
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DBSocketManager-ConnectAsync " + ex.Message);
                return false;
            }
        }

        public async Task SendAsync(string message)
        {
            try
            {
                if (!IsConnected)
                    return;
                // No line end is added here, so callers must end each command with "\n". Sends
                // made while disconnected are dropped without notice.
                await _socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), SocketFlags.None);
            }
            catch (Exception ex)
            {
                if (!message.StartsWith("APPSERRORLOG"))   // the error log goes over this socket: no log of its own failure
                    ModCommon.TraceLog("Error DBSocketManager-SendAsync " + ex.Message);
            }
        }

        private async Task ListenAsync()
        {
            // The loop keeps its own reference to the socket, so after a reconnect it never reads
            // from the new one.
            Socket socket = _socket;
            byte[] buffer = new byte[2048];
            try
            {
                while (socket != null && socket.Connected)
                {
                    int count = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None);
                    // A zero-byte read means the other side closed the connection.
                    if (count <= 0)
                        break;
                    msgBuffer += Encoding.UTF8.GetString(buffer, 0, count).Replace("\r", "");
                    int end;
                    // For example, a buffer of "BAL\t5\nLOB" raises "BAL\t5" and keeps "LOB" until
                    // its "\n" arrives. Removing '\r' first lets "\r\n" line ends work as well.
                    while ((end = msgBuffer.IndexOf('\n')) >= 0)
                    {
                        string line = msgBuffer.Substring(0, end);
                        msgBuffer = msgBuffer.Substring(end + 1);
                        if (line.Trim().Length > 0)
                            OnMessageReceived?.Invoke(line);
                    }
                }
            }
            catch (Exception)
            {
                // the socket was closed
            }
            // Only the connection that is still current reports the drop. After Disconnect or a
            // reconnect, _socket is different, so no event fires.
            if (socket == _socket)
                OnDisconnected?.Invoke();
        }

        public void Disconnect()
        {
            try
            {
                // Shutdown can throw on a socket that never connected or is already down; that is
                // ignored so that Close still runs.
                _socket?.Shutdown(SocketShutdown.Both);
            }
            catch
            {
                // ignored
            }
            _socket?.Close();
            _socket = null;
        }
    }
}
