/*
 * Opens a TCP connection in the constructor and, on success, starts ListenAsync in the background.
 * The listener delivers every complete received line through OnCommandReceived; when reading
 * stops, it clears Connected and raises OnDisconnected. Send, reached through the SendCommand
 * binding command, writes outgoing lines. ObjSocket and Connected are shared by the constructor,
 * the listener and Send.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// The socket of one ring-game table: one command per text line, "VERB\tfield...\n".
    /// </summary>
    public class AsyncSocketClient
    {
        public event Action<string> OnCommandReceived;
        public event Action<bool> OnConnected;
        /// <summary>
        /// Its argument carries SocketError ConnectionReset when receiving threw, otherwise the
        /// default value of a new SocketAsyncEventArgs.
        /// </summary>
        public event Action<SocketAsyncEventArgs> OnDisconnected;

        public Socket ObjSocket { get; set; }
        public bool Connected { get; set; }
        public int KeepAliveCounter { get; set; }
        public ICommand SendCommand { get; private set; }

        public AsyncSocketClient(IPAddress IPAddress, int Port, bool KeepAlive)
        {
            SendCommand = new Command<string>(Send);
            try
            {
                ObjSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Connect blocks the constructing thread until it succeeds or fails; a failure is
                // logged and leaves Connected false, with no listener started.
                ObjSocket.Connect(new IPEndPoint(IPAddress, Port));
                if (KeepAlive)
                    ObjSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                Connected = ObjSocket.Connected;
                if (Connected)
                {
                    // The listener keeps its own socket reference, so a later replacement of
                    // ObjSocket does not redirect it.
                    Socket socket = ObjSocket;
                    Task.Run(() => ListenAsync(socket));
                    OnConnected?.Invoke(true);
                }
            }
            catch (Exception ex)
            {
                Connected = false;
                ModCommon.TraceLog("Error AsyncSocketClient-Connect " + ex.Message);
            }
        }

        private void Send(string strCommand)
        {
            try
            {
                Socket socket = ObjSocket;
                if (socket == null || !socket.Connected || string.IsNullOrEmpty(strCommand))
                    return;
                // Each command is sent as UTF-8 and newline-terminated, with the newline added
                // only if missing: "A\t1" is sent as "A\t1\n".
                byte[] data = Encoding.UTF8.GetBytes(strCommand.EndsWith("\n") ? strCommand : strCommand + "\n");
                socket.Send(data);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient-SendCommand " + ex.Message);
            }
        }

        private async Task ListenAsync(Socket socket)
        {
            byte[] buffer = new byte[4096];
            string msgBuffer = string.Empty;
            SocketAsyncEventArgs args = new SocketAsyncEventArgs();
            try
            {
                while (socket.Connected)
                {
                    int count = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None);
                    if (count <= 0)
                        break;
                    msgBuffer += Encoding.UTF8.GetString(buffer, 0, count);
                    // Only text up to the last newline is delivered, and the tail waits for more
                    // bytes. For example, buffered "A\t1\nB\t2\nC\t" hands "A\t1\nB\t2\n" to
                    // OnCommandReceived and keeps "C\t".
                    int end = msgBuffer.LastIndexOf('\n');
                    if (end >= 0)
                    {
                        string strCommands = msgBuffer.Substring(0, end + 1);
                        msgBuffer = msgBuffer.Substring(end + 1);
                        // Any complete line resets KeepAliveCounter to zero.
                        KeepAliveCounter = 0;
                        OnCommandReceived?.Invoke(strCommands);
                    }
                }
            }
            catch (Exception ex)
            {
                args.SocketError = SocketError.ConnectionReset;
                if (socket == ObjSocket)
                    ModCommon.TraceLog("Error AsyncSocketClient-Receive " + ex.Message);
            }
            // Only the listener of the current ObjSocket reports; one whose socket was replaced
            // ends silently.
            if (socket == ObjSocket)
            {
                Connected = false;
                OnDisconnected?.Invoke(args);
            }
        }
    }
}
