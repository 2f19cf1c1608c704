/*
 * A timed period with a start, optional end, duration and out-of-period flag.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PeriodStatModel
{
	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }

	public TimeSpan Duration { get; set; }

	public bool IsOutOfPeriod { get; set; }
}
