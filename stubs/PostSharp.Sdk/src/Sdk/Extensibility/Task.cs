// Stand-in for PostSharp's Task: a unit of work of a project; Initialize runs when the task joins it.
namespace PostSharp.Sdk.Extensibility
{
    public abstract class Task
    {
        public Project Project { get; internal set; }

        protected internal virtual void Initialize()
        {
        }
    }
}
