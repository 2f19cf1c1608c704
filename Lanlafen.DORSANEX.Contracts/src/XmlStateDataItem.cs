using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет элемент данных в XML-формате настроек.
/// </summary>
[XmlType("dataItem")]
public class XmlStateDataItem
{
	/// <summary>
	/// Идентификатор элемента данных.
	/// </summary>
	[XmlAttribute("descriptorName")]
	public string DescriptorName { get; set; }

	/// <summary>
	/// Формула элемента данных (C#-формат).
	/// </summary>
	[XmlAttribute("formula")]
	public string Formula { get; set; }

	/// <summary>
	/// Snapshot item the data item reads.
	/// </summary>
	[XmlElement("snapshotItem")]
	public XmlSnapshotItem SnapshotItem { get; set; }
}
