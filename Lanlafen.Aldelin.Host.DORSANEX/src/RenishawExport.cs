/*
 * Holds a serial number and a list of numbered measurements for export, plus two identifiers: its
 * own and one named after a finished NC program record. Both are stored as Guids in ignored
 * properties and exposed as strings for serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("renishaw")]
public class RenishawExport
{
    #region XML Properties

    [XmlElement("identifier")]
    public string Identifier
    {
        get => IdentifierValue.ToString();
        set => IdentifierValue = string.IsNullOrEmpty(value) ? Guid.Empty : Guid.Parse(value);
    }

    /// <summary>
    /// Null or empty text maps to Guid.Empty; malformed text throws FormatException from
    /// Guid.Parse.
    /// </summary>
    [XmlElement("ncProgramFinishedIdentifier")]
    public string NcProgramFinishedIdentifier
    {
        get => NcProgramFinishedIdentifierValue.ToString();
        set => NcProgramFinishedIdentifierValue = string.IsNullOrEmpty(value) ? Guid.Empty : Guid.Parse(value);
    }

    [XmlElement("serialNumber")]
    public long SerialNumber { get; set; }

    [XmlArray("measurements", IsNullable = true)]
    [XmlArrayItem(typeof(RenishawMeasurementExport), ElementName = "measurement")]
    public List<RenishawMeasurementExport>? Measurements { get; set; }

    #endregion
    #region XML Ignore

    [XmlIgnore]
    public Guid IdentifierValue { get; set; }

    [XmlIgnore]
    public Guid NcProgramFinishedIdentifierValue { get; set; }

    #endregion
}
