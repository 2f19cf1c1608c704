/*
 * Weaves a method-level aspect by building one NotSupportedBodyTransformation in Initialize and,
 * for each aspect instance, adding a transformation instance of it to that instance's target
 * element. The runtime aspect instance, its initialization and the runtime reflection object are
 * all switched off, because the generated body uses none of them.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using PostSharp.Reflection;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.AspectInfrastructure;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.AspectWeavers;
using PostSharp.Sdk.AspectWeaver.Transformations;
using Lanlafen.Aspects;

namespace MethodAspectWeaving
{
    [LicenseProvider(typeof(nAUGRD2mePlOOSSkNrt.LicenseHelper))]
    internal partial class NotSupportedMethodWeaver : MethodLevelAspectWeaver 
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override AspectWeaverInstance CreateAspectWeaverInstance(AspectInstanceInfo instanceInfo)
        {
            return new NotSupportedWeaverInstance( this, instanceInfo );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Initialize()
        {
            base.Initialize( );

            // ProvideAspectTransformations reads this field, so it has to be assigned here; a
            // single transformation is shared by every weaver instance.
            this.bodyTransformation = new BodyTransformations.NotSupportedBodyTransformation( this );
            this.ApplyWaivedEffects( this.bodyTransformation );

            this.RequiresRuntimeInstance = false;
            this.RequiresRuntimeInstanceInitialization = false;
            this.RequiresRuntimeReflectionObject = false;
        }

        [LicenseProvider(typeof(nAUGRD2mePlOOSSkNrt.LicenseHelper))]
        private partial class NotSupportedWeaverInstance : MethodLevelAspectWeaverInstance 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void ProvideAspectTransformations( AspectWeaverTransformationAdder adder )
            {
                // QAenggGqr is cast to the outer weaver to reach its shared bodyTransformation,
                // and the created transformation instance is bound to this weaver instance for its
                // target element.
                adder.Add( base.TargetElement, ( ( NotSupportedMethodWeaver )QAenggGqr ).bodyTransformation.CreateTransformationInstance( this ) );
            }
        }
    }
}
