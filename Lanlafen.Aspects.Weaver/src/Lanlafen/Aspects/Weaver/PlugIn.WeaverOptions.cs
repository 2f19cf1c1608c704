/*
 * Registers aspect weavers with the PostSharp weaving pipeline once the current project passes
 * validation. It also exposes small static helpers for reaching the task's project, resolving
 * types, checking the license and running setup. Initialize is the entry point, and each helper is
 * a single delegated call.
 */
using System;
using System.ComponentModel;
using PostSharp.Sdk.AspectWeaver;
using PostSharp.Sdk.Extensibility;
using System.Runtime.CompilerServices;
using AIpmX0GCRRgmLUSOZ4;
using Bootstrap;
using c8rCSnonf8fTqw89he;
using DMqyxDfSQcMBrdKfRG;
using EhLjfN7k7F6NyGDKDp;
using MethodAspectWeaving;
using nAUGRD2mePlOOSSkNrt;
using wcdMjeksvpH5XA1wWS;

namespace Lanlafen.Aspects.Weaver
{
  [LicenseProvider(typeof(LicenseHelper))]
  public sealed class PlugIn : AspectWeaverPlugIn
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Initialize()
    {
      // GetProject is passed the plug-in itself, and its cast works because the plug-in is a Task.
      // If validation fails, no weaver below is bound.
      if (!new ProjectValidator((Project)GetProject(this)).IsValid) {
        return;
      }

      // Each binding pairs an aspect type with the type that handles it.
      BindAspectWeaver<ReplaceAutoProperty, AutoPropertyOptions>();
      BindAspectWeaver<ImplementConstructorEpilogue, ConstructorEpilogueOptions>();
      BindAspectWeaver<NotSupportedAttribute, NotSupportedMethodWeaver>();
      BindAspectWeaver<ImplementConstructor, ConstructorOptions>();
      BindAspectWeaver<ImplementFactoryMethod, FactoryMethodOptions>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetProject(object e) => ((Task)e).Project;

    /// <summary>
    /// Always returns true, with no condition behind it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsEnabled() => true;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type GetTypeFromHandle(RuntimeTypeHandle e) => Type.GetTypeFromHandle(e);

    /// <summary>
    /// LicenseManager.Validate throws LicenseException when the provider named on the class grants
    /// no valid license, so a normal return means success.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense(Type e) => LicenseManager.Validate(e);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void RunDeferredSetup() => Bootstrapper.Initialize();
  }
}
