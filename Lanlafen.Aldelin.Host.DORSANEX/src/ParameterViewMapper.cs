/*
 * Defines, as an expression tree, the projection from a control program parameter to its view
 * model. It copies the scalar fields and the owning set's Id, keeps only the thresholds whose
 * Redefinition is null, and turns each linked indicator into a pair of Id/Name models, one for its
 * work center and one for the indicator.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Maps parameters to ParameterViewModel: the parameter's own thresholds (not those of its
/// redefinitions) and the indicators it is linked to, each with the work center it belongs to.
/// </summary>
internal class ParameterViewMapper(IDatabaseContext dbContext) : MapperBase<ControlProgramParameter, ParameterViewModel>
{
    /// <summary>
    /// When an indicator's owner is an EquipmentModuleBase, the work center is that module's
    /// Equipment; any other owner is itself the work center. The cast is repeated for each member
    /// because an expression tree cannot hold a pattern variable such as 'is EquipmentModuleBase
    /// m'.
    /// </summary>
    protected override Expression<Func<ControlProgramParameter, ParameterViewModel>> MapExpression =>
        parameter => new ParameterViewModel
        {
            Id = parameter.Id,
            Name = parameter.Name,
            Description = parameter.Description,
            Type = parameter.Type,
            TextValue = parameter.TextValue,
            ParameterSetId = parameter.Owner.Id,
            CalculatedExpression = parameter.CalculatedExpression,
            Thresholds = parameter.Thresholds
                .Where(threshold => threshold.Redefinition == null)
                .Select(threshold => new ParameterThresholdViewModel
                {
                    ThresholdDescriptorId = threshold.ThresholdDescriptor.Id,
                    ThresholdDescriptorName = threshold.ThresholdDescriptor.Name,
                    Value = threshold.Value,
                })
                .ToArray(),
            LinkedIndicators = parameter.LinkedIndicators
                .Select(indicator => new LinkedIndicator
                {
                    WorkCenter = indicator.Owner is EquipmentModuleBase
                        ? new IdNameModel(((EquipmentModuleBase)indicator.Owner).Equipment.Id, ((EquipmentModuleBase)indicator.Owner).Equipment.Name)
                        : new IdNameModel(indicator.Owner.Id, indicator.Owner.Name),
                    Indicator = new IdNameModel(indicator.Id, indicator.Name),
                })
                .ToArray(),
        };
}
