// Stand-in for GsmComm: a PDU to send to the network.
namespace GsmComm.PduConverter;

public abstract class OutgoingSmsPdu
{
    /// <summary>
    /// The TPDU octets (without the SMSC part), as AT+CMGS takes them in hex.
    /// </summary>
    public abstract byte[] ToTpdu();
}
