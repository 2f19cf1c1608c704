/*
 * Holds the four values sent in a CheckLicense call, which the data contract serializer writes in
 * the declared Order. Each constructor first checks the license for this type through
 * LicenseManager.Validate and the ProductLicenseProvider attribute, which throws if no license is
 * granted, and only then are any fields set.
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

  [EditorBrowsable(EditorBrowsableState.Advanced), GeneratedCode("System.ServiceModel", "4.0.0.0"), LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider)), DebuggerStepThrough, DataContract(Namespace="http://contracts.example/Licensing/v3")]
  internal class CheckLicenseRequestBody
  {
    /// <summary>
    /// EmitDefaultValue=false leaves this element out when license is null, and the same holds for
    /// version and hardwareId.
    /// </summary>
    [DataMember(Order=0, EmitDefaultValue=false)]
    public string license;
    /// <summary>
    /// No EmitDefaultValue setting is given, so the date is always written, even when it is
    /// DateTime.MinValue.
    /// </summary>
    [DataMember(Order=1)]
    public DateTime licenseExpiryDate;
    [DataMember(Order=2, EmitDefaultValue=false)]
    public string version;
    [DataMember(Order=3, EmitDefaultValue=false)]
    public string hardwareId;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequestBody()
    {
      // IsDisabled always returns false, so the check always runs.
      if (!IsDisabled())
      {
        ValidateLicense(ResolveType(typeof(CheckLicenseRequestBody).TypeHandle));
      }
      ReportValidation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequestBody(string license, DateTime licenseExpiryDate, string version, string hardwareId)
    {
      // Validation comes before the assignments, so when a LicenseException is thrown no instance
      // is returned with partly filled fields.
      ValidateLicense(ResolveType(typeof(CheckLicenseRequestBody).TypeHandle));
      ReportValidation();
      this.license = license;
      this.licenseExpiryDate = licenseExpiryDate;
      this.version = version;
      this.hardwareId = hardwareId;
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
