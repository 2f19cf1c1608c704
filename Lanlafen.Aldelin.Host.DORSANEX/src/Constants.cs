namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Accumulated trigger zones as fractions of the limit: 0.90 threshold, 0.95 high, 1 critical,
	/// 0 none.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Превышение порога.
		/// </summary>
		public const double AccumulatedTriggerZoneHigh = 0.95;

		/// <summary>
		/// Срыв готовности.
		/// </summary>
		public const double AccumulatedTriggerZoneCritical = 1;

		/// <summary>
		/// Предел.
		/// </summary>
		public const double AccumulatedTriggerZoneThreshold = 0.90;

		/// <summary>
		/// Без предела.
		/// </summary>
		public const double AccumulatedTriggerZoneNone = 0;
	}
}
