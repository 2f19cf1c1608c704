// Stand-in for PostSharp's AspectWeaverTransformationAdder: collects the transformation instances the
// aspect usages ask for, each with the declaration it applies to.
using System.Collections.Generic;
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.AspectWeaver
{
    public sealed class AspectWeaverTransformationAdder
    {
        private readonly List<KeyValuePair<IMetadataDeclaration, AspectWeaverTransformationInstance>> added =
            new List<KeyValuePair<IMetadataDeclaration, AspectWeaverTransformationInstance>>();

        public IList<KeyValuePair<IMetadataDeclaration, AspectWeaverTransformationInstance>> Added
        {
            get { return added.AsReadOnly(); }
        }

        public void Add(IMetadataDeclaration targetElement, AspectWeaverTransformationInstance transformationInstance)
        {
            added.Add(new KeyValuePair<IMetadataDeclaration, AspectWeaverTransformationInstance>(targetElement, transformationInstance));
        }
    }
}
