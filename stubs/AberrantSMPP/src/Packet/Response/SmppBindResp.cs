// Stand-in for AberrantSMPP: the answer to a bind request.
namespace AberrantSMPP.Packet.Response;

public class SmppBindResp : SmppResponse
{
}
