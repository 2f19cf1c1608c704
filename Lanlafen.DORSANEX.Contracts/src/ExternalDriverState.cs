/*
 * Immutable record that links a driver state and its driver by Guid, both required, with optional
 * key and prefix strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanlafen.DORSANEX.Contracts;

public record ExternalDriverState
{
  public required Guid DriverState { get; init; }
  
  public required Guid Driver { get; init; }
  
  public string Key { get; init; }
  
  public string Prefix { get; init; }
}
