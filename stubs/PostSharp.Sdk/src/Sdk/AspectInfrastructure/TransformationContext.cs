// Stand-in for PostSharp's transformation contexts: the declaration a transformation instance is applied
// to, and for method bodies the redirections it leaves (calls to a method that now go elsewhere).
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectInfrastructure
{
    public class TransformationContext
    {
        public TransformationContext(IMetadataDeclaration targetElement)
        {
            TargetElement = targetElement;
        }

        public IMetadataDeclaration TargetElement { get; private set; }
    }

    public sealed class MethodBodyTransformationContext
    {
        public MethodBodyTransformationContext(MethodDefDeclaration targetElement)
        {
            TargetElement = targetElement;
        }

        public MethodDefDeclaration TargetElement { get; private set; }

        public void AddRedirection(MethodBodyRedirection redirection)
        {
            AspectInfrastructureTask.AddRedirection(redirection);
        }
    }

    public enum MethodBodyTransformationOptions
    {
        None = 0,
        AllBody = 1
    }
}
