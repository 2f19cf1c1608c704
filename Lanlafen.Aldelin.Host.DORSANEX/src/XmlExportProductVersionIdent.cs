using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Представление идентификатора для продукта (без id) для xml-экспорта
/// </summary>
[XmlType("productVersionIdent")]
public class XmlExportProductVersionIdent
{
    /// <summary>
    /// The attribute names must stay the same as in XmlTechnologyProductVersionIdent, which reads
    /// the same "productVersionIdent" element on import.
    /// </summary>
    [XmlAttribute("productCode")]
    public string ProductCode { get; set; }

    [XmlAttribute("versionNumber")]
    public int VersionNumber { get; set; }
}
