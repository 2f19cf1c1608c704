// Stands in for Lanlafen.Orm.Linq's query provider: queries run as LINQ to objects over the domain's in-memory
// store, with member access on a null reference yielding the default value, as a database join would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Lanlafen.Orm.Linq
{
  public sealed class QueryProvider : IQueryProvider
  {
    public Session Session { get; }

    internal QueryProvider(Session session)
    {
      Session = session;
    }

    public IQueryable CreateQuery(Expression expression)
    {
      var elementType = ElementTypeOf(expression.Type);
      return (IQueryable)Activator.CreateInstance(typeof(Queryable<>).MakeGenericType(elementType),
        BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this, expression }, null);
    }

    public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new Queryable<TElement>(this, expression);

    public object Execute(Expression expression) => Compile(expression)();

    public TResult Execute<TResult>(Expression expression) => (TResult)Compile(expression)();

    private Func<object> Compile(Expression expression)
    {
      Session?.Domain.Store.FlushPairs();
      var rewritten = new NullSafeRewriter().Visit(new SpanRewriter().Visit(new SourceRewriter().Visit(expression)));
      var body = Expression.Convert(new EnumerableRewriter().Visit(rewritten), typeof(object));
      return Expression.Lambda<Func<object>>(body).Compile();
    }

    internal static Type ElementTypeOf(Type sequenceType)
    {
      if (sequenceType.IsGenericType && sequenceType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
        return sequenceType.GetGenericArguments()[0];
      var enumerable = sequenceType.GetInterfaces()
        .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
      return enumerable?.GetGenericArguments()[0] ?? sequenceType;
    }

    /// <summary>Replaces the roots (store queries, entity sets) by the sequences they stand for.</summary>
    private sealed class SourceRewriter : ExpressionVisitor
    {
      protected override Expression VisitConstant(ConstantExpression node)
      {
        if (node.Value is IQueryRoot root)
          return AsQueryable(root.Source, root.ElementType);
        if (node.Value is EntitySetBase set && node.Type.IsGenericType) {
          var itemType = ElementTypeOf(node.Type);
          var items = typeof(Enumerable).GetMethod(nameof(Enumerable.Cast))!.MakeGenericMethod(itemType)
            .Invoke(null, new object[] { set.Snapshot() });
          return AsQueryable(items, itemType);
        }
        return base.VisitConstant(node);
      }
    }

    private static Expression AsQueryable(object sequence, Type elementType)
    {
      var queryable = System.Linq.Queryable.AsQueryable((IEnumerable)sequence);
      return Expression.Constant(queryable, typeof(IQueryable<>).MakeGenericType(elementType));
    }

    /// <summary>
    /// Turns MemoryExtensions calls on an array made into a span (as C# binds <c>array.Contains(x)</c>) back into
    /// Enumerable calls, which expression trees can run.
    /// </summary>
    private sealed class SpanRewriter : ExpressionVisitor
    {
      protected override Expression VisitMethodCall(MethodCallExpression node)
      {
        if (node.Method.DeclaringType == typeof(MemoryExtensions) && node.Arguments.Count >= 2
          && node.Arguments[0] is MethodCallExpression { Method.Name: "op_Implicit" } conversion
          && conversion.Arguments.Count == 1) {
          var source = Visit(conversion.Arguments[0]);
          var elementType = ElementTypeOf(source.Type);
          var method = typeof(Enumerable).GetMethods()
            .FirstOrDefault(m => m.Name == node.Method.Name && m.GetParameters().Length == node.Arguments.Count);
          if (method != null && elementType != source.Type)
            return Expression.Call(method.MakeGenericMethod(elementType),
              new[] { source }.Concat(node.Arguments.Skip(1).Select(Visit)));
        }
        return base.VisitMethodCall(node);
      }
    }

    /// <summary>Turns Queryable calls into Enumerable calls, the way EnumerableQuery does.</summary>
    private sealed class EnumerableRewriter : ExpressionVisitor
    {
      protected override Expression VisitMethodCall(MethodCallExpression node)
      {
        var obj = Visit(node.Object);
        var args = node.Arguments.Select(a => {
          var visited = Visit(a);
          return visited is UnaryExpression { NodeType: ExpressionType.Quote } quote ? quote.Operand : visited;
        }).ToArray();
        if (node.Method.DeclaringType == typeof(System.Linq.Queryable)) {
          var method = FindEnumerableMethod(node.Method, args);
          return Expression.Call(method, args.Select((a, i) => Coerce(a, method.GetParameters()[i].ParameterType)));
        }
        var parameters = node.Method.GetParameters();
        var coerced = args.Select((a, i) => Coerce(a, parameters[i].ParameterType)).ToArray();
        return node.Update(obj, coerced);
      }

      private static Expression Coerce(Expression argument, Type parameterType)
      {
        if (parameterType.IsAssignableFrom(argument.Type))
          return argument;
        if (argument is LambdaExpression && typeof(LambdaExpression).IsAssignableFrom(parameterType))
          return Expression.Quote(argument);
        if (typeof(IQueryable).IsAssignableFrom(parameterType)) {
          var elementType = ElementTypeOf(parameterType);
          return Expression.Call(typeof(System.Linq.Queryable), nameof(System.Linq.Queryable.AsQueryable), new[] { elementType }, argument);
        }
        return Expression.Convert(argument, parameterType);
      }

      private static MethodInfo FindEnumerableMethod(MethodInfo queryableMethod, Expression[] args)
      {
        var name = queryableMethod.Name;
        var genericArguments = queryableMethod.IsGenericMethod ? queryableMethod.GetGenericArguments() : Type.EmptyTypes;
        foreach (var candidate in typeof(Enumerable).GetMethods(BindingFlags.Public | BindingFlags.Static)) {
          if (candidate.Name != name || candidate.GetParameters().Length != args.Length)
            continue;
          if (candidate.IsGenericMethodDefinition != queryableMethod.IsGenericMethod)
            continue;
          if (candidate.IsGenericMethodDefinition && candidate.GetGenericArguments().Length != genericArguments.Length)
            continue;
          MethodInfo closed;
          try {
            closed = candidate.IsGenericMethodDefinition ? candidate.MakeGenericMethod(genericArguments) : candidate;
          }
          catch (ArgumentException) {
            continue;
          }
          var parameters = closed.GetParameters();
          var fits = true;
          for (var i = 0; i < args.Length && fits; i++) {
            var p = parameters[i].ParameterType;
            var a = args[i].Type;
            fits = p.IsAssignableFrom(a) || a.IsGenericType && typeof(LambdaExpression).IsAssignableFrom(a) &&
              p == a.GetGenericArguments()[0];
          }
          if (fits)
            return closed;
        }
        throw new NotSupportedException($"Query method '{name}' has no in-memory counterpart.");
      }
    }

    /// <summary>Member access and instance calls on a null reference yield the default value instead of throwing.</summary>
    private sealed class NullSafeRewriter : ExpressionVisitor
    {
      protected override Expression VisitMember(MemberExpression node)
      {
        var inner = Visit(node.Expression);
        var updated = node.Update(inner);
        return Guard(inner, updated);
      }

      /// <summary>A value read through a null reference and lifted to nullable is null, as the join's NULL is.</summary>
      protected override Expression VisitUnary(UnaryExpression node)
      {
        if (node.NodeType != ExpressionType.Convert || Nullable.GetUnderlyingType(node.Type) == null || node.Operand is not MemberExpression { Expression: { } } member)
          return base.VisitUnary(node);
        var inner = Visit(member.Expression);
        return Guard(inner, Expression.Convert(member.Update(inner), node.Type));
      }

      protected override Expression VisitMethodCall(MethodCallExpression node)
      {
        var updated = (MethodCallExpression)base.VisitMethodCall(node);
        return Guard(updated.Object, updated);
      }

      private static Expression Guard(Expression target, Expression access)
      {
        if (target == null || target.Type.IsValueType || target is ConstantExpression || target is ParameterExpression p && p.Type.IsValueType)
          return access;
        if (target is NewExpression || target is MemberInitExpression || target is NewArrayExpression)
          return access;
        return Expression.Condition(
          Expression.ReferenceEqual(target, Expression.Constant(null, target.Type)),
          Expression.Default(access.Type),
          access);
      }
    }
  }

  internal interface IQueryRoot
  {
    Type ElementType { get; }

    object Source { get; }
  }

  /// <summary>A query over the in-memory store; its Expression starts at itself.</summary>
  internal sealed class Queryable<T> : IOrderedQueryable<T>, IQueryRoot
  {
    private readonly IEnumerable<T> source;

    public Type ElementType => typeof(T);

    public Expression Expression { get; }

    public IQueryProvider Provider { get; }

    object IQueryRoot.Source => source;

    internal Queryable(QueryProvider provider, IEnumerable<T> source)
    {
      Provider = provider;
      this.source = source;
      Expression = Expression.Constant(this);
    }

    internal Queryable(QueryProvider provider, Expression expression)
    {
      Provider = provider;
      Expression = expression;
    }

    public IEnumerator<T> GetEnumerator()
    {
      if (source != null && Expression is ConstantExpression)
        return source.GetEnumerator();
      return Provider.Execute<IEnumerable<T>>(Expression).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
