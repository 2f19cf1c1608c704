/*
 * Holds the target address and an IPv4 TCP socket that is created at construction but not
 * connected until Connect runs; Disconnect and Dispose tear it down.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Client
{
    public class EndPoint : IDisposable
    {
        public IPAddress Host { get; }
        public IPEndPoint IpEndPoint { get; }
        public Socket Socket { get; protected set; }

        internal EndPoint(IPAddress host, ushort port)
        {
            Host = host;
            IpEndPoint = new IPEndPoint(Host, port);
            Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        /// <summary>
        /// Same as the two-argument constructor, then sets the receive timeout in milliseconds.
        /// </summary>
        internal EndPoint(IPAddress host, ushort port, int receiveTimeout) : this(host, port)
        {
            Socket.ReceiveTimeout = receiveTimeout;
        }

        protected virtual void Connect()
        {
            Socket.Connect(IpEndPoint);
        }

        public void Disconnect()
        {
            // Each teardown step has its own try, so one step failing, for example on a socket
            // that never connected, does not skip the rest.
            try {
                Socket.Shutdown(SocketShutdown.Both);
            }
            catch {
                // just skip
            }
            try {
                Socket.Disconnect(false);
            }
            catch {
                // just skip
            }

            try {
                Socket.Close();
            }
            catch {
                // just skip
            }
        }

        public void Dispose()
        {
            Disconnect();
            Socket?.Dispose();
        }
    }
}
