namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("taskResultRemoveOperations")]
public class XmlTaskResultRemoveOperations : XmlTaskResultWarnings
{
}
