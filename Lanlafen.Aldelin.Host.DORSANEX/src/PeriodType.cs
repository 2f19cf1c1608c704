/*
 * Period presets numbered from zero to six, with Day as the default.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum PeriodType
{
	Day = 0,
	Week = 1,
	WorkingWeek = 2,
	Month = 3,
	LastNHours = 4,
	LastNDays = 5,
	Yesterday = 6,
}
