namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The operator's bottom-panel tabs, one for each ShowOperator...InBottomPanel setting; the default
/// tab setting picks one of them.
/// </summary>
public enum OperatorBottomPanelTab
{
	WorkCenters = 0,
	ShiftDailyPlan = 1,
	AllJobs = 2,
	ActiveJobs = 3,
	Tickets = 4,
	Downtimes = 5,
	Indicators = 6,
}
