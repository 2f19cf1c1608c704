/*
 * Forms the root record of a finished NC program export. It ties together equipment, product,
 * control program, production confirmations, jobs, errors and per-device axis, spindle and channel
 * data. The identifier is held as a Guid in an ignored property and exposed to the serializer as a
 * string. Each list is optional and serializes as a wrapper element with one named child per item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("ncProgramFinished")]
public class NcProgramFinishedExport
{
    #region XML Properties

    /// <summary>
    /// Null or empty text yields Guid.Empty; malformed text makes Guid.Parse throw FormatException
    /// during deserialization.
    /// </summary>
    [XmlElement("identifier")]
    public string Identifier
    {
        get => IdentifierValue.ToString();
        set => IdentifierValue = string.IsNullOrEmpty(value) ? Guid.Empty : Guid.Parse(value);
    }

    /// <summary>
    /// Starts as null despite the non-nullable type; the element is not marked nullable, so a null
    /// value is simply omitted from the XML.
    /// </summary>
    [XmlElement("equipment")]
    public EquipmentExport Equipment { get; set; } = default!;

    [XmlElement("product", IsNullable = true)]
    public ProductExport? Product { get; set; }

    [XmlElement("channel")]
    public int Channel { get; set; }

    [XmlElement("controlProgram", IsNullable = true)]
    public ControlProgramExport? ControlProgram { get; set; }

    [XmlArray("productionConfirms", IsNullable = true)]
    [XmlArrayItem(typeof(ProductionConfirmExport), ElementName = "productionConfirm")]
    public List<ProductionConfirmExport>? ProductionConfirms { get; set; }

    [XmlArray("jobs", IsNullable = true)]
    [XmlArrayItem(typeof(JobExport), ElementName = "job")]
    public List<JobExport>? Jobs { get; set; }

    [XmlArray("errors", IsNullable = true)]
    [XmlArrayItem(typeof(MessageExport), ElementName = "error")]
    public List<MessageExport>? Errors { get; set; }

    [XmlArray("axes", IsNullable = true)]
    [XmlArrayItem(typeof(AxisExport), ElementName = "axis")]
    public List<AxisExport>? Axes { get; set; }

    [XmlArray("spindles", IsNullable = true)]
    [XmlArrayItem(typeof(SpindleExport), ElementName = "spindle")]
    public List<SpindleExport>? Spindles { get; set; }

    [XmlArray("channels", IsNullable = true)]
    [XmlArrayItem(typeof(ChannelExport), ElementName = "channel")]
    public List<ChannelExport>? Channels { get; set; }

    #endregion
    #region XML Ignore

    [XmlIgnore]
    public Guid IdentifierValue { get; set; }

    #endregion
}
