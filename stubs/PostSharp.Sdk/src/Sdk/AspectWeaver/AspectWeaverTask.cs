// Stand-in for PostSharp's AspectWeaverTask: the task that runs the aspect weavers of a project.
using PostSharp.Sdk.Extensibility;

namespace PostSharp.Sdk.AspectWeaver
{
    public class AspectWeaverTask : Task
    {
    }
}
