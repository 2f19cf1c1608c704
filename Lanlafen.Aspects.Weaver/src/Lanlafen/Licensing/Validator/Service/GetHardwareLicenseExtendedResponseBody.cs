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
  internal partial class GetHardwareLicenseExtendedResponseBody {
    [DataMember(EmitDefaultValue=false, Order=0)]
    public HardwareLicenseInfo GetHardwareLicenseExtendedResult;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseExtendedResponseBody() {
      ValidateLicense(ResolveTypeFromHandle(typeof(GetHardwareLicenseExtendedResponseBody).TypeHandle));
      RunIntegrityCheck();
      InitializeInstance(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GetHardwareLicenseExtendedResponseBody(HardwareLicenseInfo GetHardwareLicenseExtendedResult) {
      ValidateLicense(ResolveTypeFromHandle(typeof(GetHardwareLicenseExtendedResponseBody).TypeHandle));
      RunIntegrityCheck();
      InitializeInstance(this);
      this.GetHardwareLicenseExtendedResult = GetHardwareLicenseExtendedResult;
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
