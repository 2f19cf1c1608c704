namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("taskResultJobPool")]
public class XmlTaskResultJobPool : XmlTaskResultBase
{
    /// <summary>
    /// Внутренний идентификатор группы производственных заданий
    /// </summary>
    [XmlElement("id")]
    public long Id { get; set; }

    /// <summary>
    /// Внешний идентификатор
    /// </summary>
    [XmlElement("name")]
    public string Name { get; set; }
}
