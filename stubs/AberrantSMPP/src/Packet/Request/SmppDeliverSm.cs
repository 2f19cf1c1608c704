// Stand-in for AberrantSMPP: a deliver_sm from the SMSC (an incoming message or a delivery receipt).
namespace AberrantSMPP.Packet.Request;

public class SmppDeliverSm : Pdu
{
    public string SourceAddress { get; set; }

    public string DestinationAddress { get; set; }

    /// <summary>
    /// The receipted_message_id option of a delivery receipt; null when absent.
    /// </summary>
    public string ReceiptedMessageId { get; set; }
}
