// Stand-in for GsmComm: arguments of the send events.
using GsmComm.PduConverter;

namespace GsmComm.GsmCommunication;

public class MessageEventArgs : EventArgs
{
    public OutgoingSmsPdu Pdu { get; }

    public MessageEventArgs(OutgoingSmsPdu pdu)
    {
        Pdu = pdu;
    }
}

public class MessageErrorEventArgs : MessageEventArgs
{
    public Exception Exception { get; }

    public MessageErrorEventArgs(OutgoingSmsPdu pdu, Exception exception) : base(pdu)
    {
        Exception = exception;
    }
}
