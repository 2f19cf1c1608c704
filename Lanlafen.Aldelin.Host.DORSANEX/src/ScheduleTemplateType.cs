/*
 * Schedule template kinds; Unknown, at zero, is marked IgnoreSelection, while Day and Week are
 * not.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ScheduleTemplateType
{
	[IgnoreSelection]
	Unknown = 0,
	Day = 1,
	Week = 2,
}
