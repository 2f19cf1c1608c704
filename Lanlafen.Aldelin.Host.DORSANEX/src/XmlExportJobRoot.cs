/*
 * Describes the XML shape of job export messages for XmlSerializer. A document has one root
 * element in the job export namespace holding a single job event. The serializer names that child
 * after the runtime type of the stored event object. Start and suspend events nest the job as
 * either a maintenance or a production job element. Dates and durations are kept in string
 * attributes, and XmlIgnore wrapper properties convert them through helper classes, so code works
 * with typed values while only the text reaches the XML.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The namespace is the same constant the export validator checks against, so the two stay in
  /// step.
  /// </summary>
  [XmlRoot("root", Namespace = JobExportConstants.Xmlns)]
  public class XmlExportJobRoot
  {
    /// <summary>
    /// Each attribute pairs an element name with a concrete type. On writing, the serializer picks
    /// the name from the runtime type of JobExport; on reading, the element name decides which type
    /// is created. A runtime type not listed here makes serialization fail.
    /// </summary>
    [XmlElement("jobStart", typeof(XmlExportJobStart))]
    [XmlElement("jobEnd", typeof(XmlExportJobEnd))]
    [XmlElement("jobDetail", typeof(XmlExportJobDetail))]
    [XmlElement("jobProductionConfirm", typeof(XmlExportJobProductionConfirm))]
    [XmlElement("jobOvertime", typeof(XmlExportJobOvertime))]
    [XmlElement("jobSuspends", typeof(XmlExportJobSuspends))]
    [XmlElement("jobPostpone", typeof(XmlExportJobPostpone))]
    [XmlElement("jobRemove", typeof(XmlExportJobRemove))]
    public XmlExportJobBase JobExport { get; set; }
  }

  /// <summary>
  /// Inside the root this element is written as jobStart, because the element name comes from the
  /// root property; the XmlType name only names the schema type.
  /// </summary>
  [XmlType("orderStart")]
  public class XmlExportJobStart: XmlExportJobBase
  {
    [XmlElement("maintenanceJob", typeof(XmlExportMaintenanceJob))]
    [XmlElement("productionJob", typeof(XmlExportProductionJob))]
    public XmlExportJob Job { get; set; }

    /// <summary>
    /// With IsNullable false, a null StartInfo is left out instead of being written as a nil
    /// element.
    /// </summary>
    [XmlElement("start-info", IsNullable = false)]
    public XmlExportJobStartInfo StartInfo { get; set; }
  }

  [XmlType("start-info")]
  public class XmlExportJobStartInfo
  {
    [XmlElement("operator", IsNullable = false)]
    public XmlExportOperator Operator { get; set; }

    [XmlElement("startTime", IsNullable = false)]
    public XmlDateTimeOffset StartTime { get; set; }
  }

  [XmlType("jobSuspends")]
  public class XmlExportJobSuspends: XmlExportJobBase
  {
    [XmlElement("maintenanceJob", typeof(XmlExportMaintenanceJob))]
    [XmlElement("productionJob", typeof(XmlExportProductionJob))]
    public XmlExportJob Job { get; set; }

    /// <summary>
    /// All items go inside one suspends-info wrapper, each as a suspend-info element.
    /// </summary>
    [XmlArray("suspends-info")]
    [XmlArrayItem("suspend-info")]
    public XmlExportSuspendInfo[] Suspends { get; set; }
  }

  [XmlType("text")]
  public class XmlExportJobTextOperation: XmlExportJobOperationBase
  {
  }

  [XmlType("suspend-info")]
  public class XmlExportSuspendInfo
  {
    [XmlAttribute("start")]
    public string StartStr { get; set; }

    [XmlAttribute("end")]
    public string EndStr { get; set; }

    /// <summary>
    /// As a value-type attribute, the reason id is always written, and is 0 when unset.
    /// </summary>
    [XmlAttribute("suspend-reason-id")]
    public long ReasonId { get; set; }

    [XmlAttribute("suspend-reason-code")]
    public string ReasonCode { get; set; }

    [XmlAttribute("suspend-reason-name")]
    public string ReasonName { get; set; }

    /// <summary>
    /// The operator is a child element, unlike the other fields here, which are attributes.
    /// </summary>
    [XmlElement("operator")]
    public XmlExportOperator Operator { get; set; }

    [XmlAttribute("comment")]
    public string Comment { get; set; }

    /// <summary>
    /// Not serialized itself: the getter parses StartStr on every read and the setter replaces
    /// StartStr, so the two views always agree.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset Start
    {
      get => XmlDateTimeOffsetHelper.Deserialize(StartStr);
      set => StartStr = XmlDateTimeOffsetHelper.Serialize(value);
    }

    [XmlIgnore]
    public DateTimeOffset End
    {
      get => XmlDateTimeOffsetHelper.Deserialize(EndStr);
      set => EndStr = XmlDateTimeOffsetHelper.Serialize(value);
    }
  }

  [XmlType("technology-operation-overtime-info")]
  public class XmlExportTechnologyOperationOvertimeInfo
  {
    [XmlAttribute("start")]
    public string StartStr { get; set; }

    [XmlAttribute("end")]
    public string EndStr { get; set; }

    [XmlElement("startOperator")]
    public XmlExportOperator StartOperator { get; set; }

    [XmlElement("endOperator")]
    public XmlExportOperator EndOperator { get; set; }

    [XmlElement("technologyOperation")]
    public XmlExportTechnologyOperation TechnologyOperation { get; set; }

    [XmlAttribute("overtime-reason-id")]
    public long ReasonId { get; set; }

    [XmlAttribute("overtime-reason-code")]
    public string ReasonCode { get; set; }

    [XmlAttribute("overtime-reason-name")]
    public string ReasonName { get; set; }

    [XmlIgnore]
    public DateTimeOffset Start
    {
      get => XmlDateTimeOffsetHelper.Deserialize(StartStr);
      set => StartStr = XmlDateTimeOffsetHelper.Serialize(value);
    }

    [XmlIgnore]
    public DateTimeOffset End
    {
      get => XmlDateTimeOffsetHelper.Deserialize(EndStr);
      set => EndStr = XmlDateTimeOffsetHelper.Serialize(value);
    }
  }

  /// <summary>
  /// Количество в формате XML.
  /// </summary>
  [XmlType("quantity-info")]
  public class XmlJobQuantityInfo
  {
    /// <summary>
    /// A ready-made instance with all three counts at zero.
    /// </summary>
    public static readonly XmlJobQuantityInfo Empty = new XmlJobQuantityInfo
    {
      Accepted = decimal.Zero,
      Undefined = decimal.Zero,
      Rejected = decimal.Zero
    };

    /// <summary>
    /// Brack.
    /// </summary>
    [XmlAttribute("rejected")]
    public decimal Rejected { get; set; }


    /// <summary>
    /// Ok.
    /// </summary>
    [XmlAttribute("accepted")]
    public decimal Accepted { get; set; }


    /// <summary>
    /// Undefined.
    /// </summary>
    [XmlAttribute("undefined")]
    public decimal Undefined { get; set; }


    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create instances when reading.
    /// </summary>
    public XmlJobQuantityInfo() { }
  }

  [XmlType("reason-duration")]
  public class XmlOvertimeReasonDuration
  {
    [XmlAttribute("overtime-reason-id")]
    public long ReasonId { get; set; }

    [XmlAttribute("overtime-reason-code")]
    public string ReasonCode { get; set; }

    [XmlAttribute("overtime-reason-name")]
    public string ReasonName { get; set; }

    [XmlAttribute("overtime-reason-duration")]
    public string DurationStr
    {
      get;
      set;
    }

    /// <summary>
    /// Reading parses DurationStr and writing replaces it, so only the text form is serialized.
    /// </summary>
    [XmlIgnore]
    public TimeSpan Duration
    {
      get => XmlTimeSpanHelper.Deserialize(DurationStr);
      set => DurationStr = XmlTimeSpanHelper.Serialize(value);
    }
  }
}
