/*
 * Binds five aspect types to their weavers for PostSharp, but only after the current project
 * passes a licence check. Initialize first asks ShouldSkipWeaving. It then builds a
 * LicenseValidator from the task's Project and binds the weavers only when IsValid is true. The
 * static members CurrentLicense and ErrorMessages hold state shared across the run. Small static
 * helpers, each marked NoInlining, give access to the project, type resolution and
 * LicenseManager.Validate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PostSharp.Sdk;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.CodeModel;
using PostSharp.Sdk.Extensibility;
using LicenseProviding;
using PostSharp.Sdk.Extensibility.Tasks;
using PostSharp.Sdk.CodeModel.TypeSignatures;
using AspectWeaving;
using AspectWeaving2;
using AspectWeaving3;
using AspectWeaving4;
using LicensedWeaving;
using PartnerAssemblyValidation;

namespace Lanlafen.Aspects.Weaver
{
  #pragma warning disable 618
  
  /// <summary>
  /// The attribute names ProductLicenseProvider as the provider that LicenseManager.Validate
  /// consults for this type.
  /// </summary>
  [LicenseProvider(typeof(ProductLicenseProvider))]
  public sealed class PlugIn: AspectWeaverPlugIn
  {
    /// <summary>
    /// The licence the validator accepted for this build; null when it read none (the project is the
    /// vendor's own or references a partner's assembly). The transformations check its edition.
    /// </summary>
    internal static Lanlafen.Licensing.LicenseInfo CurrentLicense { get; set; }

    /// <summary>
    /// Licence messages already written in this run, so each is written once.
    /// </summary>
    internal static readonly List<string> ErrorMessages = new List<string>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Initialize()
    {
      // As shown, ShouldSkipWeaving returns false, so control always reaches the licence check.
      if (ShouldSkipWeaving())
        return;
      // An invalid licence returns before any binding, so none of the five aspect types below is
      // woven.
      if (!new LicenseValidator((Project) GetProject(this)).IsValid)
        return;
      BindAspectWeaver<ReplaceAutoProperty, LicensedMethodAspectWeaver>();
      BindAspectWeaver<ImplementConstructorEpilogue, MethodLevelWeaver>();
      BindAspectWeaver<NotSupportedAttribute, NotSupportedAspectWeaver>();
      BindAspectWeaver<ImplementConstructor, LicensedTypeWeaver>();
      BindAspectWeaver<ImplementFactoryMethod, TypeAspectWeaver>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetProject(object e)
    {
      // The cast to PostSharp's Task throws InvalidCastException when e is not a Task.
      return (object) ((Task) e).Project;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsWeavingEnabled()
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool ShouldSkipWeaving()
    {
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.Type ResolveType(RuntimeTypeHandle e)
    {
      return System.Type.GetTypeFromHandle(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense(System.Type e)
    {
      // LicenseManager.Validate throws LicenseException when no valid licence can be granted for
      // e.
      LicenseManager.Validate(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void RunLicenseStartup()
    {
      App.Core.Placeholder.DoNothing();
    }
  }
}
