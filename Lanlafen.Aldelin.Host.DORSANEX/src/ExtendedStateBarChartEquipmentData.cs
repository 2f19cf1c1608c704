using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Данные по оборудованию
	/// </summary>
	public class ExtendedStateBarChartEquipmentData
	{
		/// <summary>
		/// Идентификатор оборудования
		/// </summary>
		public long EquipmentId { get; private set; }
		/// <summary>
		/// Название оборудования
		/// </summary>
		public string EquipmentName { get; private set; }
		/// <summary>
		/// Инвентарный номер оборудования
		/// </summary>
		public string InventoryNumber { get; private set; }
		/// <summary>
		/// Данные по состояниям и причинам в рамках текущего состояния
		/// </summary>
		public List<ExtendedStateBarChartStateData> StateDatas { get; } = new List<ExtendedStateBarChartStateData>();

		/// <summary>Конструктор</summary>
		public ExtendedStateBarChartEquipmentData(long equipmentId, string equipmentName, string inventoryNumber)
		{
			// StateDatas starts empty and has no setter, so the list instance stays the same for
			// the object's lifetime.
			EquipmentId = equipmentId;
			EquipmentName = equipmentName;
			InventoryNumber = inventoryNumber;
		}
	}

	/// <summary>
	/// Данные по причинам простоя
	/// </summary>
	public class ExtendedStateBarChartReasonData
	{
		/// <summary>
		/// Идентификатор причины простоя
		/// </summary>
		public long ReasonId { get; private set; }
		/// <summary>
		/// Длительность простоя
		/// </summary>
		public TimeSpan Duration { get; private set; }

		/// <summary>Конструктор</summary>
		public ExtendedStateBarChartReasonData(ReferenceBookReasonsOfDowntime reason, TimeSpan duration)
		{
			// Only the reason's id is kept, and reason must not be null.
			ReasonId = reason.Id;
			Duration = duration;
		}
	}

	/// <summary>
	/// Данные по состоянию
	/// </summary>
	public class ExtendedStateBarChartStateData
	{
		/// <summary>
		/// Состояние
		/// </summary>
		public MachineStateType State { get; set; }
		/// <summary>
		/// Вид состояния
		/// </summary>
		public StateCoverType? Type { get; set; }
		/// <summary>
		/// Длительность
		/// </summary>
		public TimeSpan Duration { get; set; }
		/// <summary>
		/// Причины простоя и соответствующие длительности
		/// </summary>
		public Dictionary<long, TimeSpan> ReasonDurations { get; set; }

		/// <summary>Конструктор</summary>
		public ExtendedStateBarChartStateData(StateCoverType type, TimeSpan duration)
		{
			// A cover-type entry is always recorded as SwitchedOn (the downtime state), with Type set. Reason durations
			// are then added per reason id.
			State = Lanlafen.DORSANEX.Contracts.MachineStateType.SwitchedOn;
			Duration = duration;
			Type = type;
			ReasonDurations = new Dictionary<long, TimeSpan>();
		}

		/// <summary>Конструктор</summary>
		public ExtendedStateBarChartStateData(MachineStateType state, TimeSpan duration)
		{
			// A plain state entry has Type null, which tells it apart from a cover-type entry.
			// ReasonDurations starts empty in both constructors.
			State = state;
			Duration = duration;
			Type = null;
			ReasonDurations = new Dictionary<long, TimeSpan>();
		}
	}
}
