using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Трансформация OPC ua программы.
/// </summary>
[XmlType("opcUaProgramRenameByScript")]
public class XmlProgramTransformByScript
{
	/// <summary>
	/// C# скрипт.
	/// </summary>
	[XmlElement("content")]
	public XmlCSharpScript Content { get; set; }
}
