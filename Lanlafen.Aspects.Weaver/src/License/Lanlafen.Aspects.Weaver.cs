/*
 * Declares an evaluation type enum, two static classes holding identical product constants, and a
 * PostSharp method-level aspect weaver. When the weaver initializes, it builds one
 * ConstructorEpilogueTransformation, registers that transformation's waived effects, and switches
 * off three runtime requirement flags. For each aspect instance, the weaver creates a nested
 * instance. That instance asks the shared transformation for a transformation instance and adds it
 * against the aspect's target element. Each step passes through small static helpers that take
 * object arguments and cast them back to their real types.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.AspectWeaver.AspectWeavers;
using PostSharp.Sdk.CodeModel;
using ConstructorEpilogueAspects;
using LicenseProviding;


namespace License
{
  /// <summary>
  /// Supported evaluation types.
  /// </summary>
  internal enum EvaluationType
  {
    /// <summary>
    /// Trial days.
    /// </summary>
    Trial_Days = 0,

    /// <summary>
    /// Runtime minutes.
    /// </summary>
    Runtime_Minutes = 1
  }
}

namespace ProductDetails
{
  /// <summary>
  /// These values match ProductConstants one for one, and both sets are const, so callers compile
  /// the values in and a change must be made in both classes.
  /// </summary>
  [LicenseProvider(typeof (ProductLicenseProvider))]
  internal static class ProductMetadata
  {
    public const string ProductName = "DataObjects.Net";
    public const string CompanyName = "Lanlafen LLC";
    public const string Copyright = "© 2003-2014 Lanlafen LLC";
    public const string BuildDescription = "4.6.8, Net35-Release, 4fc9c0c3338a:2014-08-01";
    public const string AssemblyVersion = "4.6.0.0";
    public const string FileVersion = "4.6.8.2368";
    public const string BuildConfiguration = "Net35-Release";
  }
}

namespace ProductInfo
{
  [LicenseProvider(typeof (ProductLicenseProvider))]
  internal static class ProductConstants
  {
    public const string ProductName = "DataObjects.Net";
    public const string CompanyName = "Lanlafen LLC";
    public const string Copyright = "© 2003-2014 Lanlafen LLC";
    public const string BuildDescription = "4.6.8, Net35-Release, 4fc9c0c3338a:2014-08-01";
    public const string AssemblyVersion = "4.6.0.0";
    public const string FileVersion = "4.6.8.2368";
    public const string BuildConfiguration = "Net35-Release";
  }
}

namespace AspectWeaving
{
  /// <summary>
  /// Weaver aspect implementation.
  /// it implements an aspect weaver based on the framework PostSharp.Sdk.
  /// </summary>
  [LicenseProvider(typeof (ProductLicenseProvider))]
  internal class MethodLevelWeaver : MethodLevelAspectWeaver
  {
    /// <summary>
    /// Created once in Initialize and shared by every MethodLevelWeaverInstance of this weaver;
    /// until Initialize runs it is null.
    /// </summary>
    private ConstructorEpilogueTransformation transformation;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Initialize()
    {
      // The base setup runs before the transformation is created, with this weaver passed in as
      // its owner.
      base.Initialize();
      transformation = new ConstructorEpilogueTransformation(this);
      // Registers the waived effects of the transformation just built, so this call must follow
      // its creation.
      InvokeApplyWaivedEffects(this, transformation);
      // Each of the three flags is set to false, so woven code is not declared to need a runtime
      // aspect instance, its initialization, or a runtime reflection object.
      SetRequiresRuntimeInstance(this, false);
      SetRequiresRuntimeInstanceInitialization(this, false);
      SetRequiresRuntimeReflectionObject(this, false);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override AspectWeaverInstance CreateAspectWeaverInstance(AspectInstanceInfo aspectInfo)
    {
      // Each aspect instance gets its own weaver instance, linked back to this weaver so it can
      // reach the shared transformation field.
      return new MethodLevelWeaverInstance(this, aspectInfo);
    }

    /// <summary>
    /// Casts both arguments back; passing anything other than this weaver and a transformation
    /// raises InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void InvokeApplyWaivedEffects(object instance, object o)
    {
      ((MethodLevelWeaver) instance).ApplyWaivedEffects((AspectWeaverTransformation) o);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetRequiresRuntimeInstance(object instance, bool value)
    {
      ((MethodLevelWeaver) instance).RequiresRuntimeInstance = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetRequiresRuntimeInstanceInitialization(object instance, bool value)
    {
      ((MethodLevelWeaver) instance).RequiresRuntimeInstanceInitialization = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SetRequiresRuntimeReflectionObject(object instance, bool value)
    {
      ((MethodLevelWeaver) instance).RequiresRuntimeReflectionObject = value;
    }

    [LicenseProvider(typeof (ProductLicenseProvider))]
    private class MethodLevelWeaverInstance : MethodLevelAspectWeaverInstance
    {
      public MethodLevelWeaverInstance(MethodLevelAspectWeaver aspectWeaver, AspectInstanceInfo aspectInfo)
        : base(aspectWeaver, aspectInfo)
      {
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void ProvideAspectTransformations(AspectWeaverTransformationAdder adder)
      {
        // The cast of AspectWeaver to MethodLevelWeaver holds because this private nested class is
        // created only in CreateAspectWeaverInstance.
        AddTransformation(adder, GetTargetElement(this), CreateTransformation(((MethodLevelWeaver) AspectWeaver).transformation, this));
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private static object GetTargetElement(object instance)
      {
        return ((AspectWeaverInstance) instance).TargetElement;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private static object CreateTransformation(object transformation, object o)
      {
        // Produces one transformation instance per aspect weaver instance from the single shared
        // transformation.
        return ((ConstructorEpilogueTransformation) transformation).CreateTransformationInstance((AspectWeaverInstance) o);
      }

      /// <summary>
      /// The target element is cast to IMetadataDeclaration, so a target of another kind fails here
      /// with InvalidCastException.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private static void AddTransformation(object wa, object node, object handler)
      {
        ((AspectWeaverTransformationAdder) wa).Add((IMetadataDeclaration) node, (AspectWeaverTransformationInstance) handler);
      }
    }
  }
}
