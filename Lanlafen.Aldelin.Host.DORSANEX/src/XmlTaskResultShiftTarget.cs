namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("taskResultShiftTarget")]

public class XmlTaskResultShiftTarget : XmlTaskResultBase
{
    /// <summary>
    /// Внутренний идентификатор задания на смену
    /// </summary>
    [XmlElement("id")]
    public long Id { get; set; }

    /// <summary>
    /// Внешний идентификатор смены
    /// </summary>
    [XmlElement("externalIdentifier")]
    public string ExternalIdentifier { get; set; }

    /// <summary>
    /// Табельный номер сотрудника
    /// </summary>
    [XmlElement("personnelNumber")]
    public string PersonnelNumber { get; set; }

    /// <summary>
    /// Дата начала смены
    /// </summary>
    [XmlElement("startDate")]
    public DateTimeOffset StartDate { get; set; }

    /// <summary>
    /// Дата окончания смены
    /// </summary>
    [XmlElement("endDate")]
    public DateTimeOffset EndDate { get; set; }
}
