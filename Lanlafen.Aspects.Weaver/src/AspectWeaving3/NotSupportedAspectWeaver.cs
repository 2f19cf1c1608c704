/*
 * Attaches the body-replacing transformation to each method the aspect targets. Initialize builds
 * a single transformation shared by every weaver instance and clears all runtime-instance
 * requirements, since the woven body never references the aspect object. Each aspect instance gets
 * a WeaverInstance, whose ProvideAspectTransformations adds a transformation instance for its own
 * target element.
 */
namespace AspectWeaving3 {
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using LicenseProviding;
    using AspectTransformations;
    using PostSharp.Sdk.AspectWeaver;
    using PostSharp.Sdk.AspectWeaver.AspectWeavers;

    [LicenseProvider(typeof(ProductLicenseProvider))]
    internal class NotSupportedAspectWeaver : MethodLevelAspectWeaver {
        /// <summary>
        /// This stays null until Initialize runs, so ProvideAspectTransformations depends on
        /// Initialize having run first.
        /// </summary>
        private NotSupportedBodyTransformation transformation;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override AspectWeaverInstance CreateAspectWeaverInstance(
                                                  AspectInstanceInfo aspectInstanceInfo) {
            return new WeaverInstance(this, aspectInstanceInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Initialize() {
            base.Initialize();
            transformation = new NotSupportedBodyTransformation(this);
            ApplyWaivedEffects(transformation);
            // The generated throw uses no aspect instance, initialization or reflection object, so
            // all three requirements are switched off.
            RequiresRuntimeInstance = false;
            RequiresRuntimeInstanceInitialization = false;
            RequiresRuntimeReflectionObject = false;
        }

        [LicenseProvider(typeof(ProductLicenseProvider))]
        private class WeaverInstance : MethodLevelAspectWeaverInstance {
            public WeaverInstance(MethodLevelAspectWeaver aspectWeaver,
                                  AspectInstanceInfo aspectInstanceInfo)
                : base(aspectWeaver, aspectInstanceInfo) {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void ProvideAspectTransformations(
                                         AspectWeaverTransformationAdder adder) {
                // The cast assumes the owning weaver is NotSupportedAspectWeaver, and each call
                // adds a new transformation instance built from this aspect instance.
                adder.Add(TargetElement,
                          ((NotSupportedAspectWeaver)AspectWeaver).transformation.CreateTransformationInstance(this));
            }
        }
    }
}
