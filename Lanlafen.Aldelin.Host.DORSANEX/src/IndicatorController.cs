/*
 * Reads indicators from the ORM session and maps them to grid rows. It serves either one indicator
 * by key, or a paged grid of indicators owned by given equipment or by that equipment's modules.
 * The shared mapper expression is applied inside each query. The grid path first resolves module
 * ids in a separate query, then builds the indicator query and hands it to GridRequestProcessor
 * for the paging and sorting in the options.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class IndicatorController : Controller
    {
        private readonly IDatabaseContext dbContext;

        /// <summary>
        /// Kept as an expression tree so Select(mapper) becomes part of the database query.
        /// ModuleName is null whenever the owner is not an EquipmentModule.
        /// </summary>
        private readonly Expression<Func<Indicator, IndicatorGridModel>> mapper = (indicator) => new IndicatorGridModel
        {
            Id = indicator.Id,
            Name = indicator.Name,
            DeviceClass = indicator.Device.Class,
            DeviceName = indicator.Device.Name,
            ModuleName = indicator.Owner is EquipmentModule ? ((EquipmentModule)indicator.Owner).Name : null,
        };
        
        private IQueryable<Indicator> GetIndicatorByEquipmentsGridQuery(long[] workCenterIds)
        {
            // Runs immediately because of ToArray, loading the ids of modules whose equipment is
            // in the list.
            var moduleIds = dbContext.Session.Query.All<EquipmentModule>()
                .Where(module => workCenterIds.Contains(module.Equipment.Id))
                .Select(module => module.Id)
                .ToArray();
            // Union removes duplicates. For example, work centers [5] with modules 11 and 12 give
            // [5, 11, 12], so indicators owned by either the equipment or its modules match.
            var allIds = workCenterIds.Union(moduleIds).ToArray();

            // Threshold indicators and ownerless indicators are excluded. The result stays an
            // unexecuted query.
            return dbContext.Session.Query.All<Indicator>()
                .Where(indicator => !(indicator is ThresholdIndicator))
                .Where(indicator => indicator.Owner != null && allIds.Contains(indicator.Owner.Id));
        }

        [HttpGet]
        public IndicatorGridModel Get(long key)
        {
            // First throws when no indicator has this key, rather than returning null.
            return dbContext.Session.Query.All<Indicator>()
                .Where(indicator => indicator.Id == key)
                .Select(mapper)
                .First();
        }
        
        [HttpPost("GetByEquipmentIds")]
        public GridRequestResult<IndicatorGridModel> GetByEquipmentIds(
            [FromBody] EquipmentIdsAndGridOptions equipmentIdsAndGridOptions)
        {
            // A null body, null ids or an empty list returns the empty result without touching the
            // database.
            if (equipmentIdsAndGridOptions?.EquipmentIds == null || !equipmentIdsAndGridOptions.EquipmentIds.Any())
            {
                return GridRequestResult<IndicatorGridModel>.Empty;
            }

            return GridRequestProcessor.ToGridRequestResult(
                GetIndicatorByEquipmentsGridQuery(equipmentIdsAndGridOptions.EquipmentIds).Select(mapper),
                equipmentIdsAndGridOptions.GridOptions);
        }

        public IndicatorController(IDatabaseContext dbContext)
        {
            this.dbContext = dbContext;
        }
    }
}
