namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML результата выполнения задачи DORSANEX
/// </summary>
[XmlType("taskResultPatchOperations")]
public class XmlTaskResultPatchOperations : XmlTaskResultWarnings
{
}
