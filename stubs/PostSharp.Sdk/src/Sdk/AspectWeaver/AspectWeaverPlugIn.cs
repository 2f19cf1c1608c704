// Stand-in for PostSharp's AspectWeaverPlugIn: a plug-in task that, when initialized, binds aspect types
// to the weaver types that weave them. The host asks it which weaver a given aspect type is bound to.
using System;
using System.Collections.Generic;
using PostSharp.Sdk.Extensibility;

namespace PostSharp.Sdk.AspectWeaver
{
    public abstract class AspectWeaverPlugIn : Task
    {
        private readonly Dictionary<Type, Type> bindings = new Dictionary<Type, Type>();

        protected void BindAspectWeaver<TAspect, TWeaver>()
            where TWeaver : AspectWeaver, new()
        {
            bindings[typeof(TAspect)] = typeof(TWeaver);
        }

        public Type GetAspectWeaverType(Type aspectType)
        {
            Type weaverType;
            return bindings.TryGetValue(aspectType, out weaverType) ? weaverType : null;
        }

        public int AspectWeaverCount
        {
            get { return bindings.Count; }
        }
    }
}
