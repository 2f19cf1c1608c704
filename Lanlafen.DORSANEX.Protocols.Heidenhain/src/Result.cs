/*
 * OK is 0, so default(Result) reads as success; TcpClient parses reply types by these member
 * names.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum Result
    {
        OK,
        ER,
        Undefined
    }
}
