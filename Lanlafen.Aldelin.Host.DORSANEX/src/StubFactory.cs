/*
 * An IDataObjectsEntityFactory whose Build always throws InvalidOperationException.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.Mapping;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StubFactory<TEntity, TDto> : IDataObjectsEntityFactory<TEntity, TDto>
{
    public TEntity Build(TDto dto)
    {
        throw new InvalidOperationException("Unable to execute building of entity through stub factory");
    }
}
