using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Данные для графика состояний станков
	/// </summary>
	public class ExtendedStateBarChartData
	{
		/// <summary>
		/// Данные по оборудованиям
		/// </summary>
		public List<ExtendedStateBarChartEquipmentData> EquipmentDatas { get; private set; }

		/// <summary>
		/// Данные по названиям причин и их хексовым цветам
		/// </summary>
		public Dictionary<long, Tuple<string, string>> ReasonNamesAndColors { get; private set; }

		/// <summary>
		/// Идентификатор причины по умолчанию
		/// </summary>
		public long DefaultReasonId { get; private set; }

		/// <summary>Конструктор</summary>
		/// <param name="defaultReasonId">Идентификатор причины по умолчанию</param>
		public ExtendedStateBarChartData(long defaultReasonId)
		{
			// Both collections start empty rather than null, so callers can add to them directly.
			EquipmentDatas = new List<ExtendedStateBarChartEquipmentData>();
			// The key is a reason id, and the tuple holds the reason's name and its hex color.
			ReasonNamesAndColors = new Dictionary<long, Tuple<string, string>>();
			DefaultReasonId = defaultReasonId;
		}
	}
}
