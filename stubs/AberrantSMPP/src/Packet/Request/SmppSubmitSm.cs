// Stand-in for AberrantSMPP: a submit_sm request (one short message to one number).
namespace AberrantSMPP.Packet.Request;

public class SmppSubmitSm : Pdu
{
    public DataCoding DataCoding { get; set; }

    public string SourceAddress { get; set; }

    public TonType SourceAddressTon { get; set; }

    public NpiType SourceAddressNpi { get; set; }

    public string DestinationAddress { get; set; }

    public TonType DestinationAddressTon { get; set; }

    public NpiType DestinationAddressNpi { get; set; }

    /// <summary>
    /// Encoded as DataCoding says: UCS2 as big-endian UTF-16, otherwise as Latin-1.
    /// </summary>
    public string ShortMessage { get; set; }
}
