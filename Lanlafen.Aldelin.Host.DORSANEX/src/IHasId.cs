/*
 * Exposes a read-only long identifier for entities addressed by id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IHasId
    {
        long Id { get; }
    }
}
