/*
 * Contract for a source that takes FetchingTask work items through AddTask.
 */
namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives
{
    public interface IApiSource
    {
        void AddTask(FetchingTask task);
    }
}
