// Stand-in for AberrantSMPP: the parts every SMPP PDU has, and the address and version codes.
namespace AberrantSMPP.Packet;

public abstract class Pdu
{
    /// <summary>
    /// Numbering plan indicator of an address.
    /// </summary>
    public enum NpiType : byte
    {
        Unknown = 0x00,
        ISDN = 0x01
    }

    /// <summary>
    /// Type of number of an address.
    /// </summary>
    public enum TonType : byte
    {
        Unknown = 0x00,
        International = 0x01,
        Alphanumeric = 0x05
    }

    /// <summary>
    /// The interface_version sent with a bind.
    /// </summary>
    public enum SmppVersionType : byte
    {
        Version3_4 = 0x34
    }

    public CommandStatus CommandStatus { get; set; }

    public uint SequenceNumber { get; set; }
}
