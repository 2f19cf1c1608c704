/*
 * Carries the work center ids and staff ids from one staff change event; both are required.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStaffChangedResponse {
  public required IReadOnlyCollection<long> WorkCenterIds { get; set; }
  public required IReadOnlyCollection<long> StaffIds { get; set; }
}
