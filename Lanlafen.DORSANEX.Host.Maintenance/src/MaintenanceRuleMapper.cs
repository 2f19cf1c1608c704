/*
 * Builds the full view model of a maintenance rule, including its owning profile and every
 * version, by calling two injected mappers inside a single expression. The version mapper shapes
 * both the active version and each entry of the version history. The profile mapper shapes the
 * owning profile, so any change to either mapper shows up in this result.
 */
using DORSANEX.Core.DO.Repository;
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance
{
    public class MaintenanceRuleMapper : MapperBase<MaintenanceRule, MaintenanceRuleViewModel>
    {
        private readonly IMapperBase<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel> versionMapper;
        private readonly IMapperBase<MaintenanceProfile, MaintenanceProfileViewModel> maintenanceProfileMapper;

        public MaintenanceRuleMapper(
            IMapperBase<MaintenanceRuleVersion, MaintenanceRuleVersionViewModel> versionMapper,
            IMapperBase<MaintenanceProfile, MaintenanceProfileViewModel> maintenanceProfileMapper
            )
        {
            this.versionMapper = versionMapper;
            this.maintenanceProfileMapper = maintenanceProfileMapper;
        }

        protected override Expression<Func<MaintenanceRule, MaintenanceRuleViewModel>> MapExpression
        {
            get {                
                // Versions are sorted by Id before mapping, so the array lists them in ascending
                // Id order. ActiveVersion comes from GetActiveVersion and is mapped separately
                // from that list.
                return entity => new MaintenanceRuleViewModel()
                {
                    Id = entity.Id,
                    Name = entity.Name,
                    Type = entity.Type,
                    Frequency = entity.Frequency,
                    Description = entity.Description,
                    ActiveVersion = versionMapper.Map(entity.GetActiveVersion()),
                    Versions = entity.Versions.OrderBy(x => x.Id).Select(v => versionMapper.Map(v)).ToArray(),                    
                    Profile = maintenanceProfileMapper.Map(entity.MaintenanceProfile),
                };
            }
        }
    }
}
