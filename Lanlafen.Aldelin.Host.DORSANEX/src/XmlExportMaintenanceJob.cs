/*
 * Maintenance job for export: adds reason and maintenance type attributes under the XML type
 * maintenanceJob.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;

[XmlType("maintenanceJob")]
public class XmlExportMaintenanceJob : XmlExportJob
{
  [XmlAttribute("reason")]
  public string Reason { get; set; }

  [XmlAttribute("type")]
  public MaintenanceTypeXml Type { get; set; }
}
