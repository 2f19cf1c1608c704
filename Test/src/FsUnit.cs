/*
 * Exposes shared NUnit constraint instances through static properties and builds an F# identity
 * function value for tests. Each constraint is created once, and its property returns that same
 * object on every call, so all callers share one instance of each kind.
 */
using System;
using Microsoft.FSharp.Core;
using NUnit.Framework.Constraints;

public static class FsUnit
{
  /// <summary>
  /// Set up during type initialization; the six properties below only read these fields and never
  /// replace them.
  /// </summary>
  private static readonly NullConstraint NullCheck = new NullConstraint();
  private static readonly EmptyConstraint EmptyCheck = new EmptyConstraint();
  private static readonly EmptyStringConstraint EmptyStringCheck = new EmptyStringConstraint();
  private static readonly NullOrEmptyStringConstraint NullOrEmptyStringCheck = new NullOrEmptyStringConstraint();
  private static readonly TrueConstraint TrueCheck = new TrueConstraint();
  private static readonly FalseConstraint FalseCheck = new FalseConstraint();

  /// <summary>
  /// Each call allocates a new IdentityFunction, which F# code can call like any other function; it
  /// hands back its argument unchanged.
  /// </summary>
  public static FSharpFunc<T, T> Identity<T>()
  {
    return new IdentityFunction<T>();
  }

  public static NullConstraint Null
  {
    get { return NullCheck; }
  }

  public static EmptyConstraint Empty
  {
    get { return EmptyCheck; }
  }

  public static EmptyStringConstraint EmptyString
  {
    get { return EmptyStringCheck; }
  }

  public static NullOrEmptyStringConstraint NullOrEmptyString
  {
    get { return NullOrEmptyStringCheck; }
  }

  public static TrueConstraint True
  {
    get { return TrueCheck; }
  }

  public static FalseConstraint False
  {
    get { return FalseCheck; }
  }

  [Serializable]
  internal class IdentityFunction<T> : FSharpFunc<T, T>
  {
    internal IdentityFunction()
    {
    }

    public override T Invoke(T value)
    {
      return value;
    }
  }
}
