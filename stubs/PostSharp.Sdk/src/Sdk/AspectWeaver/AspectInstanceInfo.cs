// Stand-in for PostSharp's AspectInstanceInfo: one usage of an aspect (the aspect object and the
// declaration it is applied to).
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectWeaver
{
    public sealed class AspectInstanceInfo
    {
        public AspectInstanceInfo(object aspect, IMetadataDeclaration targetElement)
        {
            Aspect = aspect;
            TargetElement = targetElement;
        }

        public object Aspect { get; private set; }

        public IMetadataDeclaration TargetElement { get; private set; }
    }
}
