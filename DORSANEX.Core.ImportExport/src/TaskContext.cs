/*
 * The private constructor makes the static Empty field the only instance.
 */
namespace DORSANEX.Core.ImportExport;

public class TaskContext : ITaskContext
{
    private TaskContext()
    {
    }

    public static ITaskContext Empty = new TaskContext();
}
