/*
 * Reads, lists, pages, adds, updates and removes threshold descriptors through a generic
 * repository and the database session, with lists and grids ordered by SortOrder. An update queues
 * a pass, run after the transaction, that invalidates indicator items for every Equipment id. A
 * removal deletes the indicator data tied to the descriptor's id first.
 */
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ThresholdDescriptorService : IThresholdDescriptorService
{
    public ThresholdDescriptorViewModel Get(long id) =>
        repository.Get(id);

    public ThresholdDescriptorViewModel[] GetList() =>
        repository.Get().OrderBy(level => level.SortOrder).ToArray();

    /// <summary>
    /// Select takes a method group, so gridMapper.Map runs in memory on each loaded row, and the
    /// grid options are then applied to that mapped sequence through AsQueryable.
    /// </summary>
    public GridRequestResult<ThresholdDescriptorGridModel> GetGrid(GridRequestOptions options) =>
        dbContext.Session.Query.All<ThresholdDescriptor>()
            .OrderBy(level => level.SortOrder)
            .Select(gridMapper.Map)
            .AsQueryable()
            .ToGridRequestResult(options);

    public ThresholdDescriptorViewModel Add(ThresholdDescriptorBaseModel model) =>
        repository.Add(model);

    /// <summary>
    /// The result is returned right after the invalidation is queued; the invalidation itself runs
    /// later, once the transaction has finished.
    /// </summary>
    public ThresholdDescriptorViewModel Update(ThresholdDescriptorBaseModel model)
    {
        var result = repository.Update(model);
        InvalidateIndicatorItems();

        return result;
    }

    /// <summary>
    /// Throws ThresholdDescriptorNotFoundException when the id has no row, before anything is
    /// deleted; otherwise the indicator data for the id is removed ahead of the descriptor itself.
    /// </summary>
    public void Remove(long id)
    {
        var descriptor = dbContext.Session.Query.SingleOrDefault<ThresholdDescriptor>(id)
                         ?? throw new ThresholdDescriptorNotFoundException();

        indicatorDataService.RemoveForThresholdDescriptor(id);
        descriptor.Remove();
    }

    /// <summary>
    /// The work is deferred until after the transaction and runs inside the system session
    /// executor. The Equipment ids are read into an array first, so the query has finished before
    /// each id is invalidated.
    /// </summary>
    private void InvalidateIndicatorItems() =>
        afterTransactionExecutor.Execute(_ =>
            sessionExecutor.Execute(() =>
            {
                var equipmentIds = Query.All<Equipment>().Select(workCenter => workCenter.Id).ToArray();
                foreach (var equipmentId in equipmentIds)
                    workCenterContextService.InvalidateIndicatorItems(equipmentId);
            }));

    #region Services

    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly IDatabaseContext dbContext;
    private readonly ISystemSessionExecutor sessionExecutor;
    private readonly IIndicatorDataService indicatorDataService;
    private readonly IWorkCenterContextService workCenterContextService;
    private readonly ThresholdDescriptorGridMapper gridMapper;
    private readonly RepositoryBase<ThresholdDescriptor, ThresholdDescriptorViewModel, ThresholdDescriptorBaseModel> repository;

    public ThresholdDescriptorService(
        IAfterTransactionExecutor afterTransactionExecutor,
        IDatabaseContext dbContext,
        ISystemSessionExecutor sessionExecutor,
        IIndicatorDataService indicatorDataService,
        IWorkCenterContextService workCenterContextService,
        ThresholdDescriptorGridMapper gridMapper,
        RepositoryBase<ThresholdDescriptor, ThresholdDescriptorViewModel, ThresholdDescriptorBaseModel> repository)
    {
        this.afterTransactionExecutor = afterTransactionExecutor;
        this.dbContext = dbContext;
        this.sessionExecutor = sessionExecutor;
        this.indicatorDataService = indicatorDataService;
        this.workCenterContextService = workCenterContextService;
        this.gridMapper = gridMapper;
        this.repository = repository;
    }

    #endregion
}
