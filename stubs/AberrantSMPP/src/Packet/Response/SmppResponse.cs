// Stand-in for AberrantSMPP: the answer to a request (a generic_nack answers with this type alone).
namespace AberrantSMPP.Packet.Response;

public class SmppResponse : Pdu
{
}
