using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет поставщика значений состояния драйвера в XML-формате настроек.
/// </summary>
[XmlType("stateProvider")]
public class XmlStateProvider
{
	/// <summary>
	/// Тип поставщика.
	/// </summary>
	[XmlAttribute("providerType")]
	public StateProviderType Type { get; set; }

	/// <summary>
	/// Расширение провайдера для провайдера типа "Simple".
	/// </summary>
	[XmlElement("stateSimpleProvider")]
	public XmlSimpleStateProvider SimpleExtension { get; set; }

	/// <summary>
	/// Расширение провайдера для провайдера типа "Script".
	/// </summary>
	[XmlElement("stateScriptProvider")]
	public XmlCSharpScript ScriptExtension { get; set; }
}
