/*
 * Wraps a CheckLicenseRequestBody as an unwrapped WCF message whose SOAP body holds a single
 * CheckLicense element, and runs a component license check each time an instance is built. Both
 * constructors resolve the class's own Type and pass it to LicenseManager.Validate, which consults
 * the ProductLicenseProvider named on the class and throws a LicenseException when no valid
 * license is granted, so a failed check stops construction before Body is set.
 */
namespace Lanlafen.Licensing.Validator.Service
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.ServiceModel;

  [EditorBrowsable(EditorBrowsableState.Advanced), GeneratedCode("System.ServiceModel", "4.0.0.0"), DebuggerStepThrough, MessageContract(IsWrapped=false), LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  internal class CheckLicenseRequest
  {
    /// <summary>
    /// With IsWrapped=false this member is written straight into the SOAP body as the CheckLicense
    /// element, with no wrapper around it.
    /// </summary>
    [MessageBodyMember(Name="CheckLicense", Namespace="http://contracts.example/Licensing/v3", Order=0)]
    public CheckLicenseRequestBody Body;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequest()
    {
      // IsEnabled always returns true, so validation always runs here.
      if (IsEnabled())
      {
        ValidateLicense(ResolveType(typeof(CheckLicenseRequest).TypeHandle));
      }
      ReportValidation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequest(CheckLicenseRequestBody Body)
    {
      ValidateLicense(ResolveType(typeof(CheckLicenseRequest).TypeHandle));
      if (IsEnabled())
      {
        ReportValidation();
      }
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
