/*
 * Describes one channel for XML export: the number and name attributes come from DeviceExport, and
 * three optional min/max/average statistics plus a downtime list become child elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("channel")]
public class ChannelExport : DeviceExport
{
    #region XML Properties

    [XmlElement("feedrate", IsNullable = true)]
    public MinMaxAverageExport? Feedrate { get; set; }

    [XmlElement("feedrateOverride", IsNullable = true)]
    public MinMaxAverageExport? FeedrateOverride { get; set; }

    [XmlElement("rapidTraverseOverride", IsNullable = true)]
    public MinMaxAverageExport? RapidTraverseOverride { get; set; }

    /// <summary>
    /// A null list writes a nil downtimes element; otherwise each entry is wrapped in its own
    /// downtime element.
    /// </summary>
    [XmlArray("downtimes", IsNullable = true)]
    [XmlArrayItem(typeof(DowntimeExport), ElementName = "downtime")]
    public List<DowntimeExport>? Donwtimes { get; set; }

    #endregion
}
