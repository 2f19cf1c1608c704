/*
 * A PostSharp method-level weaver builds one ReplaceAutoPropertyTransformation during
 * initialization, and each per-target weaver instance it creates attaches a transformation
 * instance from that shared factory to its target declaration.
 */
using System.ComponentModel;
using LicenseProviding;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.AspectWeavers;
using PostSharp.Sdk.CodeModel;
using App.Aspects.AutoPropertyReplacement;

namespace AspectWeaving4
{
  [LicenseProvider(typeof(ProductLicenseProvider))]
  internal class LicensedMethodAspectWeaver : MethodLevelAspectWeaver
  {
    /// <summary>
    /// Set only in Initialize, so weaver instances reading it rely on Initialize having run first.
    /// </summary>
    private ReplaceAutoPropertyTransformation transformationFactory;

    /// <inheritdoc />
    protected override void Initialize()
    {
      base.Initialize();
      transformationFactory = new ReplaceAutoPropertyTransformation(this);
      ApplyWaivedEffects(transformationFactory);
      // These flags state that the aspect needs no runtime aspect instance, instance
      // initialization or reflection object.
      RequiresRuntimeInstance = false;
      RequiresRuntimeInstanceInitialization = false;
      RequiresRuntimeReflectionObject = false;
    }

    /// <inheritdoc/>
    protected override AspectWeaverInstance CreateAspectWeaverInstance(AspectInstanceInfo instance)
    {
      return new LicensedMethodWeaverInstance(this, instance);
    }

    [LicenseProvider(typeof(ProductLicenseProvider))]
    private class LicensedMethodWeaverInstance : MethodLevelAspectWeaverInstance
    {
      public override void ProvideAspectTransformations(AspectWeaverTransformationAdder adder)
      {
        // The factory is reached by casting AspectWeaver back to the owning weaver; the
        // declaration cast throws if the target is not an IMetadataDeclaration.
        adder.Add((IMetadataDeclaration) TargetElement,
          ((LicensedMethodAspectWeaver) AspectWeaver).transformationFactory.CreateTransformationInstance(this));
      }

      public LicensedMethodWeaverInstance(LicensedMethodAspectWeaver aspectWeaver, AspectInstanceInfo aspectInstanceInfo)
        : base(aspectWeaver, aspectInstanceInfo)
      {
      }
    }
  }
}
