/*
 * Base for exported devices, writing number and name as attributes; a null name leaves the
 * attribute out.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("device")]
public class DeviceExport
{
    #region XML Properties

    [XmlAttribute("number")]
    public int Number { get; set; }

    [XmlAttribute("name")]
    public string? Name { get; set; }

    #endregion
}
