using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// A server state in the XML settings: its identifier, its name and its items.
/// </summary>
[XmlType("state")]
public class XmlState
{
	[XmlAttribute("stateIdentifier")]
	public Guid StateIdentifier { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlArray("items")]
	[XmlArrayItem(typeof(XmlStateItem), ElementName = "item")]
	public XmlStateItem[] Items { get; set; }
}

/// <summary>
/// An item of a state, written as an element that carries only the item name.
/// </summary>
[XmlType("item")]
public class XmlStateItem
{
	[XmlAttribute("name")]
	public string Name { get; set; }
}
