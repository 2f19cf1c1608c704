/*
 * Maps a ControlProgramParametersSet to a ParameterSetBaseModel as an expression tree, which a
 * LINQ provider can translate; the mapping copies Id, name, category and description.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class ParameterSetViewMapper : MapperBase<ControlProgramParametersSet, ParameterSetBaseModel>
{
    protected override Expression<Func<ControlProgramParametersSet, ParameterSetBaseModel>> MapExpression
    {
        get
        {
            return entity => new ParameterSetBaseModel
            {
                Id = entity.Id,
                Name = entity.Name,
                Category = entity.Category,
                Description = entity.Description
            };
        }
    }
}
