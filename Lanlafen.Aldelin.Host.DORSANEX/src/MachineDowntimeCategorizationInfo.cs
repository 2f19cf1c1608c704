namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Информация о оборудованиях, их состояниях и причинах простоя
	/// </summary>
	public class MachineDowntimeCategorizationInfo
	{
		/// <summary>
		/// Rows with IsPreviousPeriod set belong to the comparison period, not the one requested.
		/// </summary>
		public string EquipmentName { get; set; }
		public long EquipmentId { get; set; }
		public ReferenceBookReasonsOfDowntimeData Reason{ get; set; }
		public int Count { get; set; }
		public double Duration { get; set; }
		public string Commentary { get; set; }
		public bool IsPreviousPeriod { get; set; }
	}
}
