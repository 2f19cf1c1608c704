/*
 * XML root wrapping a single downtime element. Empty returns one lazily created shared instance
 * with no downtime, so callers must not modify it.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("root", Namespace = "http://vendor.example/dorsanex/downtime")]
  public class XmlDowntimeExportRoot
  {
    private static XmlDowntimeExportRoot empty;
    
    [XmlElement("downtime", typeof(XmlDowntimeExport))]
    public XmlDowntimeExport Downtime { get; set; }
    
    public static XmlDowntimeExportRoot Empty => empty ??= new XmlDowntimeExportRoot();
  }
}
