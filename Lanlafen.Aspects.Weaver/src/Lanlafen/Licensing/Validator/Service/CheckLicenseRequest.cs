using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;

namespace Lanlafen.Licensing.Validator.Service {
  [EditorBrowsable(EditorBrowsableState.Advanced)]
  [MessageContract(IsWrapped=false)]
  [GeneratedCode("System.ServiceModel", "4.0.0.0")]
  [DebuggerStepThrough()]
  [LicenseProvider(typeof(LicenseProviders.ServiceLicenseProvider))]
  internal partial class CheckLicenseRequest {
    [MessageBodyMember(Namespace="http://licensing-vendor.example/Licensing/v3", Name="CheckLicense", Order=0)]
    public CheckLicenseRequestBody Body;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequest() {
      ValidateLicense(ResolveTypeFromHandle(typeof(CheckLicenseRequest).TypeHandle));
      RunIntegrityCheck();
      InitializeInstance(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseRequest(CheckLicenseRequestBody Body) {
      ValidateLicense(ResolveTypeFromHandle(typeof(CheckLicenseRequest).TypeHandle));
      RunIntegrityCheck();
      InitializeInstance(this);
      this.Body = Body;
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
