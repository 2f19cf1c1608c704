namespace Lanlafen.Licensing.Validator.Service {
    
    
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviding.ProductLicenseProvider))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class ServiceSoapClient : System.ServiceModel.ClientBase<Lanlafen.Licensing.Validator.Service.ServiceSoap>, Lanlafen.Licensing.Validator.Service.ServiceSoap {
        
        public ServiceSoapClient() {
            System.ComponentModel.LicenseManager.Validate(typeof(ServiceSoapClient));
        }
        
        public ServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            System.ComponentModel.LicenseManager.Validate(typeof(ServiceSoapClient));
        }
        
        public ServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            System.ComponentModel.LicenseManager.Validate(typeof(ServiceSoapClient));
        }
        
        public ServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            System.ComponentModel.LicenseManager.Validate(typeof(ServiceSoapClient));
        }
        
        public ServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            System.ComponentModel.LicenseManager.Validate(typeof(ServiceSoapClient));
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Lanlafen.Licensing.Validator.Service.GetHardwareLicenseResponse Lanlafen.Licensing.Validator.Service.ServiceSoap.GetHardwareLicense(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequest request) {
            return base.Channel.GetHardwareLicense(request);
        }
        
        public Lanlafen.Licensing.Validator.Service.HardwareLicenseInfo GetHardwareLicense(string license, string hardwareId, string name) {
            Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequest inValue = new Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequest();
            inValue.Body = new Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody();
            inValue.Body.license = license;
            inValue.Body.hardwareId = hardwareId;
            inValue.Body.name = name;
            Lanlafen.Licensing.Validator.Service.GetHardwareLicenseResponse retVal = ((Lanlafen.Licensing.Validator.Service.ServiceSoap)(this)).GetHardwareLicense(inValue);
            return retVal.Body.GetHardwareLicenseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Lanlafen.Licensing.Validator.Service.CheckLicenseResponse Lanlafen.Licensing.Validator.Service.ServiceSoap.CheckLicense(Lanlafen.Licensing.Validator.Service.CheckLicenseRequest request) {
            return base.Channel.CheckLicense(request);
        }
        
        public Lanlafen.Licensing.Validator.Service.ValidationResult CheckLicense(string license, System.DateTime licenseExpiryDate, string version, string hardwareId) {
            Lanlafen.Licensing.Validator.Service.CheckLicenseRequest inValue = new Lanlafen.Licensing.Validator.Service.CheckLicenseRequest();
            inValue.Body = new Lanlafen.Licensing.Validator.Service.CheckLicenseRequestBody();
            inValue.Body.license = license;
            inValue.Body.licenseExpiryDate = licenseExpiryDate;
            inValue.Body.version = version;
            inValue.Body.hardwareId = hardwareId;
            Lanlafen.Licensing.Validator.Service.CheckLicenseResponse retVal = ((Lanlafen.Licensing.Validator.Service.ServiceSoap)(this)).CheckLicense(inValue);
            return retVal.Body.CheckLicenseResult;
        }
    }
}
