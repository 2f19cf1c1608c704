namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
public abstract class XmlTaskResultWarnings : XmlTaskResultBase
{

    /// <summary>
    /// Предупреждения задачи
    /// </summary>
    [XmlArray("warnings")]
    [XmlArrayItem("warning")]
    public string[] Warnings { get; set; }
}
