// Stands in for Lanlafen.Core: scopes with an ambient context, argument checks and collection helpers.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Lanlafen.Core
{
  /// <summary>Makes a context the current one of its type until the scope is disposed; scopes nest.</summary>
  public class Scope<TContext> : IDisposable where TContext : class
  {
    private static readonly AsyncLocal<Scope<TContext>> current = new AsyncLocal<Scope<TContext>>();
    private readonly Scope<TContext> outer;
    private bool disposed;

    public static Scope<TContext> CurrentScope => current.Value;

    public static TContext CurrentContext => current.Value?.Context;

    public TContext Context { get; }

    public Scope(TContext context)
    {
      Context = context;
      outer = current.Value;
      current.Value = this;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposed)
        return;
      disposed = true;
      if (ReferenceEquals(current.Value, this))
        current.Value = outer;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  public static class ArgumentValidator
  {
    public static void EnsureArgumentNotNull(object value, string parameterName)
    {
      if (value == null)
        throw new ArgumentNullException(parameterName);
    }
  }

  public static class EnumerableExtensions
  {
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
      foreach (var item in source)
        action(item);
    }
  }
}
