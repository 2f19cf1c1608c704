// Stand-in for PostSharp's AspectWeaverInstance: the weaver's view of one aspect usage; it names the
// transformations that usage needs.
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectWeaver
{
    public abstract class AspectWeaverInstance
    {
        protected AspectWeaverInstance(AspectWeaver aspectWeaver, AspectInstanceInfo aspectInstanceInfo)
        {
            AspectWeaver = aspectWeaver;
            Aspect = aspectInstanceInfo.Aspect;
            TargetElement = aspectInstanceInfo.TargetElement;
        }

        public AspectWeaver AspectWeaver { get; private set; }

        public object Aspect { get; private set; }

        public IMetadataDeclaration TargetElement { get; private set; }

        public abstract void ProvideAspectTransformations(AspectWeaverTransformationAdder adder);
    }
}
