namespace Lanlafen.Licensing.Validator.Service {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/Licensing/v3", ConfigurationName="Service.ServiceSoap")]
    internal interface ServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/v3/GetHardwareLicense", ReplyAction="*")]
        Lanlafen.Licensing.Validator.Service.GetHardwareLicenseResponse GetHardwareLicense(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://vendor.example/Licensing/v3/CheckLicense", ReplyAction="*")]
        Lanlafen.Licensing.Validator.Service.CheckLicenseResponse CheckLicense(Lanlafen.Licensing.Validator.Service.CheckLicenseRequest request);
    }
}
