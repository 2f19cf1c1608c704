// Stand-in for PostSharp's Project: the module being woven and the tasks (plug-ins, weavers) that work on
// it. The weaver host loads the module and adds the tasks; AddTask initializes a task once it belongs here.
using System;
using System.Collections.Generic;
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.Extensibility
{
    public sealed class Project
    {
        private readonly List<Task> tasks = new List<Task>();

        public Project(ModuleDeclaration module)
        {
            if (module == null)
                throw new ArgumentNullException("module");
            Module = module;
        }

        public ModuleDeclaration Module { get; private set; }

        public IList<Task> Tasks
        {
            get { return tasks.AsReadOnly(); }
        }

        public void AddTask(Task task)
        {
            if (task.Project != null)
                throw new InvalidOperationException("The task already belongs to a project.");
            task.Project = this;
            tasks.Add(task);
            task.Initialize();
        }
    }
}
