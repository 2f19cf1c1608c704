using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.AspectWeavers;
using PostSharp.Sdk.CodeModel;
using System.ComponentModel;

namespace AspectWeaving
{
  [LicenseProvider(typeof (LicenseResources.LicensedProduct))]
  internal class ConstructorEpilogueWeaver : MethodLevelAspectWeaver
  {
    private AspectWeaverFactory.InstanceFactory transformation;

    /// <summary>
    /// Initializes the current instance of <see cref="AspectWeaver" />. This
    /// method is invoked by the constructor and can be overriden by derived classes.
    /// Overriden methods will typically call the ancestor method and add custom
    /// initialization code.
    /// </summary>
    protected override void Initialize()
    {
      base.Initialize();

      // One factory is created per weaver and shared by every method instance, so all targeted
      // methods get their transformation from the same source.
      this.transformation = new AspectWeaverFactory.InstanceFactory( this );
      // This registration is done here, once, so it is not repeated for each targeted method.
      this.ApplyWaivedEffects( this.transformation );

      // All three flags are off, so the transformation this weaver emits must not depend on an
      // aspect object, its initialization, or a reflection object at run time.
      this.RequiresRuntimeInstance = false;
      this.RequiresRuntimeInstanceInitialization = false;
      this.RequiresRuntimeReflectionObject = false;
    }

    /// <summary>
    /// See <see cref="AspectWeaver" />.
    /// </summary>
    protected override AspectWeaverInstance CreateAspectWeaverInstance(
      AspectInstanceInfo aspectInstanceInfo)
    {
      return new MethodWeaverInstance( this, aspectInstanceInfo );
    }

    /// <summary>
    /// See <see cref="MethodLevelAspectWeaverInstance" />.
    /// </summary>
    [LicenseProvider(typeof (LicenseResources.LicensedProduct))]
    private class MethodWeaverInstance : MethodLevelAspectWeaverInstance
    {
      public MethodWeaverInstance(MethodLevelAspectWeaver aspectWeaver, AspectInstanceInfo aspectInstanceInfo)
        : base( aspectWeaver, aspectInstanceInfo )
      {
      }

      /// <summary>
      /// See <see cref="MethodLevelAspectWeaverInstance" />.
      /// </summary>
      public override void ProvideAspectTransformations(
        AspectWeaverTransformationAdder transformationAdder)
      {
        // The target is cast to IMetadataDeclaration, and each targeted method gets its own
        // transformation instance from the shared factory.
        transformationAdder.Add( (IMetadataDeclaration) this.TargetElement,
          ( (ConstructorEpilogueWeaver) this.AspectWeaver ).transformation.CreateInstance( this ) );
      }
    }
  }
}
