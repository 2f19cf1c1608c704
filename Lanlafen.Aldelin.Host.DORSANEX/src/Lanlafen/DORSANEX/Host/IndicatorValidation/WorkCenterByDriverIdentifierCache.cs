/*
 * Caches work center settings keyed by driver identifier, loading each entry from the equipment
 * table through a scoped read executor.
 */
using System;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Work center configuration cache by driver identifier implementation
    /// </summary>
    public class WorkCenterByDriverIdentifierCache : NonBlockingCache<Guid, WorkCenterItem>
    {
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

        /// <inheritdoc />
        protected override WorkCenterItem ValueFactory(Guid driverIdentifier)
        {
            // Filters equipment by the driver Guid and keeps the driver, equipment id and
            // real-time validation flag. No ordering is applied, so with several matches
            // FirstOrDefault takes whichever row the query yields first; with no match the entry
            // is null.
            return dbContextExecutor.ExecuteRead(dbContext =>
                dbContext.Session.Query.All<Equipment>()
                    .Where(workCenter => workCenter.DriverIdentifier == driverIdentifier)
                    .Select(workCenter => new WorkCenterItem(
                        workCenter.DriverIdentifier,
                        workCenter.Id,
                        workCenter.EnableRealTimeValidation))
                    .FirstOrDefault());
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dbContextExecutor">DB context executor</param>
        public WorkCenterByDriverIdentifierCache(IInScopeExecutor<IDatabaseContext> dbContextExecutor)
        {
            this.dbContextExecutor = dbContextExecutor;
        }
    }
}
