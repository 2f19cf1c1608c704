/*
 * Contract for clearing entities, which returns the outcomes as ClearResult values.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearEntitiesService
{
    IEnumerable<ClearResult> ClearEntities();
}
