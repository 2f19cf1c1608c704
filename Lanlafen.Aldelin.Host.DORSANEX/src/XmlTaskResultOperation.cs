namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("taskResultOperation")]
[XmlInclude(typeof(XmlTaskResultMaintenanceOperation))]
[XmlInclude(typeof(XmlTaskResultProductionOperation))]
public class XmlTaskResultOperation : XmlTaskResultBase
{
    /// <summary>
    /// Внутренний идентификатор операции
    /// </summary>
    [XmlElement("id")]
    public long Id { get; set; }

    /// <summary>
    /// Внешний идентификатор
    /// </summary>
    [XmlAttribute("identifier")]
    public string Identifier { get; set; }

    /// <summary>
    /// Оборудование
    /// </summary>
    [XmlElement("equipment")]
    public EquipmentXml Equipment { get; set; }

    /// <summary>
    /// Стадия технологии
    /// </summary>
    [XmlElement("technologyStage")]
    public TechnologyStageIdentXml TechnologyStage { get; set; }

    /// <summary>
    /// Статус
    /// </summary>
    [XmlAttribute("status")]
    public JobStatus Status { get; set; }

    /// <summary>
    /// Дополнительный статус
    /// </summary>
    [XmlAttribute("secondaryStatus")]
    public SecondaryJobStatus SecondaryStatus { get; set; }

    /// <summary>
    /// Плановая дата запуска
    /// </summary>
    [XmlAttribute("scheduledStartTime")]
    public string ScheduledStartTimeString { get; set; }

    /// <summary>
    /// Плановая дата окончания 
    /// </summary>
    [XmlAttribute("scheduledEndTime")]
    public string ScheduledEndTimeString { get; set; }

    /// <summary>
    /// Фактическая дата запуска
    /// </summary>
    [XmlAttribute("actualStartTime")]
    public string ActualStartTimeString { get; set; }

    /// <summary>
    /// Фактическая дата окончания 
    /// </summary>
    [XmlAttribute("actualEndTime")]
    public string ActualEndTimeString { get; set; }

    /// <summary>
    /// Описание
    /// </summary>
    [XmlElement("description")]
    public string Description { get; set; }

    /// <summary>
    /// Комментарий
    /// </summary>
    [XmlElement("comment")]
    public string Comment { get; set; }

    /// <summary>
    /// Scheduled and actual times are stored as strings so XmlSerializer writes only the attribute
    /// text; this typed view converts through XmlDateTimeOffsetHelper and is excluded from
    /// serialization.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset? ScheduledStartTime
    {
        // Reading parses ScheduledStartTimeString on every access, so the value always reflects
        // the current string rather than a cached copy.
        get => XmlDateTimeOffsetHelper.Deserialize(ScheduledStartTimeString);
        // Assigning a value rewrites the serialized attribute; both members must stay in sync
        // through this setter.
        set => ScheduledStartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
    }

    /// <summary>
    /// Same string-backed pattern as ScheduledStartTime; only ScheduledEndTimeString reaches the
    /// XML.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset? ScheduledEndTime
    {
        get => XmlDateTimeOffsetHelper.Deserialize(ScheduledEndTimeString);
        set => ScheduledEndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
    }

    /// <summary>
    /// Typed view over ActualStartTimeString; the attribute holds the text form produced by
    /// XmlDateTimeOffsetHelper.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset? ActualStartTime
    {
        get => XmlDateTimeOffsetHelper.Deserialize(ActualStartTimeString);
        set => ActualStartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
    }

    /// <summary>
    /// Typed view over ActualEndTimeString; changing the format in the helper changes what all four
    /// attributes emit.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset? ActualEndTime
    {
        get => XmlDateTimeOffsetHelper.Deserialize(ActualEndTimeString);
        set => ActualEndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
    }
}
