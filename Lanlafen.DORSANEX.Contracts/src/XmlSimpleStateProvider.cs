using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет параметры настройки простого поставщика значений состояния драйвера в XML-формате настроек.
/// </summary>
[XmlType("stateSimpleProvider")]
public class XmlSimpleStateProvider
{
	/// <summary>
	/// Элементы данных.
	/// </summary>
	[XmlArray("dataItems")]
	[XmlArrayItem(typeof (XmlStateDataItem), ElementName = "dataItem")]
	public XmlStateDataItem[] DataItems { get; set; }
}
