/*
 * Weaves a type-level aspect through a single factory-method transformation. Initialize builds
 * that transformation and stores it in a field on the weaver. Each aspect instance then gets a
 * TypeAspectWeaverInstance, which asks the shared transformation for its own transformation
 * instance and attaches it to the aspect's target element.
 */
namespace AspectWeaving2
{
  [System.ComponentModel.LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  internal partial class TypeAspectWeaver : PostSharp.Sdk.AspectWeaver.AspectWeavers.TypeLevelAspectWeaver 
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void Initialize() {
      base.Initialize();
      // Created after base initialization and kept in a field, because every weaver instance later
      // reads it.
      factoryMethodTransformation = new FactoryMethodWeaving.FactoryMethodTransformation(this);
      ApplyWaivedEffects(factoryMethodTransformation);
      RequiresRuntimeInstance = false;
      RequiresRuntimeInstanceInitialization = false;
      RequiresRuntimeReflectionObject = false;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override PostSharp.Sdk.AspectWeaver.AspectWeaverInstance CreateAspectWeaverInstance(PostSharp.Sdk.AspectWeaver.AspectInstanceInfo e) {
        return new TypeAspectWeaverInstance(this, e);
    }

    [System.ComponentModel.LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
    private partial class TypeAspectWeaverInstance : PostSharp.Sdk.AspectWeaver.AspectWeavers.TypeLevelAspectWeaverInstance 
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override void ProvideAspectTransformations(PostSharp.Sdk.AspectWeaver.AspectWeaverTransformationAdder e) {
        // The casts recover the outer weaver to reach its shared transformation, and each call
        // adds one new transformation instance for this aspect's target.
        e.Add((PostSharp.Sdk.CodeModel.IMetadataDeclaration)(TargetElement), (PostSharp.Sdk.AspectWeaver.AspectWeaverTransformationInstance)(((TypeAspectWeaver)(AspectWeaver)).factoryMethodTransformation.CreateTransformationInstance(this)));
      }
    }
  }
}
