/*
 * Produces a lightweight view of a maintenance rule that holds only its id, its name and its
 * active version. The active version is shaped by the injected version mapper.
 */
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public class MaintenanceRuleSummaryMapper : MapperBase<MaintenanceRule, MaintenanceRuleSummaryViewModel>
    {
        private readonly IMapperBase<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel> versionMapper;

        public MaintenanceRuleSummaryMapper(
            IMapperBase<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel> versionMapper
            )
        {
            this.versionMapper = versionMapper;
        }

        protected override Expression<Func<MaintenanceRule, MaintenanceRuleSummaryViewModel>> MapExpression
        {
            get
            {                
                // Unlike the full rule mapper, this mapper fills in neither the version list nor
                // the profile. Only GetActiveVersion is consulted on the versions.
                return entity => new MaintenanceRuleSummaryViewModel()
                {
                    Id = entity.Id,
                    Name = entity.Name,
                    ActiveVersion = versionMapper.Map(entity.GetActiveVersion()),                    
                };
            }
        }
    }
}
