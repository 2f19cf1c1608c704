using System.Xml.Serialization;
namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
///     Root element for machine's magazine status.
/// </summary>
[XmlRoot("magazine")]
public class XmlMagazineEvents
{
    /// <summary>
    ///     Properties of a tool.
    /// </summary>
    [XmlElement("tool")]
    public XmlToolEvent[] Places { get; set; }
}

/// <summary>
///     Properties of a tool.
/// </summary>
[XmlType("tool")]
public class XmlToolEvent
{
    /// <summary>
    ///     Driver-specific device number.
    /// </summary>
    [XmlAttribute("dev")]
    public int DeviceNumber { get; set; }

    /// <summary>
    ///     Magazine number.
    /// </summary>
    [XmlAttribute("mag")]
    public int MagazineNumber { get; set; }

    /// <summary>
    ///     Place number.
    /// </summary>
    [XmlAttribute("place")]
    public int PlaceNumber { get; set; }

    /// <summary>
    ///     Tool nubmer.
    /// </summary>
    [XmlAttribute("tNum")]
    public int ToolNumber { get; set; }

    /// <summary>
    ///     Tool id.
    /// </summary>
    [XmlAttribute("tId")]
    public string ToolId { get; set; }

    /// <summary>
    ///     State of tool.
    /// </summary>
    [XmlAttribute("state")]
    public int State { get; set; }

    /// <summary>
    ///     Properties of an edge.
    /// </summary>
    [XmlElement("edge")]
    public XmlToolEdgeEvent[] Edges { get; set; }
}

/// <summary>
///     Properties of an edge.
/// </summary>
[XmlType("edge")]
public class XmlToolEdgeEvent
{
    /// <summary>
    ///     Edge number.
    /// </summary>
    [XmlAttribute("num")]
    public int Number { get; set; }

    /// <summary>
    ///     Edge type.
    /// </summary>
    [XmlAttribute("type")]
    public int Type { get; set; }

    /// <summary>
    ///     Edge program.
    /// </summary>
    [XmlAttribute("p")]
    public string P { get; set; }

    /// <summary>
    ///     Properties of an edge monitoring.
    /// </summary>
    [XmlElement("mon")]
    public XmlToolEdgeMonitoringEvent[] Monitoring { get; set; }
}

/// <summary>
///     Properties of an edge monitoring.
/// </summary>
[XmlType("mon")]
public class XmlToolEdgeMonitoringEvent
{
    /// <summary>
    ///     Monitoring type.
    /// </summary>
    [XmlAttribute("type")]
    public int Type { get; set; }

    /// <summary>
    ///     Pre-warning limit of monitored value.
    /// </summary>
    [XmlAttribute("warn")]
    public double PreWarning { get; set; }

    /// <summary>
    ///     Current/remaining monitored value.
    /// </summary>
    [XmlAttribute("cur")]
    public double Remaining { get; set; }

    /// <summary>
    ///     Desired/maximum monitored value.
    /// </summary>
    [XmlAttribute("max")]
    public double Desired { get; set; }
}
