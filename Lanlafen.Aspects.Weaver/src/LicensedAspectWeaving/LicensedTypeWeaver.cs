/*
 * A type-level aspect weaver. Initialize creates one TransformationProvider, stores it in
 * RkQ8kk8YM and passes it to ApplyWaivedEffects. Each aspect instance gets its own
 * TypeWeaverInstance. When asked for transformations, that instance reaches the shared provider
 * through AnKIS9hBu and registers A2JRABvTg's result on its target.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.AspectWeavers;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.CodeWeaver;
using PostSharp.Sdk.Collections;

namespace LicensedAspectWeaving
{
    [LicenseProvider(typeof(LicenseFeature))]
    internal partial class LicensedTypeWeaver : TypeLevelAspectWeaver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Initialize()
        {
            base.Initialize();
            // Later instances cast this field and call A2JRABvTg on it, so they fail if Initialize
            // has not run first.
            RkQ8kk8YM = new TransformationProvider(this);
            ApplyWaivedEffects(RkQ8kk8YM);
            RequiresRuntimeInstance = false;
            RequiresRuntimeInstanceInitialization = false;
            RequiresRuntimeReflectionObject = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override AspectWeaverInstance CreateAspectWeaverInstance(AspectInstanceInfo e)
        {
            // Each instance shares this weaver's single provider.
            return new TypeWeaverInstance(this, e);
        }

        [LicenseProvider(typeof(LicenseFeature))]
        private partial class TypeWeaverInstance : TypeLevelAspectWeaverInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void ProvideAspectTransformations(AspectWeaverTransformationAdder e)
            {
                // If AnKIS9hBu is not a LicensedTypeWeaver, or TargetElement is not an
                // IMetadataDeclaration, these casts throw InvalidCastException.
                e.Add((IMetadataDeclaration)TargetElement, ((TransformationProvider)((LicensedTypeWeaver)AnKIS9hBu).RkQ8kk8YM).A2JRABvTg(this));
            }
        }
    }
}
