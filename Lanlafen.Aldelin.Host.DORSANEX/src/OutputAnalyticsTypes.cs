/*
 * Enums for output analytics: the data source, filter, grouping and analytic type; the filter enum
 * starts at one and the others start at zero.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum OutputAnalyticsDataType
{
	Machine = 0,
	Actual = 1,
	Planned = 2,
}

public enum OutputAnalyticsFilterType
{
	ShowStarts = 1,
	ShowCompletion = 2,
	ShowSubgroups = 3,
}

public enum OutputAnalyticsGroupBy
{
	None = 0,
	Shift = 1,
	Operator = 2,
}

public enum OutputAnalyticsType
{
	None = 0,
	MachineData = 1,
	ActualByJobs = 2,
}
