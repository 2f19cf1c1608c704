/*
 * Exception type for a DNC reply that refused access, carrying the default message "Heidenhain:
 * AccessPrivilegeNotGranted". Each of its three constructors forwards either raw bytes, one
 * response packet or a request/response pair to HeidenhainExternalException, which writes that
 * data into the message text.
 */
using System;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public class AccessPrivilegeNotGrantedException : HeidenhainExternalException
    {
        public AccessPrivilegeNotGrantedException(byte[] responseData,
            string message = "Heidenhain: AccessPrivilegeNotGranted", Exception innerException = null)
            : base(responseData, message, innerException)
        {
        }

        public AccessPrivilegeNotGrantedException(TcpProtocolData responseData,
            string message = "Heidenhain: AccessPrivilegeNotGranted", Exception innerException = null)
            : base(responseData, message, innerException)
        {
        }

        public AccessPrivilegeNotGrantedException(TcpProtocolData requestData, TcpProtocolData responseData,
            string message = "Heidenhain: AccessPrivilegeNotGranted", Exception innerException = null)
            : base(requestData, responseData, message, innerException)
        {
        }
    }
}
