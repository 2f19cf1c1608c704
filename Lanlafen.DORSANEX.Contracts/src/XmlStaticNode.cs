using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет статический узел устройства OPC-UA.
/// </summary>
[XmlType("opcUaStaticNode")]
public class XmlStaticNode
{
	/// <summary>
	/// Путь к узлу.
	/// </summary>
	[XmlElement("Route")]
	public string Route { get; set; }
}
