/*
 * Registers five weaver types with the PostSharp aspect weaver, each paired with the aspect
 * attribute it handles, but only after the project passes a license check.
 */
using System.ComponentModel;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.Extensibility;
using PluginLicensing;

namespace Lanlafen.Aspects.Weaver
{
  /// <summary>
  /// <b>Lanlafen Aspects Weaver Plugin.</b> Specifies aspect weavers used in applications.
  /// </summary>
  [LicenseProvider(typeof (LicenseKey))]
  public sealed class PlugIn : AspectWeaverPlugIn
  {
    protected override void Initialize()
    {
      // When the license is invalid, the method returns before any binding, so this plug-in
      // registers no weaver for these attributes.
      if (!new LicenseValidator(Project).IsValid)
        return;
      // Each call pairs a weaver type (first) with the attribute type (second) it serves.
      BindAspectWeaver<ReplaceAutoProperty, AutoPropertyAspectAttribute>();
      BindAspectWeaver<ImplementConstructorEpilogue, ConstructorEpilogueAspectAttribute>();
      BindAspectWeaver<NotSupportedAttribute, NotSupportedAspectAttribute>();
      BindAspectWeaver<ImplementConstructor, ConstructorAspectAttribute>();
      BindAspectWeaver<ImplementFactoryMethod, FactoryMethodAspectAttribute>();
    }
  }
}
