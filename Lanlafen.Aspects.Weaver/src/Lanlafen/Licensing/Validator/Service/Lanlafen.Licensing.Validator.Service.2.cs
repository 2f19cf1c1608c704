namespace Lanlafen.Licensing.Validator.Service {
    
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ComponentModel.LicenseProviderAttribute(typeof(global::LicenseProviding.ProductLicenseProvider))]
    internal partial class GetHardwareLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetHardwareLicense", Namespace="http://vendor.example/Licensing/v3", Order=0)]
        public Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody Body;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetHardwareLicenseRequest() {
            ValidateLicense(ToType(typeof(GetHardwareLicenseRequest).TypeHandle));
            RunStartupCheck();
            InitializeInstance(this);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetHardwareLicenseRequest(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody Body) {
            ValidateLicense(ToType(typeof(GetHardwareLicenseRequest).TypeHandle));
            RunStartupCheck();
            InitializeInstance(this);
            this.Body = Body;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type ToType(System.RuntimeTypeHandle handle) {
            return System.Type.GetTypeFromHandle(handle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ValidateLicense(System.Type type) {
            System.ComponentModel.LicenseManager.Validate(type);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunStartupCheck() {
            global::CsvSupport.Placeholder.DoNothing();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(global::LicenseProviding.ProductLicenseProvider))]
    [System.Runtime.Serialization.DataContractAttribute(Name="HardwareLicenseInfo", Namespace="http://vendor.example/Licensing/v3")]
    internal partial class HardwareLicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HardwareLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorTextField;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type ToType(System.RuntimeTypeHandle handle) {
            return System.Type.GetTypeFromHandle(handle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ValidateLicense(System.Type type) {
            System.ComponentModel.LicenseManager.Validate(type);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunStartupCheck() {
            global::CsvSupport.Placeholder.DoNothing();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HardwareLicenseInfo() {
            ValidateLicense(ToType(typeof(HardwareLicenseInfo).TypeHandle));
            RunStartupCheck();
            InitializeInstance(this);
        }
        
        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 
    this.extensionDataField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMember(EmitDefaultValue=false)]
        internal string HardwareLicense {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 
    this.HardwareLicenseField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                if ((AreSameReference(this.HardwareLicenseField, value) == false)) {
                    this.HardwareLicenseField = value;
                    this.RaisePropertyChanged(global::StringTable.Messages.GetString(2380));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Order=1)]
        internal string ErrorText {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 
    this.ErrorTextField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                if ((AreSameReference(this.ErrorTextField, value) == false)) {
                    this.ErrorTextField = value;
                    this.RaisePropertyChanged(global::StringTable.Messages.GetString(2414));
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreSameReference(object first, object second) {
            return object.ReferenceEquals(first, second);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                InvokePropertyChanged(handler, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokePropertyChanged(object handler, object sender, object args) {
            ((System.ComponentModel.PropertyChangedEventHandler)handler).Invoke(sender, (System.ComponentModel.PropertyChangedEventArgs)args);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(global::LicenseProviding.ProductLicenseProvider))]
    [System.Runtime.Serialization.DataContractAttribute(Name="ValidationResult", Namespace="http://vendor.example/Licensing/v3")]
    internal partial class ValidationResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool IsValidField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LatestVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorTextField;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type ToType(System.RuntimeTypeHandle handle) {
            return System.Type.GetTypeFromHandle(handle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ValidateLicense(System.Type type) {
            System.ComponentModel.LicenseManager.Validate(type);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunStartupCheck() {
            global::CsvSupport.Placeholder.DoNothing();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValidationResult() {
            ValidateLicense(ToType(typeof(ValidationResult).TypeHandle));
            RunStartupCheck();
            InitializeInstance(this);
        }
        
        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 
    this.extensionDataField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMember(IsRequired=true)]
        internal bool IsValid {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 
    this.IsValidField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                if ((this.IsValidField.Equals(value) == false)) {
                    this.IsValidField = value;
                    this.RaisePropertyChanged(global::StringTable.Messages.GetString(2436));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember(EmitDefaultValue=false)]
        internal string LatestVersion {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 
    this.LatestVersionField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                if ((AreSameReference(this.LatestVersionField, value) == false)) {
                    this.LatestVersionField = value;
                    this.RaisePropertyChanged(global::StringTable.Messages.GetString(2454));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Order=2)]
        internal string ErrorText {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return 
    this.ErrorTextField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                if ((AreSameReference(this.ErrorTextField, value) == false)) {
                    this.ErrorTextField = value;
                    this.RaisePropertyChanged(global::StringTable.Messages.GetString(2484));
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreSameReference(object first, object second) {
            return object.ReferenceEquals(first, second);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                InvokePropertyChanged(handler, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokePropertyChanged(object handler, object sender, object args) {
            ((System.ComponentModel.PropertyChangedEventHandler)handler).Invoke(sender, (System.ComponentModel.PropertyChangedEventArgs)args);
        }
    }
}
