using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;


namespace Lanlafen.Licensing.Validator.Service
{
  [GeneratedCode("System.ServiceModel", "4.0.0.0"), DebuggerStepThrough, EditorBrowsable(EditorBrowsableState.Advanced)]
  [DataContract(Namespace="http://licensing-vendor.example/Licensing/v3")]
  internal class CheckLicenseRequestBody
  {
    [DataMember(Order=0, EmitDefaultValue=false)]
    public string license;
    [DataMember(Order=1)]
    public DateTime licenseExpiryDate;
    [DataMember(Order=2, EmitDefaultValue=false)]
    public string version;
    [DataMember(Order=3, EmitDefaultValue=false)]
    public string hardwareId;

    public CheckLicenseRequestBody()
    {
    }

    public CheckLicenseRequestBody(string license, DateTime licenseExpiryDate, string version, string hardwareId)
    {
      this.license = license;
      this.licenseExpiryDate = licenseExpiryDate;
      this.version = version;
      this.hardwareId = hardwareId;
    }
  }
}
