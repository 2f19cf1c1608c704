using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Конфигурация преобразования программ на устройстве.
/// </summary>
[XmlType("opcUaProgramRenameConfig")]
public class XmlProgramTransformConfigExtension
{
	/// <summary>
	/// Конфигурация трансформации имени программы.
	/// </summary>
	[XmlElement("Script")]
	public XmlProgramTransformByScript RenameScript { get; set; }

	/// <summary>
	/// Конфигурация трансформации основного файла программы.
	/// </summary>
	[XmlElement("TransformScript")]
	public XmlProgramTransformByScript TransformScript { get; set; }
}
