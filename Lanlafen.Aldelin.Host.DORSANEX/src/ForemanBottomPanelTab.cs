namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The foreman's bottom-panel tabs, one for each ShowForeman...InBottomPanel setting; the default
/// tab setting picks one of them.
/// </summary>
public enum ForemanBottomPanelTab
{
	WorkCenters = 0,
	Operators = 1,
	Jobs = 2,
	Tickets = 3,
	Downtimes = 4,
	Requests = 5,
}
