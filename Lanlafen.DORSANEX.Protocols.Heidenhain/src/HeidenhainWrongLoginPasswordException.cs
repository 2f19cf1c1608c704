/*
 * Exception typed for a rejected login password; its one constructor hands a response packet and
 * the default "WrongPassword" message to HeidenhainExternalException.
 */
using System;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Commands;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public class HeidenhainWrongLoginPasswordException : HeidenhainExternalException
    {
        public HeidenhainWrongLoginPasswordException(TcpProtocolData responseData,
            string message = "Heidenhain: WrongPassword", Exception innerException = null)
            : base(responseData, message, innerException)
        {
        }
    }
}
