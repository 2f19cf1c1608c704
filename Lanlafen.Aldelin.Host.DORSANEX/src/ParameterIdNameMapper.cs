/*
 * Maps a parameter to its id and name, given as an expression tree so the base mapper can use it
 * inside queries.
 */
using System;
using DORSANEX.Core.DO.Repository;

using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class ParameterIdNameMapper : MapperBase<ControlProgramParameter, IdNameModel>
{
    protected override Expression<Func<ControlProgramParameter, IdNameModel>> MapExpression => entity => new IdNameModel
    {
        Id = entity.Id,
        Name = entity.Name
    };
}
