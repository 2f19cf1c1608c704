/*
 * Empty base class for the task contexts that TaskService passes along.
 */
namespace DORSANEX.Core.ImportExport;

public class ITaskContext
{
}
