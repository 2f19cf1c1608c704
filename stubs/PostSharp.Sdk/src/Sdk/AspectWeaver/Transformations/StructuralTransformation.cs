// Stand-in for PostSharp's structural transformation: adds members to the declaration it is applied to.
using PostSharp.Sdk.AspectInfrastructure;

namespace PostSharp.Sdk.AspectWeaver.Transformations
{
    public abstract class StructuralTransformation : AspectWeaverTransformation
    {
        protected StructuralTransformation(AspectWeaver aspectWeaver)
            : base(aspectWeaver)
        {
        }
    }

    public abstract class StructuralTransformationInstance : AspectWeaverTransformationInstance
    {
        protected StructuralTransformationInstance(StructuralTransformation transformation, AspectWeaverInstance aspectWeaverInstance)
            : base(transformation, aspectWeaverInstance)
        {
        }

        public abstract void Implement(TransformationContext context);
    }
}
