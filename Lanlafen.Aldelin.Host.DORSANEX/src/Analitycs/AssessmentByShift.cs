/*
 * Data shapes for a per-shift downtime assessment. A DowntimeReasonAssessmentModel names one
 * department and one piece of equipment and holds one AssessmentByShift per shift. Each shift
 * splits its time into production and downtime. Its downtime reasons are grouped into
 * technological, emergency and order lists, next to the machine refill jobs.
 */
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
	public class AssessmentByShift
	{
		public string ShiftName { get; set; }

		public TimeSpan TotalDuration { get; set; }

		public TimeSpan ProductionDuration { get; set; }

		public TimeSpan DowntimeDuration { get; set; }
		public TimeSpan AnotherDowntimesDuration { get; set; }


		/// <summary>
		/// These lists start as empty objects rather than null, so callers can add reasons and read
		/// TotalDuration right after construction.
		/// </summary>
		public DowntimeReasonsInfoList TechnologicalDowntimes { get; set; } = new();

		public DowntimeReasonsInfoList EmergencyDowntimes { get; set; } = new();

		public DowntimeReasonsInfoList OrderDowntimes { get; set; } = new();

		public MachineRefillOrderInfo[] MachineRefills { get; set; } = Array.Empty<MachineRefillOrderInfo>();
	}

	public class DowntimeReasonAssessmentModel
	{
		public long DepartmentId { get; set; }

		public string DepartmentName { get; set; }

		public long EquipmentId { get; set; }

		public string EquipmentName { get; set; }

		public AssessmentByShift[] AssessmentByShifts { get; set; }
	}

	public class DowntimeReasonsInfoList
	{
		/// <summary>
		/// Computed on every read from Reasons and never stored, so it follows any change made to
		/// the list.
		/// </summary>
		public TimeSpan TotalDuration => Reasons.Sum(x => x.ReasonDuration);

		public List<ReasonDurationData> Reasons { get; }

		public DowntimeReasonsInfoList()
		{
			Reasons = new List<ReasonDurationData>();
		}
	}

	public class MachineRefillOrderInfo
	{
		public long JobId { get; set; }

		public string JobName { get; set; }

		public TimeSpan Duration { get; set; }

		public DateTimeOffset Start { get; set; }

		public DateTimeOffset End { get; set; }
	}

}
