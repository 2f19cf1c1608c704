/*
 * Carries the full settings of one piece of equipment to a SignalR client.
 * EquipmentSettingsSubscription fills every property from the EquipmentModel property of the same
 * name, so a new setting added here needs a matching assignment there.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentSettingsChangedResponse {
  public long Id { get; set; }
  public long DepartmentId { get; set; }
  public string DepartmentName { get; set; }
  /// <summary>
  /// Marked required, so any object initializer that builds a response must set it; the other
  /// properties take their defaults when left out.
  /// </summary>
  public required string Name { get; set; }
  public string Model { get; set; }
  public string InventoryNumber { get; set; }
  public string Description { get; set; }
  /// <summary>
  /// EquipmentGroupIds is an array, while EquipmentGroupNames is a single string; both are passed
  /// through from the model unchanged.
  /// </summary>
  public long[] EquipmentGroupIds { get; set; }
  public string EquipmentGroupNames { get; set; }
  public Guid DriverIdentifier { get; set; }
  public long ServerId { get; set; }
  public string ServerName { get; set; }
  public string Driverinfo { get; set; }
  public int MainChannel { get; set; }
  public ReleaseCountingType ReleaseCountingType { get; set; }
  public ParseNcDataType ParseNcDataType { get; set; }
  public NcSystemNameFormatType NcSystemNameFormatType { get; set; }
  public int ReleaseDiscreteness { get; set; }
  public decimal NormativeReleaseDiscreteness { get; set; }
  public ReleaseQualityMark ReleaseQualityMark { get; set; }
  public string StaffRoles { get; set; }
  /// <summary>
  /// Nullable, unlike the other ids, so an absent value reaches the client as null rather than
  /// zero.
  /// </summary>
  public long? ThreeDModelId { get; set; }
  public string ThreeDModelName { get; set; }
  public int[] IgnoredInSummaryStateChannels { get; set; }
  public bool ForemanMustConfirmIncompleteJobClose { get; set; }
  public bool ForemanMustConfirmDisorderedJobStart { get; set; }
  public bool AllowMultipleTasksSimultaneously { get; set; }
  public bool ProhibitedJobStartWhenAnotherJobIsSuspended { get; set; }
  public bool AllowMultiplePersonalShifts { get; set; }
  public bool AllowMultipleForemanShifts { get; set; }
  public bool UseMachineStatisticsOutput { get; set; }
  public CounterIncrementType CounterIncrementType { get; set; }
  public string Manufacturer { get; set; }
  public string ControlSystem { get; set; }
  public bool SpecifyChannelNumberOnJobStart { get; set; }
  /// <summary>
  /// This group of properties is assigned first in the subscription's initializer; that order has
  /// no effect on the result.
  /// </summary>
  public long[] GroupIds { get; set; }
  public bool Inherit { get; set; }
  public bool AvailableToAll { get; set; }
  public string Groups { get; set; }
  public string InheritedGroups { get; set; }
  public bool InheritedAvailableToAll { get; set; }
}
