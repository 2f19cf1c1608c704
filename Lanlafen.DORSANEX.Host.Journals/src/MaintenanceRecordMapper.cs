using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Maps a maintenance record to its journal row: the work center, the profile and rule the rule
/// version belongs to, the rule version itself and the maintenance job, if the record has one.
/// </summary>
public class MaintenanceRecordMapper : MapperBase<MaintenanceRecord, MaintenanceRecordViewModel>
{
    protected override Expression<Func<MaintenanceRecord, MaintenanceRecordViewModel>> MapExpression =>
      entity => new MaintenanceRecordViewModel {
          Id = entity.Id,
          Timestamp = entity.Timestamp,
          WorkCenter = new IdNameModel { Id = entity.WorkCenter.Id, Name = entity.WorkCenter.Name },
          Profile = new IdNameModel { Id = entity.MaintenanceRuleVersion.MaintenanceRule.MaintenanceProfile.Id, Name = entity.MaintenanceRuleVersion.MaintenanceRule.MaintenanceProfile.Name },
          Rule = new IdNameModel { Id = entity.MaintenanceRuleVersion.MaintenanceRule.Id, Name = entity.MaintenanceRuleVersion.MaintenanceRule.Name },
          RuleVersion = new IdNameModel { Id = entity.MaintenanceRuleVersion.Id, Name = entity.MaintenanceRuleVersion.Name },
          MaintenanceJob = entity.MaintenanceJob != null ? new IdNameModel { Id = entity.MaintenanceJob.Id, Name = entity.MaintenanceJob.Name } : null
      };
}
