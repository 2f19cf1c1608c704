/*
 * Caches, per indicator id, the real-time validation settings of the equipment that owns that
 * indicator, reading them from the database through a scoped read executor. ValueFactory builds
 * the entries. They are dropped either by indicator id through the base cache or, via
 * InvalidateByWorkCenter, for every indicator tied to one work center.
 */
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Indicator to work center configuration cache implementation
    /// </summary>
    public class IndicatorToWorkCenterCache : NonBlockingCache<long, IndicatorToWorkCenterItem>
    {
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

        /// <summary>
        /// Invalidate cache item by work center's identifier
        /// </summary>
        /// <param name="workCenterId">Work center's identifier</param>
        public void InvalidateByWorkCenter(long workCenterId)
        {
            // The predicate tests each cached value rather than the key, so all entries whose item
            // names this work center are removed, whatever their indicator id.
            Invalidate((_, value) => 
                value.WorkCenterId == workCenterId);
        }

        /// <inheritdoc />
        protected override IndicatorToWorkCenterItem ValueFactory(long indicatorId)
        {
            // Projects the indicator's owner, cast to Equipment, into an item with the work center
            // id, driver, main channel and both validation settings; when no indicator has this
            // id, FirstOrDefault gives null.
            return dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Indicator>()
                .Where(indicator => indicator.Id == indicatorId)
                .Select(indicator => indicator.Owner as Equipment)
                .Select(workCenter => new IndicatorToWorkCenterItem(
                    workCenter.Id, 
                    workCenter.DriverIdentifier,
                    workCenter.MainChannel,
                    workCenter.EnableRealTimeValidation,
                    workCenter.RealTimeValidationDetermineNcStrategy))
                .FirstOrDefault());
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dbContextExecutor">DB context executor</param>
        public IndicatorToWorkCenterCache(IInScopeExecutor<IDatabaseContext> dbContextExecutor)
        {
            this.dbContextExecutor = dbContextExecutor;
        }
    }
}
