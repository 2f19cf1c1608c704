/*
 * Flattens a maintenance rule version into its view model. It copies the version's own number,
 * status, creation time and content fields, and adds the id and name of the rule it belongs to.
 */
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public class MaintenanceRuleVersionMapper : MapperBase<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel>
    {
        protected override Expression<Func<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel>> MapExpression
        {
            get
            {                
                // MaintenanceRuleId and MaintenanceRuleName are read through the MaintenanceRule
                // navigation. The view therefore carries the parent rule's identity without the
                // caller looking up the rule separately.
                return entity => new MaintenanceRuleVersionViewModel()
                {
                    Id = entity.Id,

                    VersionNumber = entity.VersionNumber,
                    VersionStatus = entity.VersionStatus,                    
                    CreatedOn = entity.CreatedOn,
                    SpareParts = entity.SpareParts,
                    Materials = entity.Materials,
                    Personnel = entity.Personnel,
                    TechnologicalCard = entity.TechnologicalCard,

                    MaintenanceRuleId = entity.MaintenanceRule.Id,
                    MaintenanceRuleName = entity.MaintenanceRule.Name,
                };
            }
        }
    }
}
