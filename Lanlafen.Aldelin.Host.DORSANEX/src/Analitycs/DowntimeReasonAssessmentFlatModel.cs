using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
	/// <summary>
	/// One row of the downtime reasons assessment table: an equipment's head row (all shifts summed) or one of its
	/// shift rows, repeated once per machine refill of that shift.
	/// </summary>
	public class DowntimeReasonAssessmentFlatModel
	{
		public bool IsHead { get; set; }

		public long DepartmentId { get; set; }

		public string DepartmentName { get; set; }

		public long EquipmentId { get; set; }

		public string EquipmentName { get; set; }

		/// <summary>Position of the shift in the equipment's assessment, from 1; 0 on the head row.</summary>
		public int ShiftIndex { get; set; }

		public string ShiftName { get; set; }

		public TimeSpan TotalDuration { get; set; }

		public TimeSpan ProductionDuration { get; set; }

		public TimeSpan DowntimeDuration { get; set; }

		public TimeSpan AnotherDowntimesDuration { get; set; }

		public TimeSpan TechnologicalTotalDuration { get; set; }

		public TimeSpan EmergencyTotalDuration { get; set; }

		public TimeSpan OrderTotalDuration { get; set; }

		public ReasonDurationData[] TechnologicalDowntimes { get; set; } = Array.Empty<ReasonDurationData>();

		public ReasonDurationData[] EmergencyDowntimes { get; set; } = Array.Empty<ReasonDurationData>();

		public ReasonDurationData[] OrderDowntimes { get; set; } = Array.Empty<ReasonDurationData>();

		public MachineRefillOrderFlatModel MachineRefill { get; set; }
	}

	public class MachineRefillOrderFlatModel
	{
		public string JobName { get; set; }

		public TimeSpan Duration { get; set; }

		public DateTimeOffset? Start { get; set; }

		public DateTimeOffset? End { get; set; }

		public MachineRefillOrderFlatModel()
		{
		}

		public MachineRefillOrderFlatModel(MachineRefillOrderInfo info)
		{
			JobName = info.JobName;
			Duration = info.Duration;
			Start = info.Start;
			End = info.End;
		}
	}
}
