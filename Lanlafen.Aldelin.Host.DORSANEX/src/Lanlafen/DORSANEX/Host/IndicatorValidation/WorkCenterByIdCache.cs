/*
 * Supplies WorkCenterItem values keyed by work center id, which are read from the Equipment
 * entities through a scoped database context.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class WorkCenterByIdCache : NonBlockingCache<long, WorkCenterItem>
{
    /// <summary>
    /// Queries the Equipment entities for the given id and projects the first match; when no row
    /// matches, FirstOrDefault yields null.
    /// </summary>
    protected override WorkCenterItem ValueFactory(long workCenterId) =>
        dbContextExecutor.ExecuteRead(dbContext =>
            (from workCenter in dbContext.Session.Query.All<Equipment>()
             where workCenter.Id == workCenterId
             select new WorkCenterItem(workCenter.DriverIdentifier, workCenter.Id, workCenter.EnableRealTimeValidation))
            .FirstOrDefault());

    public WorkCenterByIdCache(IInScopeExecutor<IDatabaseContext> dbContextExecutor) =>
        this.dbContextExecutor = dbContextExecutor;

    /// <summary>
    /// Runs each lookup in its own database context scope instead of holding one open context.
    /// </summary>
    private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
}
