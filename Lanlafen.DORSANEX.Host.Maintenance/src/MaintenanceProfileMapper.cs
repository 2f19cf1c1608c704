/*
 * Projects a MaintenanceProfile into its view model as a LINQ expression. Rule summaries go
 * through an injected rule-summary mapper, and work centers are reduced to their ids.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Maintenance;

public class MaintenanceProfileMapper : MapperBase<MaintenanceProfile, MaintenanceProfileViewModel> {
    /// <summary>
    /// Used inside MapExpression to project each rule of the profile into a summary, so it must be
    /// supplied through the constructor before the expression is read.
    /// </summary>
    private readonly IMapperBase<MaintenanceRule, MaintenanceRuleSummaryViewModel> ruleSummaryMapper;

    protected override Expression<Func<MaintenanceProfile, MaintenanceProfileViewModel>> MapExpression {
        get {
            return
                entity =>
                    new MaintenanceProfileViewModel {
                        Id = entity.Id,
                        Name = entity.Name,
                        Description = entity.Description,
                        Rules = ruleSummaryMapper.MapQuery(entity.Rules).ToArray(),
                        WorkCenterIds = entity.WorkCenters.Select(eq => eq.Id).ToArray()
                    };
        }
    }

    public MaintenanceProfileMapper(
        IMapperBase<MaintenanceRule, MaintenanceRuleSummaryViewModel> ruleSummaryMapper) {
        this.ruleSummaryMapper = ruleSummaryMapper;
    }
}
