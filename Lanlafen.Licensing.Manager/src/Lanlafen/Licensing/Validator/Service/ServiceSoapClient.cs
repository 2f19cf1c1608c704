namespace Lanlafen.Licensing.Validator.Service {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class ServiceSoapClient : System.ServiceModel.ClientBase<ServiceSoap>, ServiceSoap {
        
        public ServiceSoapClient() : 
                base() {
            InitializeClientRuntime();
        }
        
        public ServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            InitializeClientRuntime();
        }
        
        public ServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            InitializeClientRuntime();
        }
        
        public ServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            InitializeClientRuntime();
        }
        
        public ServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            InitializeClientRuntime();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHardwareLicenseResponse ServiceSoap.GetHardwareLicense(GetHardwareLicenseRequest request) {
            return ((GetHardwareLicenseResponse)(InvokeGetHardwareLicense(base.Channel, request)));
        }
        
        public HardwareLicenseInfo GetHardwareLicense(string license, string hardwareId, string name) {
            GetHardwareLicenseRequest inValue = new GetHardwareLicenseRequest();
            inValue.Body = new GetHardwareLicenseRequestBody();
            inValue.Body.license = license;
            inValue.Body.hardwareId = hardwareId;
            inValue.Body.name = name;
            GetHardwareLicenseResponse retVal = ((GetHardwareLicenseResponse)(InvokeGetHardwareLicense(this, inValue)));
            return retVal.Body.GetHardwareLicenseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHardwareLicenseExtendedResponse ServiceSoap.GetHardwareLicenseExtended(GetHardwareLicenseExtendedRequest request) {
            return ((GetHardwareLicenseExtendedResponse)(InvokeGetHardwareLicenseExtended(base.Channel, request)));
        }
        
        public HardwareLicenseInfo GetHardwareLicenseExtended(string license, string hardwareId, string name, string extraInfo) {
            GetHardwareLicenseExtendedRequest inValue = new GetHardwareLicenseExtendedRequest();
            inValue.Body = new GetHardwareLicenseExtendedRequestBody();
            inValue.Body.license = license;
            inValue.Body.hardwareId = hardwareId;
            inValue.Body.name = name;
            inValue.Body.extraInfo = extraInfo;
            GetHardwareLicenseExtendedResponse retVal = ((GetHardwareLicenseExtendedResponse)(InvokeGetHardwareLicenseExtended(this, inValue)));
            return retVal.Body.GetHardwareLicenseExtendedResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckLicenseResponse ServiceSoap.CheckLicense(CheckLicenseRequest request) {
            return ((CheckLicenseResponse)(InvokeCheckLicense(base.Channel, request)));
        }
        
        public ValidationResult CheckLicense(string license, System.DateTime licenseExpiryDate, string version, string hardwareId) {
            CheckLicenseRequest inValue = new CheckLicenseRequest();
            inValue.Body = new CheckLicenseRequestBody();
            inValue.Body.license = license;
            inValue.Body.licenseExpiryDate = licenseExpiryDate;
            inValue.Body.version = version;
            inValue.Body.hardwareId = hardwareId;
            CheckLicenseResponse retVal = ((CheckLicenseResponse)(InvokeCheckLicense(this, inValue)));
            return retVal.Body.CheckLicenseResult;
        }
        
        internal static void InitializeClientRuntime() {
            Bootstrap.Bootstrapper.Initialize();
        }
        
        internal static object InvokeGetHardwareLicense(object client, object request) {
            return ((ServiceSoap)(client)).GetHardwareLicense((GetHardwareLicenseRequest)(request));
        }
        
        internal static object InvokeGetHardwareLicenseExtended(object client, object request) {
            return ((ServiceSoap)(client)).GetHardwareLicenseExtended((GetHardwareLicenseExtendedRequest)(request));
        }
        
        internal static object InvokeCheckLicense(object client, object request) {
            return ((ServiceSoap)(client)).CheckLicense((CheckLicenseRequest)(request));
        }
    }
}
