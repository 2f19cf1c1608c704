/*
 * Gives the work-center schedule state change a fixed set of event-info values: the same state
 * name, an empty identifier, no end time, number zero and the DORSANEX device class. Only the
 * timestamp varies.
 */
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Contracts = Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	#region Scheduler signals
	[Title(nameof(Resources.Title_EquipmentShiftStarted))]
	[ForSignal(Name = "EquipmentShiftStarted")]
	[MakeTriggerWork]
	public partial class WorkCenterScheduleStateChanged : ILighweightEventInfo
	{
		public string StateName => "WorkCenterScheduleStateChanged";

		[Title(nameof(Resources.Title_EventIdentifier))]
		public Guid DriverStateIdentifier => Guid.Empty;

		[Title(nameof(Resources.Title_TimeStamp))]
		public DateTimeOffset TimeStamp => EventStartTime;

		[Title(nameof(Resources.Title_EndTime))]
		public DateTimeOffset? EventEndTime => null;

		[Title(nameof(Resources.Title_Number))]
		public int Number => 0;

		[Title(nameof(Resources.Title_Class))]
		public Contracts.DriverDeviceClass Class => DriverDeviceClass.DORSANEX;
	}
	#endregion
}
