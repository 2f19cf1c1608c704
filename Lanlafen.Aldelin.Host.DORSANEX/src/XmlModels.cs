/*
 * Defines the XML shapes that XmlSerializer writes for job exports. Each export document type
 * derives from XmlExportJobBase and is built from shared parts: start and end info, planned,
 * actual and difference durations, start, end and difference statistics triples, and lists of
 * operations. The attributes fix every element and attribute name. Where a property is typed as a
 * base class, pairs of XmlElement or XmlArrayItem attributes choose the element name from the
 * runtime type of the value. The classes only hold data; the only logic is the string conversion
 * in XmlExportJobOvertimeInfo.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Batch and quantity are written as attributes and the component as a child element.
  /// XmlSerializer writes the decimal in invariant form, so 2.5 becomes "2.5" whatever the current
  /// culture.
  /// </summary>
  [XmlType("consumedComponent")]
  public class XmlExportConsumedComponent
  {
    [XmlElement("component")]
    public ProductIdentXml Component { get; set; }

    [XmlAttribute("batch")]
    public string Batch { get; set; }

    [XmlAttribute("quantity")]
    public decimal Quantity { get; set; }
  }

  /// <summary>
  /// In a cycle the end info is the operation-level type, which carries no end status or secondary
  /// status, unlike the job-level end-info.
  /// </summary>
  [XmlType("cycle")]
  public class XmlExportJobCycle
  {
    /// <summary>
    /// Here and elsewhere, IsNullable = false means a null property is left out of the output
    /// instead of being written with xsi:nil.
    /// </summary>
    [XmlElement("start-info", IsNullable = false)]
    public XmlExportJobStartInfo StartInfo { get; set; }

    [XmlElement("end-info", IsNullable = false)]
    public XmlExportJobOperationEndInfo EndInfo { get; set; }

    [XmlElement("duration-info", IsNullable = false)]
    public XmlExportJobDurationInfo DurationInfo { get; set; }

    [XmlElement("equipment-statistics", IsNullable = false)]
    public XmlExportJobEquipmentStatistics EquipmentStatistics { get; set; }

    /// <summary>
    /// Each operation's element name follows its runtime type, so an XmlExportJobNcProgramOperation
    /// is written as &lt;ncProgram&gt;. A subtype that is not listed makes serialization throw
    /// InvalidOperationException. XmlExportJobPrepare and XmlExportJobFinal repeat the same four
    /// mappings, so a change here belongs in all three.
    /// </summary>
    [XmlArray("operations")]
    [XmlArrayItem("dataInput", typeof(XmlExportJobDataInputOperation))]
    [XmlArrayItem("text", typeof(XmlExportJobTextOperation))]
    [XmlArrayItem("ncProgram", typeof(XmlExportJobNcProgramOperation))]
    [XmlArrayItem("qualityControl", typeof(XmlExportJobQualityControlOperation))]
    public XmlExportJobOperationBase[] Operations { get; set; }
  }

  [XmlType("dataInput")]
  public class XmlExportJobDataInputOperation : XmlExportJobOperationBase
  {
    [XmlElement("data")]
    public XmlExportJobDataInputOperationData Data { get; set; }
  }

  [XmlType("data")]
  public class XmlExportJobDataInputOperationData
  {
    /// <summary>
    /// A null Items array leaves out &lt;items&gt; entirely, while an empty array writes an empty
    /// &lt;items/&gt; element.
    /// </summary>
    [XmlArray("items")]
    [XmlArrayItem("item")]
    public XmlExportJobDataInputOperationDataItem[] Items { get; set; }
  }

  [XmlType("item")]
  public class XmlExportJobDataInputOperationDataItem
  {
    [XmlAttribute("field")]
    public string Field { get; set; }

    [XmlAttribute("value")]
    public string Value { get; set; }
  }

  [XmlType("orderDetail")]
  public class XmlExportJobDetail : XmlExportJobBase
  {
    /// <summary>
    /// Named Order here but mapped like Job in the other documents: an XmlExportProductionJob is
    /// written as &lt;productionJob&gt;, and an XmlExportMaintenanceJob as &lt;maintenanceJob&gt;.
    /// </summary>
    [XmlElement("productionJob", typeof(XmlExportProductionJob))]
    [XmlElement("maintenanceJob", typeof(XmlExportMaintenanceJob))]
    public XmlExportJob Order { get; set; }

    [XmlElement("start-info", IsNullable = false)]
    public XmlExportJobStartInfo StartInfo { get; set; }

    [XmlElement("end-info", IsNullable = false)]
    public XmlExportJobEndInfo EndInfo { get; set; }

    [XmlElement("duration-info", IsNullable = false)]
    public XmlExportJobDurationInfo DurationInfo { get; set; }

    [XmlElement("equipment-statistics", IsNullable = false)]
    public XmlExportJobEquipmentStatistics EquipmentStatistics { get; set; }

    [XmlElement("prepare")]
    public XmlExportJobPrepare Prepare { get; set; }

    [XmlArray("cycles")]
    [XmlArrayItem("cycle")]
    public XmlExportJobCycle[] Cycles { get; set; }

    [XmlArray("operatorShifts")]
    [XmlArrayItem("operatorShift")]
    public XmlExportJobOperatorShift[] OperatorShifts { get; set; }

    [XmlElement("final")]
    public XmlExportJobFinal Final { get; set; }
  }

  /// <summary>
  /// Difference is stored next to planned and actual, not derived from them, so whoever fills this
  /// object must set all three.
  /// </summary>
  [XmlType("duration-info")]
  public class XmlExportJobDurationInfo
  {
    [XmlElement("planned", IsNullable = false)]
    public XmlTimeSpan PlannedDuration { get; set; }

    [XmlElement("actual", IsNullable = false)]
    public XmlTimeSpan ActualDuration { get; set; }

    [XmlElement("difference", IsNullable = false)]
    public XmlTimeSpan DifferenceDuration { get; set; }
  }

  [XmlType("orderEnd")]
  public class XmlExportJobEnd : XmlExportJobBase
  {
    [XmlElement("productionJob", typeof(XmlExportProductionJob))]
    [XmlElement("maintenanceJob", typeof(XmlExportMaintenanceJob))]
    public XmlExportJob Job { get; set; }

    [XmlElement("start-info", IsNullable = false)]
    public XmlExportJobStartInfo StartInfo { get; set; }

    [XmlElement("end-info", IsNullable = false)]
    public XmlExportJobEndInfo EndInfo { get; set; }

    [XmlElement("duration-info", IsNullable = false)]
    public XmlExportJobDurationInfo DurationInfo { get; set; }

    /// <summary>
    /// The end document carries quantity-info, which the detail document lacks. It has no cycles,
    /// shifts, prepare or final sections.
    /// </summary>
    [XmlElement("quantity-info", IsNullable = false)]
    public XmlJobQuantityInfo QuantityInfo { get; set; }

    [XmlElement("equipment-statistics", IsNullable = false)]
    public XmlExportJobEquipmentStatistics EquipmentStatistics { get; set; }
  }

  [XmlType("end-info")]
  public class XmlExportJobEndInfo
  {
    [XmlElement("operator", IsNullable = false)]
    public XmlExportOperator Operator { get; set; }

    [XmlElement("endTime", IsNullable = false)]
    public XmlDateTimeOffset EndTime { get; set; }

    /// <summary>
    /// Unless the enums declare XmlEnum names, XmlSerializer writes their member names, so renaming
    /// a JobStatus or SecondaryJobStatus member changes the exported text.
    /// </summary>
    [XmlElement("endStatus", IsNullable = false)]
    public JobStatus EndStatus { get; set; }

    [XmlElement("secondaryStatus", IsNullable = false)]
    public SecondaryJobStatus SecondaryStatus { get; set; }
  }

  [XmlType("equipment-statistics")]
  public class XmlExportJobEquipmentStatistics
  {
    /// <summary>
    /// Counters use NumberStatisitcs with int values, and the times use TimeSpanStatisitcs with
    /// XmlTimeSpan values.
    /// </summary>
    [XmlElement("machined-parts")]
    public NumberStatisitcs NumberOfMachinedParts { get; set; }

    [XmlElement("cutting-time")]
    public TimeSpanStatisitcs CuttingTime { get; set; }

    [XmlElement("automatic-operation-time")]
    public TimeSpanStatisitcs AutomaticOperationTime { get; set; }

    [XmlElement("poweron-time")]
    public TimeSpanStatisitcs PowerOnPeriod { get; set; }
  }

  public class NumberStatisitcs : XmlExportJobStatisitcsItem<int>
  {}

  public class TimeSpanStatisitcs : XmlExportJobStatisitcsItem<XmlTimeSpan>
  {}

  /// <summary>
  /// The class is abstract and generic, so the serializer works only through its two closed
  /// subclasses. Difference is not computed from StartValue and EndValue here: start 120 and end
  /// 150 give a difference of 30 only if the caller sets 30.
  /// </summary>
  public abstract class XmlExportJobStatisitcsItem<T>
  {
    [XmlElement("startValue")]
    public T StartValue { get; set; }

    [XmlElement("endValue")]
    public T EndValue { get; set; }

    [XmlElement("difference")]
    public T Difference { get; set; }
  }

  [XmlType("final")]
  public class XmlExportJobFinal
  {
    [XmlArray("operations")]
    [XmlArrayItem("dataInput", typeof(XmlExportJobDataInputOperation))]
    [XmlArrayItem("text", typeof(XmlExportJobTextOperation))]
    [XmlArrayItem("ncProgram", typeof(XmlExportJobNcProgramOperation))]
    [XmlArrayItem("qualityControl", typeof(XmlExportJobQualityControlOperation))]
    public XmlExportJobOperationBase[] Operations { get; set; }
  }

  [XmlType("ncProgram")]
  public class XmlExportJobNcProgramOperation : XmlExportJobOperationBase
  {}

  [XmlType("operation")]
  public abstract class XmlExportJobOperationBase
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlElement("start-info", IsNullable = false)]
    public XmlExportJobStartInfo StartInfo { get; set; }

    [XmlElement("end-info", IsNullable = false)]
    public XmlExportJobOperationEndInfo EndInfo { get; set; }

    [XmlElement("duration-info", IsNullable = false)]
    public XmlExportJobDurationInfo DurationInfo { get; set; }

    [XmlElement("equipment-statistics", IsNullable = false)]
    public XmlExportJobEquipmentStatistics EquipmentStatistics { get; set; }

    /// <summary>
    /// Each period records who started and ended one stretch of the operation, with a stored
    /// duration.
    /// </summary>
    [XmlArray("operation-periods")]
    [XmlArrayItem("operation-period", typeof(XmlExportJobOperationPeriod))]
    public XmlExportJobOperationPeriod[] Periods { get; set; }
  }

  [XmlType("operation-end-info")]
  public class XmlExportJobOperationEndInfo
  {
    [XmlElement("operator", IsNullable = false)]
    public XmlExportOperator Operator { get; set; }

    [XmlElement("endTime", IsNullable = false)]
    public XmlDateTimeOffset EndTime { get; set; }
  }

  [XmlType("operation-period")]
  public class XmlExportJobOperationPeriod
  {
    [XmlElement("startTime")]
    public XmlDateTimeOffset StartTime { get; set; }

    [XmlElement("startOperator")]
    public XmlExportOperator StartOperator { get; set; }

    [XmlElement("endTime")]
    public XmlDateTimeOffset EndTime { get; set; }

    [XmlElement("endOperator")]
    public XmlExportOperator EndOperator { get; set; }

    [XmlElement("duration")]
    public XmlTimeSpan Duration { get; set; }
  }

  [XmlType("operatorShift")]
  public class XmlExportJobOperatorShift
  {
    [XmlElement("operator", IsNullable = false)]
    public XmlExportOperator Operator { get; set; }

    [XmlElement("actualStartTime", IsNullable = false)]
    public XmlDateTimeOffset ActualStartTime { get; set; }

    /// <summary>
    /// Unlike the other fields, this one has IsNullable = true, so a null end time is written as an
    /// empty element marked xsi:nil="true" instead of being left out.
    /// </summary>
    [XmlElement("actualEndTime", IsNullable = true)]
    public XmlDateTimeOffset ActualEndTime { get; set; }
  }

  /// <summary>
  /// XmlInclude lets a serializer built for XmlExportJobBase handle these seven subtypes, writing
  /// each with xsi:type set to its XmlType name; for example, XmlExportJobEnd gets
  /// xsi:type="orderEnd".
  /// </summary>
  [XmlInclude(typeof(XmlExportJobStart))]
  [XmlInclude(typeof(XmlExportJobEnd))]
  [XmlInclude(typeof(XmlExportJobDetail))]
  [XmlInclude(typeof(XmlExportJobProductionConfirm))]
  [XmlInclude(typeof(XmlExportJobOvertime))]
  [XmlInclude(typeof(XmlExportJobSuspends))]
  [XmlInclude(typeof(XmlExportJobPostpone))]
  [XmlType]
  public abstract class XmlExportJobBase
  {}

  /// <summary>
  /// The overtime document holds only the job and an overtime-info block, with no start or end
  /// info.
  /// </summary>
  [XmlType("jobOvertime")]
  public class XmlExportJobOvertime : XmlExportJobBase
  {
    [XmlElement("maintenanceJob", typeof(XmlExportMaintenanceJob))]
    [XmlElement("productionJob", typeof(XmlExportProductionJob))]
    public XmlExportJob Job { get; set; }

    [XmlElement("overtime-info")]
    public XmlExportJobOvertimeInfo OvertimeInfo { get; set; }
  }

  [XmlType("overtime-info")]
  public class XmlExportJobOvertimeInfo
  {
    /// <summary>
    /// The serializer skips these TimeSpan properties; they only front the string attributes below.
    /// Setting ScheduledDuration stores XmlTimeSpanHelper.Serialize of the value in
    /// ScheduledDurationStr, and each get parses that string again, so the strings are the only
    /// stored state.
    /// </summary>
    [XmlIgnore]
    public TimeSpan ScheduledDuration
    {
      get => XmlTimeSpanHelper.Deserialize(ScheduledDurationStr);
      set => ScheduledDurationStr = XmlTimeSpanHelper.Serialize(value);
    }

    [XmlIgnore]
    public TimeSpan ActualDuration
    {
      get => XmlTimeSpanHelper.Deserialize(ActualDurationStr);
      set => ActualDurationStr = XmlTimeSpanHelper.Serialize(value);
    }

    [XmlIgnore]
    public TimeSpan OvertimeDuration
    {
      get => XmlTimeSpanHelper.Deserialize(OvertimeDurationStr);
      set => OvertimeDurationStr = XmlTimeSpanHelper.Serialize(value);
    }

    /// <summary>
    /// As attributes, the durations are plain strings. A null string attribute, such as an unset
    /// Comment, is left out of the element.
    /// </summary>
    [XmlAttribute("scheduled-duration")]
    public string ScheduledDurationStr { get; set; }

    [XmlAttribute("actual-duration")]
    public string ActualDurationStr { get; set; }

    [XmlAttribute("comment")]
    public string Comment { get; set; }

    [XmlAttribute("overtime-duration")]
    public string OvertimeDurationStr { get; set; }

    /// <summary>
    /// Overtime is split two ways: by reason here, and by technology operation in
    /// operationsOvertimeInfo.
    /// </summary>
    [XmlArray("reasons")]
    [XmlArrayItem("reason")]
    public XmlOvertimeReasonDuration[] ReasonDurations { get; set; }

    [XmlElement("startOperator")]
    public XmlExportOperator StartOperator { get; set; }

    [XmlElement("endOperator")]
    public XmlExportOperator EndOperator { get; set; }

    [XmlArray("operationsOvertimeInfo")]
    [XmlArrayItem("opertion-overtime-info")]
    public XmlExportTechnologyOperationOvertimeInfo[] OperationsOvertime { get; set; }
  }

  [XmlType("orderPostpone")]
  public class XmlExportJobPostpone : XmlExportJobBase
  {
    [XmlElement("maintenanceJob", typeof(XmlExportMaintenanceJob))]
    [XmlElement("productionJob", typeof(XmlExportProductionJob))]
    public XmlExportJob Job { get; set; }

    [XmlElement("operator")]
    public XmlExportOperator Operator { get; set; }

    [XmlElement("timestamp")]
    public XmlDateTimeOffset TimeStamp { get; set; }

    /// <summary>
    /// ReasonId is a long, so it is always written, as 0 if it was never set. The code, name and
    /// comment strings are left out when they are null.
    /// </summary>
    [XmlAttribute("postpone-reason-id")]
    public long ReasonId { get; set; }

    [XmlAttribute("postpone-reason-code")]
    public string ReasonCode { get; set; }

    [XmlAttribute("postpone-reason-name")]
    public string ReasonName { get; set; }

    [XmlAttribute("comment")]
    public string Comment { get; set; }
  }

  [XmlType("prepare")]
  public class XmlExportJobPrepare
  {
    [XmlArray("operations")]
    [XmlArrayItem("dataInput", typeof(XmlExportJobDataInputOperation))]
    [XmlArrayItem("text", typeof(XmlExportJobTextOperation))]
    [XmlArrayItem("ncProgram", typeof(XmlExportJobNcProgramOperation))]
    [XmlArrayItem("qualityControl", typeof(XmlExportJobQualityControlOperation))]
    public XmlExportJobOperationBase[] Operations { get; set; }
  }

  [XmlType("jobProductionConfirm")]
  public class XmlExportJobProductionConfirm : XmlExportJobBase
  {
    [XmlElement("productionJob", typeof(XmlExportProductionJob))]
    [XmlElement("maintenanceJob", typeof(XmlExportMaintenanceJob))]
    public XmlExportJob Job { get; set; }

    [XmlElement("operator")]
    public XmlExportOperator Operator { get; set; }

    [XmlElement("timestamp")]
    public XmlDateTimeOffset TimeStamp { get; set; }

    [XmlElement("confirm-quantity")]
    public QuantityXml ConfirmedQuantity { get; set; }

    [XmlAttribute("comment")]
    public string Comment { get; set; }

    /// <summary>
    /// An empty consumption array writes an empty &lt;consumed-components/&gt; element, and a null
    /// one leaves it out.
    /// </summary>
    [XmlArray("consumed-components")]
    [XmlArrayItem("consumed-component")]
    public XmlExportConsumedComponent[] ConsumedComponents { get; set; }
  }

  [XmlType("qualityControl")]
  public class XmlExportJobQualityControlOperation : XmlExportJobOperationBase
  {}

  [XmlType("jobRemove")]
  public class XmlExportJobRemove : XmlExportJobBase
  {
    /// <summary>
    /// Here the job element is named &lt;job&gt;, not productionJob or maintenanceJob as in the
    /// other documents, and the removing operator is written under &lt;job-removed-by&gt;.
    /// </summary>
    [XmlElement("job")]
    public XmlExportJob Job { get; set; }

    [XmlElement("job-removed-by")]
    public XmlExportOperator Operator { get; set; }

    [XmlElement("timestamp")]
    public XmlDateTimeOffset TimeStamp { get; set; }
  }
}
