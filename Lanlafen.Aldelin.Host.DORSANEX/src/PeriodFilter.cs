using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Базовый фильтр дат
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(NJsonSchema.NewtonsoftJson.Converters.JsonInheritanceConverter))]
	[System.Runtime.Serialization.KnownType(typeof(CustomDateFilter))]
	[System.Runtime.Serialization.KnownType(typeof(CustomPeriodFilter))]
	[System.Runtime.Serialization.KnownType(typeof(LastNFilter))]
	[System.Runtime.Serialization.KnownType(typeof(MinusNDaysWithTimeFilter))]
	[System.Runtime.Serialization.KnownType(typeof(RelativePeriodFilter))]
	[System.Runtime.Serialization.KnownType(typeof(ShiftFilter))]
	[System.Runtime.Serialization.KnownType(typeof(LastSelectedShiftFilter))]
	[System.Runtime.Serialization.KnownType(typeof(SimplePeriodFilter))]
	public abstract class BasePeriodFilter
	{
		/// <summary>
		/// Закрывающий период
		/// </summary>
		public FilterPeriodType PeriodType { get; set; }
	}

	/// <summary>
	/// Фильтр с определённой датой
	/// </summary>
	public class CustomDateFilter : BasePeriodFilter
	{
		/// <summary>
		/// Дата
		/// </summary>
		public DateTimeOffset Date { get; set; }
	}

	/// <summary>
	/// Фильтр с определённым периодом
	/// </summary>
	public class CustomPeriodFilter : BasePeriodFilter
	{
		/// <summary>
		/// Начало периода
		/// </summary>
		public DateTimeOffset DateFrom { get; set; }
		/// <summary>
		/// Конец периода
		/// </summary>
		public DateTimeOffset DateUntil { get; set; }
	}
}
