namespace Lanlafen.Licensing.Validator.Service
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  [GeneratedCode("System.ServiceModel", "4.0.0.0"), DebuggerStepThrough, EditorBrowsable(EditorBrowsableState.Advanced), DataContract(Namespace="http://contracts.example/Licensing/v3"), LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  internal class GetHardwareLicenseRequestBody
  {
    [DataMember(Order=0, EmitDefaultValue=false)]
    public string license;
    [DataMember(Order=1, EmitDefaultValue=false)]
    public string hardwareId;
    [DataMember(Order=2, EmitDefaultValue=false)]
    public string name;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseRequestBody()
    {
      if (IsEnabled())
      {
        ValidateLicense(ResolveType(typeof(GetHardwareLicenseRequestBody).TypeHandle));
        ReportValidation();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseRequestBody(string license, string hardwareId, string name)
    {
      if (IsEnabled())
      {
        ValidateLicense(ResolveType(typeof(GetHardwareLicenseRequestBody).TypeHandle));
        ReportValidation();
      }
      this.license = license;
      this.hardwareId = hardwareId;
      this.name = name;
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
