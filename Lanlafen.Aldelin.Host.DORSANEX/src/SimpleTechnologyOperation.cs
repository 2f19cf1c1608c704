/*
 * Keeps only the Id of a TechnologyOperation, copied once at construction.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class SimpleTechnologyOperation(TechnologyOperation operation)
{
    public long Id { get; } = operation.Id;
}
