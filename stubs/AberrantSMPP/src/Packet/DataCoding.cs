// Stand-in for AberrantSMPP: the data_coding of a short message.
namespace AberrantSMPP.Packet;

public enum DataCoding : byte
{
    SMSCDefault = 0x00,
    UCS2 = 0x08
}
