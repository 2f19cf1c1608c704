/*
 * Carries the work center ids from a foreman shift change; the collection is required.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ForemanShiftChangedResponse {
  public required IReadOnlyCollection<long> WorkCenterIds  { get; set; }
}
