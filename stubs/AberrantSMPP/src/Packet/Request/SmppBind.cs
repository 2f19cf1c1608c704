// Stand-in for AberrantSMPP: bind kinds; each value is the command_id of its bind request.
namespace AberrantSMPP.Packet.Request;

public static class SmppBind
{
    public enum BindingType : uint
    {
        BindAsReceiver = 0x00000001,
        BindAsTransmitter = 0x00000002,
        BindAsTransceiver = 0x00000009
    }
}
