using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Enum values appear in data contracts; keep the numbers fixed.
/// </summary>
[DataContract]
public enum WorkloadWithProductionAnalyticType
{
	/// <summary>
	/// Выполнение заказа вне графика.
	/// </summary>
	[EnumMember]
	OutOfSchedule = 0,

	/// <summary>
	/// Однократное выполнение заказа.
	/// </summary>
	[EnumMember]
	SingleOrder = 1,

	/// <summary>
	/// Одновременное выполнение заказов.
	/// </summary>
	[EnumMember]
	SimultaneousOrders = 2,
}
