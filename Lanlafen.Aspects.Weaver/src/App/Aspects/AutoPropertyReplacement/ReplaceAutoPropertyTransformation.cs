/*
 * Supplies the method-body transformation for the ReplaceAutoProperty aspect: it reports its
 * display name and, for each aspect instance, builds a ReplaceAutoPropertyInstance carrying the
 * aspect's HandlerMethodSuffix, which selects the interceptor methods that woven accessors call.
 */
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;
using PostSharp.Sdk.CodeModel;
using Lanlafen.Aspects;

namespace App.Aspects.AutoPropertyReplacement
{
  internal partial class ReplaceAutoPropertyTransformation : MethodBodyTransformation
  {
    /// <inheritdoc/>
    public override string GetDisplayName(MethodSemantics semantics)
    {
      return DisplayName;
    }

    public AspectWeaverTransformationInstance CreateTransformationInstance(AspectWeaverInstance aspectWeaverInstance)
    {
      var aspect = (ReplaceAutoProperty)aspectWeaverInstance.Aspect;
      var suffix = aspect.HandlerMethodSuffix;
      return new ReplaceAutoPropertyInstance(this, aspectWeaverInstance, suffix);
    }
  }
}
