// Stand-in for AberrantSMPP: the command_status of a PDU; other codes than the ones named keep their number.
namespace AberrantSMPP.Packet;

public enum CommandStatus : uint
{
    ESME_ROK = 0x00000000
}
