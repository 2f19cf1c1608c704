/*
 * Read-only contract for any type exposing a long identifier.
 */
namespace DORSANEX.Core.Contracts
{
    public interface IIdContainer
    {
        long Id { get; }
    }
}
