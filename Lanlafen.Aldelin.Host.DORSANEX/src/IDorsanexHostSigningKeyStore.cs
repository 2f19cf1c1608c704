/*
 * Declares a store that exposes the host signing key as a read-only property.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDorsanexHostSigningKeyStore
    {
        DorsanexHostSigningKey Key { get; }
    }
}
