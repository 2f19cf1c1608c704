// Stand-in for PostSharp's AspectWeaverTransformation and its per-usage instance: a change a weaver makes
// to the code, and that change bound to one aspect usage.
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectWeaver
{
    public abstract class AspectWeaverTransformation
    {
        protected AspectWeaverTransformation(AspectWeaver aspectWeaver)
        {
            AspectWeaver = aspectWeaver;
        }

        public AspectWeaver AspectWeaver { get; private set; }

        public abstract string GetDisplayName(MethodSemantics semantics);
    }

    public abstract class AspectWeaverTransformationInstance
    {
        protected AspectWeaverTransformationInstance(AspectWeaverTransformation transformation, AspectWeaverInstance aspectWeaverInstance)
        {
            Transformation = transformation;
            AspectWeaverInstance = aspectWeaverInstance;
        }

        public AspectWeaverTransformation Transformation { get; private set; }

        public AspectWeaverInstance AspectWeaverInstance { get; private set; }

        public AspectWeaver AspectWeaver
        {
            get { return Transformation.AspectWeaver; }
        }
    }
}
