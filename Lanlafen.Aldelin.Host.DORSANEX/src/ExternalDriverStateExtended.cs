/*
 * Pairs an external interface's driver-state entry with a short description of the matching
 * DORSANEX driver state.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Both constructor arguments are required, and a null throws ArgumentNullException.
/// </summary>
public class ExternalDriverStateExtended(ExternalDriverState externalConfiguration, DriverStateShortDescription description)
{
  public ExternalDriverState ExternalConfiguration { get; } = externalConfiguration ??
                                                              throw new ArgumentNullException(nameof(externalConfiguration));

  public DriverStateShortDescription Description { get; } = description ??
                                                            throw new ArgumentNullException(nameof(description));

  /// <summary>
  /// Used when the driver exists but the referenced state does not; the description wraps the
  /// driver.
  /// </summary>
  public static ExternalDriverStateExtended StateNotFound(ExternalDriverState externalConfiguration, DriverShortDescription description) =>
    new(externalConfiguration, DriverStateShortDescription.StateNotFound(description));

  /// <summary>
  /// Used when neither the state nor its driver exists, so a shared not-found description is used.
  /// </summary>
  public static ExternalDriverStateExtended DriverNotFound(ExternalDriverState externalConfiguration) =>
    new(externalConfiguration, DriverStateShortDescription.DriverNotFound);
}
