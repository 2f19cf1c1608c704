/*
 * WebSocket root route, always flagged by IsSocket.
 */
using System;

namespace DORSANEX.Core.Microservice.Descriptors
{
    public class SocketRouteDescriptor : BaseRouteDescriptor
    {
        public bool IsSocket => true;

        public SocketRouteDescriptor(string route) : base(route)
        {
        }

        public override bool Equals(object obj)
        {
            // Two socket descriptors are equal when their routes match; the type check keeps an
            // HTTP descriptor with the same route unequal.
            return base.Equals(obj) && obj is SocketRouteDescriptor descriptor && IsSocket == descriptor.IsSocket;
        }

        public override int GetHashCode()
        {
            var hash = new Tuple<int, bool>(base.GetHashCode(), IsSocket);
            return hash.GetHashCode();
        }
    }
}
