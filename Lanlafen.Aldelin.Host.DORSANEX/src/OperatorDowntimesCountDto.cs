/*
 * Holds two downtime counts: one for the last hour and one for today.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class OperatorDowntimesCountDto
  {
    public int LastHour { get; set; }
    public int Today { get; set; }
  }
}
