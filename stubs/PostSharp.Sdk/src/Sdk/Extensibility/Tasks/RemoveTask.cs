// Stand-in for PostSharp's RemoveTask: collects the declarations a transformation no longer needs, which
// the host drops from the module before writing it.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.Extensibility.Tasks
{
    public sealed class RemoveTask : Task
    {
        private static readonly ConditionalWeakTable<Project, RemoveTask> tasks = new ConditionalWeakTable<Project, RemoveTask>();

        private readonly List<IMetadataDeclaration> marked = new List<IMetadataDeclaration>();

        public static RemoveTask GetTask(Project project)
        {
            return tasks.GetValue(project, p =>
            {
                RemoveTask task = new RemoveTask();
                p.AddTask(task);
                return task;
            });
        }

        public IList<IMetadataDeclaration> MarkedDeclarations
        {
            get { return marked.AsReadOnly(); }
        }

        public void MarkForRemoval(IMetadataDeclaration declaration)
        {
            if (!marked.Contains(declaration))
                marked.Add(declaration);
        }
    }
}
