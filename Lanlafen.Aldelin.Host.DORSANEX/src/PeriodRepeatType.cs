/*
 * Repeat units ordered from Second to Month, with No at zero.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum PeriodRepeatType
{
	No = 0,
	Second = 1,
	Minute = 2,
	Hour = 3,
	Day = 4,
	Week = 5,
	Month = 6,
}
