/*
 * Carries the HardwareLicenseInfo returned by a CheckLicense call as its single data member.
 * Unlike the other message classes here, its constructors never call LicenseManager.Validate, so
 * building one runs no license check.
 */
namespace Lanlafen.Licensing.Validator.Service
{
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  [DebuggerStepThrough, LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider)), GeneratedCode("System.ServiceModel", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced), DataContract(Namespace="http://contracts.example/Licensing/v3")]
  internal class CheckLicenseResponseBody
  {
    /// <summary>
    /// Left out of the serialized body when it is null.
    /// </summary>
    [DataMember(Order=0, EmitDefaultValue=false)]
    public HardwareLicenseInfo CheckLicenseResult;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseResponseBody()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CheckLicenseResponseBody(HardwareLicenseInfo CheckLicenseResult)
    {
      this.CheckLicenseResult = CheckLicenseResult;
    }
  }
}
