/*
 * A PostSharp type-level aspect weaver that builds one constructor implementation transformation
 * in Initialize, passes it to ApplyWaivedEffects and turns off the need for a runtime aspect
 * instance, its initialization and its reflection object. Each aspect instance gets a nested
 * weaver instance whose ProvideAspectTransformations turns the shared gp4iuEFbb into a
 * transformation instance and adds it against that instance's target element. Initialize must run
 * first, because gp4iuEFbb is only assigned there. The static helpers take object parameters and
 * cast them, so a wrong argument type throws InvalidCastException at the cast.
 */
namespace LicensedWeaving
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using PostSharp.Sdk.CodeModel;
    using PostSharp.Sdk.AspectWeaver;
    using PostSharp.Sdk.AspectWeaver.AspectWeavers;

    [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
    internal partial class LicensedTypeWeaver : TypeLevelAspectWeaver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Initialize()
        {
            // The base call comes first, so the flag values assigned below are the ones that
            // remain afterwards.
            base.Initialize();
            // IsAvailable returns true, so this branch runs on every call and gp4iuEFbb is always
            // created here.
            if (IsAvailable())
            {
                gp4iuEFbb = new AspectWeaving.ConstructorImplementationTransformation(this);
                ApplyWaivedEffectsTo(this, gp4iuEFbb);
                SetRequiresRuntimeInstance(this, false);
            }
            // These two flags are cleared whether or not the branch above ran.
            SetRequiresRuntimeInstanceInitialization(this, false);
            SetRequiresRuntimeReflectionObject(this, false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override AspectWeaverInstance CreateAspectWeaverInstance(AspectInstanceInfo e)
        {
            // The new instance keeps a reference to this weaver, which is how it later reaches
            // gp4iuEFbb.
            return new LicensedTypeWeaverInstance(this, e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyWaivedEffectsTo(object e, object o)
        {
            ((LicensedTypeWeaver)e).ApplyWaivedEffects((AspectWeaverTransformation)o);
        }
        /// <summary>
        /// Casts e to LicensedTypeWeaver before assigning, so any other object type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRequiresRuntimeInstance(object e, bool o)
        {
            ((LicensedTypeWeaver)e).RequiresRuntimeInstance = o;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRequiresRuntimeInstanceInitialization(object e, bool o)
        {
            ((LicensedTypeWeaver)e).RequiresRuntimeInstanceInitialization = o;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRequiresRuntimeReflectionObject(object e, bool o)
        {
            ((LicensedTypeWeaver)e).RequiresRuntimeReflectionObject = o;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAvailable()
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDisabled()
        {
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type ResolveType(RuntimeTypeHandle e)
        {
            // Converts the runtime handle into its Type object, as needed by ValidateLicense.
            return Type.GetTypeFromHandle(e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ValidateLicense(Type e)
        {
            // LicenseManager.Validate asks the provider named in the type's LicenseProvider
            // attribute for a license and throws LicenseException if none is granted.
            LicenseManager.Validate(e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartRuntimeServices()
        {
            App.Core.Placeholder.DoNothing();
        }
        [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
        private partial class LicensedTypeWeaverInstance : TypeLevelAspectWeaverInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void ProvideAspectTransformations(AspectWeaverTransformationAdder e)
            {
                // AspectWeaver is cast to LicensedTypeWeaver to read gp4iuEFbb, so this instance
                // must belong to a LicensedTypeWeaver whose Initialize has already run.
                AddTransformation(e, GetTargetElement(this), CreateTransformation(((LicensedTypeWeaver)AspectWeaver).gp4iuEFbb, this));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetTargetElement(object e)
            {
                return ((AspectWeaverInstance)e).TargetElement;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object CreateTransformation(object e, object o)
            {
                // Makes a transformation instance tied to this aspect weaver instance from the
                // shared transformation.
                return ((AspectWeaving.ConstructorImplementationTransformation)e).CreateTransformationInstance((AspectWeaverInstance)o);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddTransformation(object e, object o, object r)
            {
                ((AspectWeaverTransformationAdder)e).Add((IMetadataDeclaration)o, (AspectWeaverTransformationInstance)r);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsSupported()
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsUnsupported()
            {
                return false;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Type ResolveTypeHandle(RuntimeTypeHandle e)
            {
                return Type.GetTypeFromHandle(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ValidateLicenseType(Type e)
            {
                // Works like ValidateLicense on the outer class: it throws LicenseException when
                // no license is granted for e.
                LicenseManager.Validate(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void StartWeaverServices()
            {
                App.Core.Placeholder.DoNothing();
            }
        }
    }
}
