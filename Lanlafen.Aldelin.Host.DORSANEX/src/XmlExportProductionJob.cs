/*
 * Production job for export: adds the order reference, lot, type and quantity as attributes, plus
 * technology, stage and product child elements.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

[XmlType("productionJob")]
public class XmlExportProductionJob : XmlExportJob
{
  /// <summary>
  /// Serialized as external-job, separate from the base class's external-job-identifier attribute.
  /// </summary>
  [XmlAttribute("external-job")]
  public string ExternalOrderReference { get; set; }

  [XmlAttribute("lot")]
  public string Lot { get; set; }

  [XmlAttribute("productionType")]
  public ProductionType ProductionType { get; set; }

  [XmlAttribute("quantity")]
  public decimal Quantity { get; set; }

  [XmlElement("technologyVersion")]
  public XmlExportTechnology TechnologyVersion { get; set; }

  [XmlElement("stage")]
  public XmlExportTechnologyStage TechnologyStage { get; set; }

  [XmlElement("product")]
  public XmlExportProduct Product { get; set; }

  [XmlElement("productVersion")]
  public XmlExportProductVersion ProductVersion { get; set; }
}
