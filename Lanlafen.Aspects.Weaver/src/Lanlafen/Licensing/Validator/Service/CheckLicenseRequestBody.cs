using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;

namespace Lanlafen.Licensing.Validator.Service {
  [EditorBrowsable(EditorBrowsableState.Advanced)]
  [GeneratedCode("System.ServiceModel", "4.0.0.0")]
  [DebuggerStepThrough()]
  [LicenseProvider(typeof(LicenseProviders.ServiceLicenseProvider))]
  [DataContract(Namespace="http://licensing-vendor.example/Licensing/v3")]
  internal partial class CheckLicenseRequestBody {
    [DataMember(EmitDefaultValue=false, Order=0)]
    public string license;

    [DataMember(Order=1)]
    public DateTime licenseExpiryDate;

    [DataMember(EmitDefaultValue=false, Order=2)]
    public string version;

    [DataMember(EmitDefaultValue=false, Order=3)]
    public string hardwareId;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequestBody() {
      ValidateLicense(ResolveTypeFromHandle(typeof(CheckLicenseRequestBody).TypeHandle));
      RunIntegrityCheck();
      InitializeInstance(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequestBody(string license, DateTime licenseExpiryDate, string version, string hardwareId) {
      ValidateLicense(ResolveTypeFromHandle(typeof(CheckLicenseRequestBody).TypeHandle));
      RunIntegrityCheck();
      InitializeInstance(this);
      this.license = license;
      this.licenseExpiryDate = licenseExpiryDate;
      this.version = version;
      this.hardwareId = hardwareId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type ResolveTypeFromHandle(RuntimeTypeHandle e) {
      return Type.GetTypeFromHandle(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ValidateLicense(Type e) {
      LicenseManager.Validate(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void RunIntegrityCheck() {
      Bootstrap.Initializer.WarmUp();
    }
  }
}
