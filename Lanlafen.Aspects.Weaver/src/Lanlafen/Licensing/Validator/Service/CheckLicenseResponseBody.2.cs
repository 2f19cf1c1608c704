namespace Lanlafen.Licensing.Validator.Service {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vendor.example/Licensing/v3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviding.ProductLicenseProvider))]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class CheckLicenseResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Lanlafen.Licensing.Validator.Service.ValidationResult CheckLicenseResult;
        
        public CheckLicenseResponseBody() {
            System.ComponentModel.LicenseManager.Validate(typeof(CheckLicenseResponseBody));
        }
        
        public CheckLicenseResponseBody(Lanlafen.Licensing.Validator.Service.ValidationResult CheckLicenseResult) {
            System.ComponentModel.LicenseManager.Validate(typeof(CheckLicenseResponseBody));
            this.CheckLicenseResult = CheckLicenseResult;
        }
    }
}
