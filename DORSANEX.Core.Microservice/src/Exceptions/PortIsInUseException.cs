/*
 * Exception for a listening port that is already taken; its message gives the port and a netstat
 * command to find the process that holds it.
 */
using System;
using System.Net;

namespace DORSANEX.Core.Microservice.Exceptions
{
    public class PortIsInUseException : Exception
    {
        public PortIsInUseException(IPEndPoint listener) : base($"Port '{listener.Port}' is already in list of listening ({listener}). " +
                                                                $"Listener can be found with help of command to cmd.exe: 'netstat -aon | find \":{listener.Port}\"'")
        {
        }
    }
}
