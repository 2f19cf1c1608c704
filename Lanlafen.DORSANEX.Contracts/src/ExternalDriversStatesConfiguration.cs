/*
 * Immutable set of external driver state links plus a skip flag. States defaults to an empty array
 * when it is not set.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.DORSANEX.Contracts;

public record ExternalDriversStatesConfiguration
{
  public ExternalDriverState[] States { get; init; } = [];
  
  public bool SkipRepeatedStates { get; init; }
}
