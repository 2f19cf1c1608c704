/*
 * Pairs a source and target property and builds an expression that produces the target value from
 * a source expression.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace DORSANEX.Core.Mapping.Dto;

public interface IDtoPropertyMap<TTarget, TSource>
{
    PropertyInfo SourceProperty { get; }
    PropertyInfo TargetProperty { get; }
    Expression BuildExpression(IServiceProvider provider, Expression source);
}
