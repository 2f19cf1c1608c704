/*
 * Represents one machine message for XML export, used as the error items of
 * NcProgramFinishedExport.
 */
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("message")]
public class MessageExport
{
    #region XML Properties

    /// <summary>
    /// Enum values such as Type and Class are written by member name, so a value with no named
    /// member makes serialization fail.
    /// </summary>
    [XmlElement("type")]
    public MachineMessageType Type { get; set; }

    [XmlElement("typeText", IsNullable = true)]
    public string? TypeText { get; set; }

    [XmlElement("code", IsNullable = true)]
    public string? Code { get; set; }

    [XmlElement("category", IsNullable = true)]
    public string? Category { get; set; }

    [XmlElement("text", IsNullable = true)]
    public string? Text { get; set; }

    [XmlElement("class")]
    public DriverDeviceClass Class { get; set; }

    [XmlElement("number")]
    public int Number { get; set; }
    #endregion
}
