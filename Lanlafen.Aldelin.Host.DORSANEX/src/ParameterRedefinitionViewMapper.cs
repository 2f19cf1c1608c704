/*
 * Projects a stored parameter redefinition entity into its base model as an expression tree. The
 * model gets the ids of the linked program version, subprogram and work center, the text value and
 * the threshold values.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  
  internal class ParameterRedefinitionViewMapper : MapperBase<ControlProgramParameterRedefinition, ParameterRedefinitionBaseModel>
  {
    protected override Expression<Func<ControlProgramParameterRedefinition, ParameterRedefinitionBaseModel>> MapExpression
      => entity => new ParameterRedefinitionBaseModel()
      {
        Context = new ParameterSetContext
        {
          ControlProgramVersionLinkId = entity.ControlProgramVersionLink != null ? entity.ControlProgramVersionLink.Id : (long?)null,
          SubprogramLinkId = entity.SubprogramLink != null ? entity.SubprogramLink.Id : (long?)null,
          WorkCenterId = entity.WorkCenter != null ? entity.WorkCenter.Id : (long?)null,
        },
        TextValue = entity.TextValue,
        Thresholds = entity.Thresholds
          .Select(item => new ParameterThresholdBaseModel()
          {
            ThresholdDescriptorId = item.ThresholdDescriptor.Id,
            Value = item.Value
          })
          .ToArray()
      };
  }
}
