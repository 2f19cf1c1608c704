/*
 * Gives entity-backed journal services a shared pipeline. A subclass starts from GetQueryable,
 * narrows the entity query itself and hands it to GetData, which maps the query to view models
 * through the mapper, applies the grid options and optionally counts. GetWorkCenters supplies the
 * available equipment keyed by Id, which subclasses use both to restrict rows by driver and to
 * label the results.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class BaseJournalService<TEntity, TViewModel>(
    IDatabaseContext dbContext,
    IMapperBase<TEntity, TViewModel> entityMapper,
    IEquipmentDataService equipmentDataService) : IBaseJournalService<TViewModel>
    where TEntity : Entity, IIdContainer
    where TViewModel : IIdContainer
{
    private readonly IDatabaseContext dbContext = dbContext;
    protected readonly IMapperBase<TEntity, TViewModel> entityMapper = entityMapper;
    protected readonly IEquipmentDataService equipmentDataService = equipmentDataService;

    public abstract GridRequestResult<TViewModel> GetJournalData(JournalFilter filter);

    protected IQueryable<TEntity> GetQueryable()
    {
        return dbContext.Session.Query.All<TEntity>();
    }

    /// <summary>
    /// The total is counted with only the grid filter, in a separate query without the other grid
    /// options, so it covers every matching row rather than the returned slice. It stays null when
    /// grid options are absent or no total is requested.
    /// </summary>
    protected (TViewModel[], int?) GetData(IQueryable<TEntity> queryable, JournalFilter filter)
    {
        var modelQueryable = entityMapper.MapQuery(queryable);
        var filterExpression = filter.GridOptions?.ToFilterOptions(typeof(TViewModel));

        int? modelCount = filter.GridOptions?.RequireTotalCount is true
            ? modelQueryable.Where(filterExpression.Filter).Count()
            : null;

        var modelData = modelQueryable
            .Options(filterExpression)
            .ToArray();

        return (modelData, modelCount);
    }

    /// <summary>
    /// Null or empty ids select every available equipment; otherwise only the listed ones are
    /// fetched. ToDictionary throws if two returned items share an Id.
    /// </summary>
    protected Dictionary<long, EquipmentThinModel> GetWorkCenters(long[] workCenterIds)
    {
        var workCenters = workCenterIds is null || workCenterIds.Length == 0
            ? equipmentDataService.GetAvailableEquipments<EquipmentThinModel>()
            : equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds);

        return workCenters.ToDictionary(x => x.Id);
    }
}
