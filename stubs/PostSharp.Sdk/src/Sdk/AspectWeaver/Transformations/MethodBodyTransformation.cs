// Stand-in for PostSharp's method-body transformation: rewrites the body of the method it is applied to.
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectWeaver.Transformations
{
    public abstract class MethodBodyTransformation : AspectWeaverTransformation
    {
        protected MethodBodyTransformation(AspectWeaver aspectWeaver)
            : base(aspectWeaver)
        {
        }
    }

    public abstract class MethodBodyTransformationInstance : AspectWeaverTransformationInstance
    {
        protected MethodBodyTransformationInstance(MethodBodyTransformation transformation, AspectWeaverInstance aspectWeaverInstance)
            : base(transformation, aspectWeaverInstance)
        {
        }

        public abstract void Implement(MethodBodyTransformationContext context);

        public abstract MethodBodyTransformationOptions GetOptions(MetadataDeclaration originalTargetElement, MethodSemantics semantics);
    }
}
