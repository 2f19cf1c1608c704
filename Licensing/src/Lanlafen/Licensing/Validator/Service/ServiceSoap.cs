namespace Lanlafen.Licensing.Validator.Service {
  using System.ServiceModel;
  using System.CodeDom.Compiler;
  using System.Xml.Serialization;
  

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
  [System.ServiceModel.ServiceContractAttribute(Namespace="http://licensing.example/Licensing/v3", ConfigurationName="Service.ServiceSoap")]
  internal interface ServiceSoap {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Licensing/v3/GetHardwareLicense", ReplyAction="*")]
    GetHardwareLicenseResponse GetHardwareLicense(GetHardwareLicenseRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Licensing/v3/CheckLicense", ReplyAction="*")]
    CheckLicenseResponse CheckLicense(CheckLicenseRequest request);
  }

}
