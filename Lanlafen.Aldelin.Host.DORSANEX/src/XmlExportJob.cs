/*
 * Base XML shape of an exported job. XmlInclude lets XmlSerializer write maintenance and
 * production subtypes through this type. The creation time is stored as a string attribute.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System;
using System.Xml.Serialization;
using global::DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Host.Contracts;

[XmlInclude(typeof (XmlExportMaintenanceJob))]
[XmlInclude(typeof (XmlExportProductionJob))]
public class XmlExportJob
{
  [XmlAttribute("job-id")]
  public long Id { get; set; }

  [XmlAttribute("external-job-identifier")]
  public string ExternalJobIdentifier { get; set; }

  [XmlElement("equipment", IsNullable = false)]
  public XmlExportEquipment Equipment { get; set; }

  [XmlElement("job-created-by")]
  public XmlExportOperator CreatedBy { get; set; }

  [XmlAttribute("job-created-on")]
  public string CreatedOnStr { get; set; }

  /// <summary>
  /// Converts through the string on every get and set, so a value that is set is read back after a
  /// round trip through the serialized form.
  /// </summary>
  [XmlIgnore]
  public DateTimeOffset CreatedOn
  {
    get { return XmlDateTimeOffsetHelper.Deserialize(CreatedOnStr); }
    set { CreatedOnStr = XmlDateTimeOffsetHelper.Serialize(value); }
  }

  [XmlAttribute("job-status")]
  public JobStatus JobStatus { get; set; }

  [XmlAttribute("job-secondary-status")]
  public SecondaryJobStatus SecondaryStatus { get; set; }

  [XmlAttribute("job-comment")]
  public string Comment { get; set; }
}
