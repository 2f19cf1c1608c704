/*
 * Wraps a GetHardwareLicenseResponseBody as an unwrapped WCF message whose single body element is
 * GetHardwareLicenseResponse. Each constructor validates a license for this type through
 * LicenseManager.Validate before anything else. The ProductLicenseProvider attribute decides the
 * outcome and a refusal throws, so Body is only assigned after a check has passed.
 */
namespace Lanlafen.Licensing.Validator.Service
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.ServiceModel;

  [DebuggerStepThrough, MessageContract(IsWrapped=false), GeneratedCode("System.ServiceModel", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced), LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  internal class GetHardwareLicenseResponse
  {
    [MessageBodyMember(Name="GetHardwareLicenseResponse", Namespace="http://contracts.example/Licensing/v3", Order=0)]
    public GetHardwareLicenseResponseBody Body;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseResponse()
    {
      // IsDisabled always returns false, so validation is never skipped here and the result
      // matches the unconditional call in the other constructor.
      if (!IsDisabled())
      {
        ValidateLicense(ResolveType(typeof(GetHardwareLicenseResponse).TypeHandle));
      }
      ReportValidation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseResponse(GetHardwareLicenseResponseBody Body)
    {
      ValidateLicense(ResolveType(typeof(GetHardwareLicenseResponse).TypeHandle));
      ReportValidation();
      this.Body = Body;
    }

    /// <summary>
    /// Turns the handle from typeof(...).TypeHandle back into the Type that LicenseManager.Validate
    /// expects.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type ResolveType(RuntimeTypeHandle handle)
    {
      return Type.GetTypeFromHandle(handle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense(Type type)
    {
      LicenseManager.Validate(type);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ReportValidation()
    {
      App.Core.Placeholder.DoNothing();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsEnabled()
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsDisabled()
    {
      return false;
    }
  }
}
