using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;

namespace Lanlafen.Licensing.Validator.Service {
  [EditorBrowsable(EditorBrowsableState.Advanced)]
  [GeneratedCode("System.ServiceModel", "4.0.0.0")]
  [DebuggerStepThrough()]
  [LicenseProvider(typeof(LicenseProviders.ServiceLicenseProvider))]
  [MessageContract(IsWrapped=false)]
  internal partial class CheckLicenseResponse {
    [MessageBodyMember(Namespace="http://licensing-vendor.example/Licensing/v3", Name="CheckLicenseResponse", Order=0)]
    public CheckLicenseResponseBody Body;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseResponse() {
      ValidateLicense(ResolveTypeFromHandle(typeof(CheckLicenseResponse).TypeHandle));
      RunIntegrityCheck();
      InitializeInstance(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseResponse(CheckLicenseResponseBody Body) {
      ValidateLicense(ResolveTypeFromHandle(typeof(CheckLicenseResponse).TypeHandle));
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
