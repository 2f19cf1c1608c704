// Stands in for Lanlafen.Core's expression helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Lanlafen.Core
{
  public static class ExpressionExtensions
  {
    /// <summary>The lambda's body with its parameters replaced, in order, by the given expressions.</summary>
    public static Expression BindParameters(this LambdaExpression lambda, params Expression[] parameters)
    {
      if (parameters.Length != lambda.Parameters.Count)
        throw new ArgumentException($"The lambda takes {lambda.Parameters.Count} parameters, {parameters.Length} given.", nameof(parameters));
      var map = lambda.Parameters.Zip(parameters).ToDictionary(p => p.First, p => p.Second);
      return new Binder(map).Visit(lambda.Body);
    }

    private sealed class Binder : ExpressionVisitor
    {
      private readonly Dictionary<ParameterExpression, Expression> map;

      public Binder(Dictionary<ParameterExpression, Expression> map)
      {
        this.map = map;
      }

      protected override Expression VisitParameter(ParameterExpression node)
        => map.TryGetValue(node, out var replacement) ? replacement : node;
    }
  }
}
