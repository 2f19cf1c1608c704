/*
 * Three access selectors numbered from 0, so the default value is Any.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DataAccessMode
    {
        Any,
        Itnc,
        Nck
    }
}
