/*
 * Wraps a TCP socket to a device with send and receive helpers that report every packet through
 * two events. Before each send, bytes still waiting on the socket are drained. A send that fails
 * on a socket error or a disposed socket gets a fresh connection and one retry. Receiving reads
 * once into a buffer the size of the socket's receive buffer, so a caller gets whatever bytes
 * arrived in that read.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Client
{
    public abstract class ClientBase : EndPoint
    {
        public delegate void WritePacketData(PacketData data);

        internal IPAddress IpAddress { get; }

        public event WritePacketData OnDataSent;
        public event WritePacketData OnDataReceived;

        protected ClientBase(IPAddress ipAddress, ushort port) : base(ipAddress, port)
        {
            // The base constructor has already created the socket, so the 15-second receive
            // timeout can be set here; a reconnect sets the same value again.
            SetReceiveTimeout(15000);
            IpAddress = ipAddress;
        }

        public virtual void SendToDevice(byte[] data)
        {
            ClearBuffer();
            OnDataSent?.Invoke(new PacketData(true, data));
            try {
                Socket.Send(data);
            }
            catch (SocketException) {
                // Disposes the socket, connects a new one and resends once; if this retry throws,
                // the exception reaches the caller.
                CreateSocketExceptionHandler();
                Socket.Send(data);
            }
            catch (ObjectDisposedException e) {
                // Disposed objects whose name does not mention Socket are not retried, and the
                // data is not sent.
                if (e.ObjectName.Contains("Socket")) {
                    CreateSocketExceptionHandler();
                    Socket.Send(data);
                }
            }
            catch (Exception e) {
                // Any other failure is only written to the console, so the caller sees no error.
                Console.WriteLine(e);
            }
        }

        #region internal Methods

        internal void SetReceiveTimeout(int milliseconds)
        {
            Socket.ReceiveTimeout = milliseconds;
        }

        internal byte[] ReceiveRawDataFromDevice()
        {
            var buffer = new byte[Socket.ReceiveBufferSize];
            // A single Receive call: it blocks up to ReceiveTimeout and throws SocketException
            // when that expires, and it returns 0 once the peer has closed, which gives an empty
            // array.
            var receiveLenght = Socket.Receive(buffer);
            var output = new byte[receiveLenght];
            Array.Copy(buffer, output, receiveLenght);
            OnDataReceived?.Invoke(new PacketData(false, output));
            return output;
        }

        internal void ClearBuffer()
        {
            if (Socket != null) {
                var originalTimeout = Socket.ReceiveTimeout;
                // With a 5 ms timeout the receive either returns bytes already queued or times
                // out, and the timeout exception is ignored; drained bytes still raise
                // OnDataReceived.
                Socket.ReceiveTimeout = 5;
                try {
                    ReceiveRawDataFromDevice();
                }
                catch {
                    // just skip
                }
                // Restored after the try so that later reads use the normal timeout even when the
                // drain timed out.
                Socket.ReceiveTimeout = originalTimeout;
            }
        }

        #endregion

        private void CreateSocketExceptionHandler()
        {
            try {
                Socket.Dispose();
            }
            catch {
                // just skip
            }
            Socket = null;
            // Connect blocks, and any failure to reconnect propagates out of SendToDevice.
            Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            SetReceiveTimeout(15000);
            Socket.Connect(IpEndPoint);
        }
    }
}
