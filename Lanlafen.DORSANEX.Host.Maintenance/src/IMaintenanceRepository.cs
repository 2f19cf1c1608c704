/*
 * Declares the repository contracts for maintenance rules and rule versions. The rule contract
 * joins read and edit access with a grid limited to one profile id. The version contract adds a
 * grid of active versions for one work center and status switching by id.
 */
using System;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public interface IMaintenanceRuleRepository : IReadRepository<MaintenanceRuleViewModel>,
        IEditRepository<MaintenanceRuleInputModel, MaintenanceRuleViewModel>
    {
        /// <summary>
        /// The renamer and localizer are optional and are null when the caller leaves them out.
        /// </summary>
        GridRequestResult<MaintenanceRuleViewModel> GetGrid(
            long profileId,
            GridRequestOptions gridRequestOptions,
            Func<string, string> renamer = null,
            Func<Enum, string> localizer = null);
    }

    public interface IMaintenanceRuleVersionRepository : IGridDtoRepository<MaintenanceRuleVersionViewModel, MaintenanceRuleVersionInputModel>
    {
        GridRequestResult<MaintenanceRuleVersionViewModel> GetActiveRulesForWorkCenterGrid(
            long workCenterId,
            GridRequestOptions gridRequestOptions,
            Func<string, string> renamer = null,
            Func<Enum, string> localizer = null);

        void Activate(long id);
        void Deactivate(long id);
    }
}
