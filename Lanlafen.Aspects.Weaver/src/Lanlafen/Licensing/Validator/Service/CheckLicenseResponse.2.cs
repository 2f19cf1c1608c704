namespace Lanlafen.Licensing.Validator.Service
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.ServiceModel;

  [GeneratedCode("System.ServiceModel", "4.0.0.0"), MessageContract(IsWrapped=false), EditorBrowsable(EditorBrowsableState.Advanced), DebuggerStepThrough, LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  internal class CheckLicenseResponse
  {
    [MessageBodyMember(Name="CheckLicenseResponse", Namespace="http://contracts.example/Licensing/v3", Order=0)]
    public CheckLicenseResponseBody Body;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseResponse()
    {
      if (IsEnabled())
      {
        ValidateLicense(ResolveType(typeof(CheckLicenseResponse).TypeHandle));
      }
      ReportValidation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseResponse(CheckLicenseResponseBody Body)
    {
      if (IsEnabled())
      {
        ValidateLicense(ResolveType(typeof(CheckLicenseResponse).TypeHandle));
      }
      ReportValidation();
      this.Body = Body;
    }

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
