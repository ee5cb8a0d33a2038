/*
 * Keeps one TCP connection to the terminal server, sends encrypted messages that each end in '#',
 * and raises events for the decrypted incoming lines. ConnectAsync clears any earlier connection,
 * creates a new Encryption and new buffers, connects, and turns on keep-alive. It then starts
 * ListenAsync on a background task under a new cancellation source. ListenAsync rebuilds
 * '#'-delimited frames across reads, decrypts them and raises OnMessageReceived for each non-blank
 * line. If the peer closes or a receive fails without cancellation, HandleDisconnect runs
 * Disconnect and raises OnDisconnected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BraroDex.UtilityClasses
{
    public class CobraSocketManager
    {
        private Socket? _socket;
        private CancellationTokenSource? _cts;
        /// <summary>
        /// Each ReceiveAsync reads at most 2048 bytes into this array, so a long frame can arrive
        /// over several reads.
        /// </summary>
        private byte[] buffer = new byte[2048];
        /// <summary>
        /// Holds the unterminated tail of a frame between reads until its '#' arrives.
        /// </summary>
        private string msgBuffer = string.Empty;
        private StringBuilder? sb = new StringBuilder();
        private Encryption? encryption;

        private string? _ip;
        private int _port;
        private bool _autoReconnect;

        public event Action<string>? OnMessageReceived;
        public event Action? OnConnected;
        public event Action? OnDisconnected;

        public bool IsConnected => _socket?.Connected ?? false;

        /// <summary>
        /// False after the first successful connect and true after any later one on the same
        /// instance, because _hasConnected stays true once set.
        /// </summary>
        public bool IsReconnected { get; set; }
        private bool _hasConnected;

        /// <summary>
        /// Creates an instance which manages socket connection to Terminal Server
        /// </summary>
        /// <param name="autoReconnect">if not provided defaults to false</param>
        public CobraSocketManager(bool autoReconnect = false)
        {
            _autoReconnect = autoReconnect;
        }
        /// <summary>
        /// Attempts to connect socket to Terminal Server
        /// </summary>
        /// <param name="ip">Terminal server IP address</param>
        /// <param name="port">Terminal server port</param>
        /// <returns></returns>
        public async Task<bool> ConnectAsync(string ip, int port)
        {
            _ip = ip;
            _port = port;

            try
            {
                // Clean up any prior connection
                if (_socket != null)
                {
                    // Disconnect cancels the old listener's token first. When that listener's
                    // pending receive then fails, it skips HandleDisconnect instead of tearing
                    // down the new connection.
                    Disconnect();
                }

                if (encryption != null)
                {
                    encryption = null; // reset shared encryption context
                }

                // A new Encryption is needed for each connection because Disconnect disposes the
                // previous one.
                encryption = new Encryption();

                // Disconnect sets these to null, so they must be recreated before the listener
                // starts reading.
                buffer = new byte[2048];
                msgBuffer = string.Empty;

                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // IPAddress.Parse accepts only IP literals. A host name throws here, and
                // ConnectAsync then returns false.
                await _socket.ConnectAsync(IPAddress.Parse(ip), port);

                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

                // The first probe is sent after 30000 ms of idle time, and later probes follow
                // every 5000 ms.
                EnableKeepAlive(_socket, time: 30000, interval: 5000);

                _cts = new CancellationTokenSource();

                // Start listening
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await ListenAsync(_cts.Token);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("ListenAsync failed: " + ex?.ToString());
                    }
                });

                IsReconnected = _hasConnected;
                _hasConnected = true;
                OnConnected?.Invoke();
                return true;
            }
            catch (Exception)
            {
                // Any setup failure, such as a refused connect, returns false and raises no
                // events.
                return false;
            }
        }
        void EnableKeepAlive(Socket socket, uint time, uint interval)
        {
            try
            {
                // The buffer holds three 32-bit values in machine byte order: the on flag at
                // offset 0, the idle time at 4 and the probe interval at 8. If IOControl throws,
                // the exception is ignored and the plain KeepAlive option set before stays in
                // effect.
                byte[] keepAliveValues = new byte[12];
                BitConverter.GetBytes((uint)1).CopyTo(keepAliveValues, 0);     // 1 = enable
                BitConverter.GetBytes(time).CopyTo(keepAliveValues, 4);        // time in ms
                BitConverter.GetBytes(interval).CopyTo(keepAliveValues, 8);    // interval in ms
                socket.IOControl(IOControlCode.KeepAliveValues, keepAliveValues, null);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// attempts to send a message to terminal server, does nothing if the socket is not connected
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public async Task SendAsync(string message)
        {
            // Messages sent while disconnected are dropped without any error.
            if (!IsConnected)
                return;
            string encrypted_message = encryption.Encrypt(message);
            // The '#' marks the end of the frame, and the receiver splits frames on it.
            byte[] data = Encoding.UTF8.GetBytes(encrypted_message + "#");

            try
            {
                await _socket.SendAsync(data, SocketFlags.None);
            }
            catch (Exception)
            {
                // A failed send is treated as a lost connection.
                HandleDisconnect();
            }
        }
        /// <summary>
        /// monitors socket communication while server is connected
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task ListenAsync(CancellationToken token)
        {
            _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

            try
            {
                while (!token.IsCancellationRequested)
                {
                    int bytesRead = await _socket.ReceiveAsync(buffer, SocketFlags.None);
                    // Zero bytes means the peer shut the connection down in an orderly way.
                    if (bytesRead == 0)
                    {
                        Console.WriteLine("Socket closed by peer (0 bytes received).");
                        break;
                    }

                    var chunk = Encoding.UTF8.GetString(buffer, 0, bytesRead);
                    chunk = chunk.Replace("\0", "").Replace("null", "");

                    // Example: with msgBuffer "ab", the chunk "cd#ef#" becomes "abcd#ef#" and the
                    // buffer is cleared, while "cd#ef" yields "abcd" and keeps "ef". A chunk left
                    // empty by stripping also takes this branch, since -1 equals Length - 1, so
                    // any buffered tail is then processed as it is.
                    if (chunk.LastIndexOf('#') == chunk.Length - 1)
                    {
                        chunk = msgBuffer + chunk;
                        msgBuffer = string.Empty;
                    }
                    else
                    {
                        var lastPoundIndex = chunk.LastIndexOf('#');
                        if (lastPoundIndex != -1)
                        {
                            var tail = chunk.Substring(lastPoundIndex + 1);
                            chunk = msgBuffer + chunk.Substring(0, lastPoundIndex);
                            msgBuffer = tail;
                        }
                        else
                        {
                            // With no '#' in the chunk, the whole chunk is buffered and nothing is
                            // raised yet.
                            msgBuffer += chunk;
                            chunk = string.Empty;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(chunk))
                    {
                        // Splitting on '#' leaves an empty trailing entry, which the blank check
                        // below skips.
                        var messages = chunk.Split('#');
                        foreach (var message in messages)
                        {
                            var trimmedMessage = message.Trim();
                            if (string.IsNullOrWhiteSpace(trimmedMessage))
                                continue;
                            try
                            {
                                // Each frame is decrypted on its own. A frame that fails is logged
                                // and dropped, and the frames after it are still handled.
                                string decryptedMessage = encryption.Decrypt(trimmedMessage);
                                // Handle heartbeat PONG and skip invoking message event
                                if (string.Equals(decryptedMessage.Trim(), "PONG", StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                // One decrypted frame can carry several lines. Each non-blank line
                                // is raised separately with "\n" added back.
                                var innerMessages = decryptedMessage.Split('\n');
                                foreach (var line in innerMessages)
                                {
                                    if (string.IsNullOrWhiteSpace(line))
                                        continue;

                                    OnMessageReceived?.Invoke(line + "\n");
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Decryption failed: " + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("General exception: " + ex.Message);
            }

            sb?.Clear();
            // Cancellation means Disconnect was already called locally, so only an unexpected end
            // triggers HandleDisconnect and OnDisconnected.
            if (!token.IsCancellationRequested)
                HandleDisconnect();
        }

        /// <summary>
        /// Exceptions from Disconnect or from OnDisconnected handlers are logged here and not
        /// rethrown.
        /// </summary>
        private async void HandleDisconnect()
        {
            try
            {
                Disconnect();
                OnDisconnected?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("DB:  HandleDisconnect()" + ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// The null-conditional calls let this run when nothing is connected. Calling it directly
        /// does not raise OnDisconnected.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                _cts?.Cancel();
                // Shutdown is attempted only on a connected socket, and its errors are ignored so
                // the cleanup below always runs.
                if (_socket?.Connected == true)
                    _socket.Shutdown(SocketShutdown.Both);
            }
            catch
            {
                // ignored
            }

            _socket?.Close();
            _socket?.Dispose();
            _socket = null;

            // The buffers and the encryption context are released here, and ConnectAsync recreates
            // them on the next connect.
            buffer = null;


            msgBuffer = null;

            sb?.Clear();
            sb = null;
            encryption?.Dispose();
            encryption = null;
        }
    }
}
