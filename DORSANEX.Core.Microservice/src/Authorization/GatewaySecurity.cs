/*
 * Holds a security token with a port and a scheme.
 */
using System;

namespace DORSANEX.Core.Microservice.Authorization
{
    public class GatewaySecurity
    {
        public Guid Token { get; set; }

        public ushort Port { get; set; }

        public string Scheme { get; set; }
    }
}
