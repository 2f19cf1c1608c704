/*
 * XML shape of a technology operation: the stage is a child element, and the name and duration are
 * attributes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System;
using System.Xml.Serialization;
using global::DORSANEX.Core.ImportExport;

[XmlType("technologyOperation")]
public class XmlExportTechnologyOperation
{
  [XmlElement("stage")]
  public XmlExportTechnologyStage StageName { get; set; }

  [XmlAttribute("name")]
  public string Name { get; set; }

  [XmlAttribute("duration")]
  public string DurationStr { get; set; }

  /// <summary>
  /// Parsed from the string on each read and written back as a string on each set.
  /// </summary>
  [XmlIgnore]
  public TimeSpan Duration
  {
    get { return XmlTimeSpanHelper.Deserialize(DurationStr); }
    set { DurationStr = XmlTimeSpanHelper.Serialize(value); }
  }
}
