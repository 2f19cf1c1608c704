using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Tolerance for overtime and undertime, built from a percentage of the planned time and a
	/// fixed number of seconds.
	/// </summary>
	public class OvertimeRule
	{
		/// <summary>
		/// Reads the nullable settings with .Value, so a missing setting throws here rather than
		/// falling back to a default.
		/// </summary>
		public static OvertimeRule Create(DorsanexSettings settings)
		{
			var result = new OvertimeRule()
			{
				Condition = settings.OvertimeCondition.Value,
				OvertimePercent = settings.OvertimePercent.Value,
				OvertimeSeconds = settings.OvertimeDuration.Value
            };

			return result;
		}

        public long OvertimePercent { get; set; }

		public long OvertimeSeconds { get; set; }

		public OvertimeConditionType Condition { get; set; }

		/// <summary>
		/// Рассчитывает допустимое требуемой длительностью количество секунд сверхурочной работы/простоя
		/// </summary>
		public double GetExcessSeconds(TimeSpan plannedDuration)
		{
			// Percentage part of the tolerance, e.g. 3600 s planned at 10 percent gives 360 s.
			double percentCondition = ((double)plannedDuration.TotalSeconds) * OvertimePercent * 0.01d;

			// With All, the larger part wins: 360 s against 600 s gives 600 s. Any other
			// condition takes the smaller part, 360 s.
			return Condition == OvertimeConditionType.All ? Math.Max(percentCondition, OvertimeSeconds) : Math.Min(percentCondition, OvertimeSeconds);
		}
	}
}
