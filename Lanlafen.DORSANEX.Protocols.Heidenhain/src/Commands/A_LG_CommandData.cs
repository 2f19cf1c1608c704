/*
 * Internal numeric codes from 1 to 8 naming kinds of A_LG command data.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Commands
{
    internal enum A_LG_CommandData
    {
        DATA = 1,
        DIAGNOSTICS = 2,
        DNC = 3,
        INSPECT = 4,
        STREAMAXES = 5,
        PLCDEBUG = 6,
        FILE = 7,
        FILEPLC = 8,
    }
}
