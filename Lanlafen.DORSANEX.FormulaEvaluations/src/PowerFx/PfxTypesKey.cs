/*
 * Value-type key over a sequence of PfxType values, compared element by element, with the hash
 * computed once when built.
 */
#nullable enable
using System;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

public readonly struct PfxTypesKey : IEquatable<PfxTypesKey>
{
  private readonly PfxType[] types;
  private readonly int hashCode;

  /// <summary>
  /// Order matters: Number then String differs from String then Number.
  /// </summary>
  public bool Equals(PfxTypesKey otherKey)
    => types.AsSpan().SequenceEqual(otherKey.types);

  public override bool Equals(object? obj)
    => obj is PfxTypesKey key && Equals(key);

  public override int GetHashCode()
    => hashCode;

  public static bool operator ==(PfxTypesKey left, PfxTypesKey right)
    => left.Equals(right);

  public static bool operator !=(PfxTypesKey left, PfxTypesKey right)
    => !left.Equals(right);

  public PfxTypesKey(PfxType[] types)
  {
    // Cloning keeps later edits to the caller's array from changing equality or mismatching the
    // cached hash.
    this.types = (PfxType[]) types.Clone();
    var hc = new HashCode();
    foreach (var type in types)
      hc.Add(type);
    hashCode = hc.ToHashCode();
  }
}
