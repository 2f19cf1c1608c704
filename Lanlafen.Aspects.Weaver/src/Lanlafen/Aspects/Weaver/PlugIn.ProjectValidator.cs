/*
 * Registers weavers for five aspect types with the PostSharp aspect weaver, but only when a
 * ProjectValidator built from the current project reports it as valid.
 */
using System.ComponentModel;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.Extensibility;
using Lanlafen.Aspects;
using Lanlafen.Aspects.Helpers;

namespace Lanlafen.Aspects.Weaver
{
    [LicenseProviderAttribute(typeof(LicenseFeature))]
    public sealed class PlugIn : AspectWeaverPlugIn
    {
        protected override void Initialize()
        {
            // An invalid project returns before any binding, so this plug-in binds none of the
            // aspects below.
            if (!new ProjectValidator(Project).IsValid)
                return;

            BindAspectWeaver<ReplaceAutoProperty, AutoPropertyWeaver>();
            BindAspectWeaver<ImplementConstructorEpilogue, ConstructorEpilogueWeaver>();
            BindAspectWeaver<NotSupportedAttribute, NotSupportedWeaver>();
            BindAspectWeaver<ImplementConstructor, ConstructorWeaver>();
            BindAspectWeaver<ImplementFactoryMethod, LicensedAspectWeaving.LicensedTypeWeaver>();
        }
    }
}
