/*
 * Holds the resolved driver-state entries together with the SkipRepeatedStates flag from the
 * source configuration.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ExternalDriversStatesConfigurationExtended
{
  /// <summary>
  /// A null states array throws; an empty array is accepted.
  /// </summary>
  public ExternalDriversStatesConfigurationExtended(ExternalDriverStateExtended[] states, bool skipRepeatedStates)
  {
    ArgumentNullException.ThrowIfNull(states);
    SkipRepeatedStates = skipRepeatedStates;
    States = states;
  }

  public ExternalDriverStateExtended[] States { get; }

  public bool SkipRepeatedStates { get; }
}
