// Stand-in for AberrantSMPP: the answer to submit_sm.
namespace AberrantSMPP.Packet.Response;

public class SmppSubmitSmResp : SmppResponse
{
    /// <summary>
    /// The id the SMSC gave the message; empty when it refused it.
    /// </summary>
    public string MessageId { get; set; }
}
