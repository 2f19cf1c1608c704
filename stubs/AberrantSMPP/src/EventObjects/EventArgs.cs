// Stand-in for AberrantSMPP: arguments of the communicator's events.
using AberrantSMPP.Packet.Request;
using AberrantSMPP.Packet.Response;

namespace AberrantSMPP.EventObjects;

public class DeliverSmEventArgs : EventArgs
{
    public SmppDeliverSm DeliverSmPdu { get; }

    public DeliverSmEventArgs(SmppDeliverSm deliverSmPdu)
    {
        DeliverSmPdu = deliverSmPdu;
    }
}

public class BindEventArgs : EventArgs
{
    public SmppBindResp ResponsePdu { get; }

    public BindEventArgs(SmppBindResp responsePdu)
    {
        ResponsePdu = responsePdu;
    }
}

public class CommonErrorEventArgs : EventArgs
{
    public Exception ThrownException { get; }

    public CommonErrorEventArgs(Exception thrownException)
    {
        ThrownException = thrownException;
    }
}
