/*
 * Protocol codes with fixed, non-contiguous values 1, 2, 4, 5 and 8.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_PROTOCOL
    {
        DNC_PROT_LSV2 = 1,
        DNC_PROT_TCPIP = 2,
        DNC_PROT_COM = 4,
        DNC_PROT_RPC = 5,
        DNC_PROT_DIO = 8,
    }
}
