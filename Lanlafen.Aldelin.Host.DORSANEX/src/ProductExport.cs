/*
 * Describes the product made by a finished program. String fields write nil elements when null,
 * and Version, a plain int, is always written, as 0 when unset.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("product")]
public class ProductExport
{
    #region XML Properties

    [XmlElement("code", IsNullable = true)]
    public string? Code { get; set; }

    [XmlElement("name", IsNullable = true)]
    public string? Name { get; set; }

    [XmlElement("version")]
    public int Version { get; set; }

    [XmlElement("category", IsNullable = true)]
    public string? Category { get; set; }

    [XmlElement("type", IsNullable = true)]
    public string? Type { get; set; }

    #endregion
}
