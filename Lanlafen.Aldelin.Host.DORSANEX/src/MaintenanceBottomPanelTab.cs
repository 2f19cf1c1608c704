namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The maintenance bottom-panel tabs, one for each ShowMaintenance...InBottomPanel setting; the
/// default tab setting picks one of them.
/// </summary>
public enum MaintenanceBottomPanelTab
{
	Jobs = 0,
	Tickets = 1,
}
