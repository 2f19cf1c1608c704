/*
 * Base mapper that adds extra-field values when a single entity is mapped to its DTO; each
 * subclass supplies the owner type whose field definitions are used.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class MapperWithExtraFields<TFrom, TTo> : MapperBase<TFrom, TTo> where TFrom : Entity
    where TTo : class, IModelWithId, IExtraFieldsModel
{
    private readonly IExtraFieldsService extraFieldsService;

    protected abstract ExtraFieldOwnerType OwnerType { get; }

    public override IQueryable<TTo> MapQuery(IQueryable<TFrom> query)
    {
        // Query mapping uses MapExpression alone, so ExtraFields are not filled on this path.
        return query.Select(MapExpression);
    }

    public override TTo Map(TFrom source)
    {
        var result = base.Map(source);

        var extraColumns = extraFieldsService.GetByOwnerFromDomain(OwnerType).ToArray();

        // Keys are field names, and each value is looked up by the mapped result's Id.
        result.ExtraFields = extraColumns.ToDictionary(extraColumn => extraColumn.Item1.Name,
            extraColumn => extraFieldsService.GetExtraFieldValue<TFrom>(result.Id, extraColumn.Item1.Name));

        return result;
    }

    protected MapperWithExtraFields(IExtraFieldsService extraFieldsService)
    {
        this.extraFieldsService = extraFieldsService;
    }
}
