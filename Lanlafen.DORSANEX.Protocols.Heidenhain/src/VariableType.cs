/*
 * Variable kinds M to IS, numbered from 0 in declaration order.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum VariableType
    {
        M,
        B,
        W,
        D,
        S,
        T,
        K,
        IS
    }
}
