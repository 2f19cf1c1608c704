// Stand-in for PostSharp's AspectWeaver: weaves one aspect type. The host creates it for the task that
// runs it, calls Initialize once, then asks it for an instance per aspect usage.
using System.Collections.Generic;
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectWeaver
{
    public abstract class AspectWeaver
    {
        private readonly List<AspectWeaverTransformation> waivedEffects = new List<AspectWeaverTransformation>();

        public AspectWeaverTask AspectWeaverTask { get; private set; }

        public ModuleDeclaration Module
        {
            get { return AspectWeaverTask.Project.Module; }
        }

        public bool RequiresRuntimeInstance { get; protected set; }

        public bool RequiresRuntimeInstanceInitialization { get; protected set; }

        public bool RequiresRuntimeReflectionObject { get; protected set; }

        public IList<AspectWeaverTransformation> WaivedEffects
        {
            get { return waivedEffects.AsReadOnly(); }
        }

        public void Initialize(AspectWeaverTask task)
        {
            AspectWeaverTask = task;
            RequiresRuntimeInstance = true;
            RequiresRuntimeInstanceInitialization = true;
            RequiresRuntimeReflectionObject = true;
            Initialize();
        }

        public AspectWeaverInstance CreateInstance(AspectInstanceInfo aspectInstanceInfo)
        {
            return CreateAspectWeaverInstance(aspectInstanceInfo);
        }

        protected virtual void Initialize()
        {
        }

        protected abstract AspectWeaverInstance CreateAspectWeaverInstance(AspectInstanceInfo aspectInstanceInfo);

        // The transformation's effects on the woven code are not reported to other aspects.
        protected void ApplyWaivedEffects(AspectWeaverTransformation transformation)
        {
            if (!waivedEffects.Contains(transformation))
                waivedEffects.Add(transformation);
        }
    }
}
