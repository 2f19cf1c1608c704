using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// UnassignedById and End stay null while the master is still assigned.
/// </summary>
[JsonExcludeTypeInfo]
public class MasterRegistrationDto
{
  public long Id { get; set; }
  public long MasterId { get; set; }
  public string MasterDisplayName { get; set; }
  public long AssignedById { get; set; }
  public long? UnassignedById { get; set; }
  public long EquipmentId { get; set; }
  /// <summary>
  /// Start time in UTC
  /// </summary>
  public DateTimeOffset Start { get; set; }
  /// <summary>
  /// End time in UTC
  /// </summary>
  public DateTimeOffset? End { get; set; }
}
