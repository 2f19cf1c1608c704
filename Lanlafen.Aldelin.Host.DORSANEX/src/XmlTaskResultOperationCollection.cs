namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("taskResultOperationCollection")]
public class XmlTaskResultOperationCollection : XmlTaskResultBase
{
    /// <summary>
    /// Список всех операций
    /// </summary>
    [XmlArray("operations")]
    [XmlArrayItem("taskResultMaintenanceOperation", typeof(XmlTaskResultMaintenanceOperation))]
    [XmlArrayItem("taskResultProductionOperation", typeof(XmlTaskResultProductionOperation))]
    public XmlTaskResultOperation[] Operations { get; set; }

    /// <summary>
    /// Предупреждения задачи
    /// </summary>
    [XmlArray("warnings")]
    [XmlArrayItem("warning")]
    public string[] Warnings { get; set; }
}
