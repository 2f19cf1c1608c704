using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Представляет пакет обмена XML, который применяет интервалы рабочего графика к оборудованию.
  /// </summary>
  [XmlRoot("applyScheduleIntervalsToEquipment", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class ApplyScheduleIntervalsToEquipmentTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Возвращает или устанавливает целевое оборудование.
    /// </summary>
    [XmlElement("equipment")]
    public EquipmentXml Equipment { get; set; }

    /// <summary>
    /// Возвращает или устанавливает коллекцию интервалы расписания.
    /// </summary>
    [XmlArray("intervals")]
    [XmlArrayItem(ElementName = "interval", Type = typeof(WorkScheduleIntervalXml), Namespace = "http://x-tensive.com/dorsanex/catalog")]
    public WorkScheduleIntervalXml[] Intervals { get; set; }

    /// <summary>
    /// Возвращает или устанавливает начальную дату периода, в который включается интервалы.
    /// </summary>
    [XmlAttribute("start")]
    public string StartString { get; set; }

    /// <summary>
    /// Возвращает или устанавливает конечную дату периода, в который включается интервалы.
    /// </summary>
    [XmlAttribute("end")]
    public string EndString { get; set; }

    /// <summary>
    /// Typed view over StartString; it is not serialized itself, so every get parses the stored
    /// attribute again and every set rewrites it.
    /// </summary>
    [XmlIgnore]
    public XmlDateTimeOffset Start { get => (XmlDateTimeOffset) XmlDateTimeOffsetHelper.Deserialize(StartString); set => StartString = XmlDateTimeOffsetHelper.Serialize((DateTimeOffset) value); }

    /// <summary>
    /// Typed view over EndString with the same rule as Start: the string attribute is the only
    /// serialized form of the period end.
    /// </summary>
    [XmlIgnore]
    public XmlDateTimeOffset End { get => (XmlDateTimeOffset) XmlDateTimeOffsetHelper.Deserialize(EndString); set => EndString = XmlDateTimeOffsetHelper.Serialize((DateTimeOffset) value); }
  }

  /// <summary>
  /// Представляет пакет обмена XML, который применяет интервалы рабочего графика к указанному расписанию.
  /// </summary>
  [XmlRoot("applyScheduleIntervalsToSchedule", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class ApplyScheduleIntervalsToScheduleTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Возвращает или устанавливает владельца целевого расписания.
    /// </summary>
    [XmlElement("scheduleOwner")]
    public WorkScheduleOwnerXml Owner { get; set; }

    /// <summary>
    /// Возвращает или устанавливает коллекцию интервалы расписания.
    /// </summary>
    [XmlArray("intervals")]
    [XmlArrayItem(ElementName = "interval", Type = typeof(WorkScheduleIntervalXml), Namespace = "http://x-tensive.com/dorsanex/catalog")]
    public WorkScheduleIntervalXml[] Intervals { get; set; }

    /// <summary>
    /// Возвращает или устанавливает начальную дату периода, в который включается интервалы.
    /// </summary>
    [XmlAttribute("start")]
    public string StartString { get; set; }

    /// <summary>
    /// Возвращает или устанавливает конечную дату периода, в который включается интервалы.
    /// </summary>
    [XmlAttribute("end")]
    public string EndString { get; set; }

    /// <summary>
    /// Typed view over StartString; the string attribute is what goes to XML, and each read parses
    /// it again through the helper.
    /// </summary>
    [XmlIgnore]
    public XmlDateTimeOffset Start { get => (XmlDateTimeOffset) XmlDateTimeOffsetHelper.Deserialize(StartString); set => StartString = XmlDateTimeOffsetHelper.Serialize((DateTimeOffset) value); }

    /// <summary>
    /// Typed view over EndString; assigning it replaces the serialized attribute text, so both stay
    /// in step.
    /// </summary>
    [XmlIgnore]
    public XmlDateTimeOffset End { get => (XmlDateTimeOffset) XmlDateTimeOffsetHelper.Deserialize(EndString); set => EndString = XmlDateTimeOffsetHelper.Serialize((DateTimeOffset) value); }
  }
}
