/*
 * Names eight cycle-analysis time periods, from month down to five minutes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum CycleAnalizeTimePeriod
{
	Month,
	Week,
	Day,
	Hour,
	Minute,
	Quarter,
	FifteenMinutes,
	FiveMinutes,
}
