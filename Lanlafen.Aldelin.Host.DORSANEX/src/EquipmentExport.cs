/*
 * Identifies a piece of equipment in XML exports, such as the equipment element of
 * NcProgramFinishedExport.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("equipment")]
public class EquipmentExport
{
    #region XML Properties

    /// <summary>
    /// The long id is always written, while the string fields below emit an xsi:nil element when
    /// null instead of being omitted.
    /// </summary>
    [XmlElement("id")]
    public long Id { get; set; }
    [XmlElement("name", IsNullable = true)]
    public string? Name { get; set; }

    [XmlElement("model", IsNullable = true)]
    public string? Model { get; set; }

    [XmlElement("inventoryNumber", IsNullable = true)]
    public string? InventoryNumber { get; set; }

    [XmlElement("description", IsNullable = true)]
    public string? Description { get; set; }

    [XmlElement("group", IsNullable = true)]
    public string? Group { get; set; }

    [XmlElement("path", IsNullable = true)]
    public string? Path { get; set; }

    #endregion
}
