/*
 * Converts one type to another, both as an expression tree and as a direct call.
 */
using System;
using System.Linq.Expressions;

namespace DORSANEX.Audit.Entities.Common;

public interface IMapperBase<TFrom, TTo>
{
    Expression<Func<TFrom, TTo>> MapExpression { get; }
    TTo Map(TFrom message);
}
