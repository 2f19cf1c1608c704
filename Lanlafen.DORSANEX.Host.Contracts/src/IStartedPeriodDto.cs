/*
 * Contract for cloneable objects that expose a start time and an end time.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public interface IStartedPeriodDto : ICloneable
{
	public DateTimeOffset StartTime { get; set; }
	public DateTimeOffset EndTime { get; set; }
}
