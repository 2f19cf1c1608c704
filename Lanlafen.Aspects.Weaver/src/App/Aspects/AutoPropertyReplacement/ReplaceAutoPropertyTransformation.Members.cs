using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.Transformations;

namespace App.Aspects.AutoPropertyReplacement
{
  internal partial class ReplaceAutoPropertyTransformation
  {
    private const string DisplayName = "ReplaceAutoProperty";

    public ReplaceAutoPropertyTransformation(AspectWeaver aspectWeaver)
      : base(aspectWeaver)
    {
    }

    private partial class ReplaceAutoPropertyInstance
    {
      /// <summary>
      /// Suffix of the declaring type's InterceptGetter/InterceptSetter handlers this accessor calls.
      /// </summary>
      private string HandlerMethodSuffix { get; }

      public ReplaceAutoPropertyInstance(ReplaceAutoPropertyTransformation transformation,
        AspectWeaverInstance aspectWeaverInstance, string handlerMethodSuffix)
        : base(transformation, aspectWeaverInstance)
      {
        HandlerMethodSuffix = handlerMethodSuffix;
      }
    }
  }
}
