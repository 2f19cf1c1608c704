using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Тип анализа загрузки.
/// </summary>
[DataContract]
public enum WorkloadType
{
	/// <summary>
	/// Время выполнения производственных работ.
	/// </summary>
	[EnumMember]
	Production = 1,

	/// <summary>
	/// Время выполнения ТО.
	/// </summary>
	[EnumMember]
	TechnicalMaintenance = 2,
}
