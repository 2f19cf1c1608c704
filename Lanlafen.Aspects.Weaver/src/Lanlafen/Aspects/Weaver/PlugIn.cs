/*
 * Binds a weaver to each of five aspect types in the PostSharp aspect weaver, but only when the
 * project passes a license check.
 */
using System.ComponentModel;
using App.Licensing;
using PostSharp.Sdk.AspectWeaver;
using Lanlafen.Aspects;

namespace Lanlafen.Aspects.Weaver
{
  [LicenseProvider(typeof(LicenseProviders.ServiceLicenseProvider))]
  public sealed class PlugIn : AspectWeaverPlugIn
  {
    protected override void Initialize()
    {
      // An invalid license returns before any binding, so this plug-in supplies no weaver for any
      // of these aspects.
      if (!new LicenseValidator(Project).IsValid)
        return;
      BindAspectWeaver<ReplaceAutoProperty, AutoPropertyWeaver>();
      BindAspectWeaver<ImplementConstructorEpilogue, ConstructorEpilogueWeaver>();
      BindAspectWeaver<NotSupportedAttribute, NotSupportedWeaver>();
      BindAspectWeaver<ImplementConstructor, ConstructorWeaver>();
      BindAspectWeaver<ImplementFactoryMethod, FactoryMethodWeaver>();
    }
  }
}
