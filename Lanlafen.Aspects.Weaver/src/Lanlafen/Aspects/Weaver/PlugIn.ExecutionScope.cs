/*
 * Registers this plug-in's aspect weavers with PostSharp: when the framework initializes the
 * plug-in, it builds an execution scope from the current project and binds five aspect types to
 * their weavers only when that scope reports itself valid.
 */
using PostSharp;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeWeaver;
using PostSharp.Sdk.Extensibility;
using PostSharp.Sdk.Extensibility.Tasks;
using PostSharp.Sdk.Utilities;
using PostSharp.Sdk.Collections;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.Threading;
using PostSharp.Sdk.Binding.Fabric;
using PostSharp.Sdk.CodeModel.Collections;
using System.ComponentModel;

namespace Lanlafen.Aspects.Weaver
{
[LicenseProvider(typeof(Licensing2.LicenseProviderTarget))]
public sealed class PlugIn : AspectWeaverPlugIn
{  
  /// <inheritdoc/>
  protected override void Initialize()
  {
    // If the scope is not valid, no weaver is bound, so none of these aspects is woven.
    if (new ScopeRuntime.ExecutionScope(Project).IsValid) 
    {
      BindAspectWeaver<ReplaceAutoProperty, AutoPropertyWeaver>();
      BindAspectWeaver<ImplementConstructorEpilogue, ConstructorEpilogueWeaver>();
      BindAspectWeaver<NotSupportedAttribute, NotSupportedAspectWeaver>();
      BindAspectWeaver<ImplementConstructor, ConstructorWeaver>();
      BindAspectWeaver<ImplementFactoryMethod, FactoryMethodWeaver>();
    }
  }
}
}
