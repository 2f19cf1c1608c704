/*
 * Pairs an optional reason with a duration attributed to it.
 */
namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

public class OvertimeReasonDuration
{
	public Reason? Reason { get; set; }

	public double Duration { get; set; }
}
