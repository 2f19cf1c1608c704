/*
 * Carries the HardwareLicenseInfo result of a GetHardwareLicense call as one data member in the
 * contract namespace. Both constructors first call LicenseManager.Validate for this type, which
 * uses the ProductLicenseProvider attribute and throws on refusal, and then call ReportValidation.
 * The second constructor stores the result only after those calls.
 */
namespace Lanlafen.Licensing.Validator.Service
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0"), LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider)), EditorBrowsable(EditorBrowsableState.Advanced), DataContract(Namespace="http://contracts.example/Licensing/v3")]
  internal class GetHardwareLicenseResponseBody
  {
    /// <summary>
    /// EmitDefaultValue=false drops this element from the XML when the result is null.
    /// </summary>
    [DataMember(Order=0, EmitDefaultValue=false)]
    public HardwareLicenseInfo GetHardwareLicenseResult;

    /// <summary>
    /// The data contract serializer does not call constructors when it reads a message, so this
    /// check runs only when code builds an instance directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseResponseBody()
    {
      ValidateLicense(ResolveType(typeof(GetHardwareLicenseResponseBody).TypeHandle));
      ReportValidation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseResponseBody(HardwareLicenseInfo GetHardwareLicenseResult)
    {
      ValidateLicense(ResolveType(typeof(GetHardwareLicenseResponseBody).TypeHandle));
      // IsEnabled always returns true, so ReportValidation runs on both construction paths.
      if (IsEnabled())
      {
        ReportValidation();
      }
      this.GetHardwareLicenseResult = GetHardwareLicenseResult;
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
