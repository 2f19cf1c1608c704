/*
 * Defines the data and message types that carry a hardware license request and the validation
 * reply over a WCF SOAP contract. HardwareLicenseInfo and ValidationResult are data contracts
 * whose string and bool properties raise PropertyChanged only when a stored value actually
 * changes, and GetHardwareLicenseRequest wraps a request body as an unwrapped message. Every
 * constructor first asks LicenseManager to validate the type through its LicenseProvider
 * attribute, which throws LicenseException when no license is granted, and only then runs WarmUp
 * and InitializeInstance. DataContractSerializer does not run constructors when it deserializes,
 * so these checks apply only to instances created with new.
 */
namespace Lanlafen.Licensing.Validator.Service
{
    using System.Runtime.Serialization;
    using System;
    using System.ServiceModel;
    using System.ComponentModel;


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="HardwareLicenseInfo", Namespace="http://vendor.example/Licensing/v3")]
    [global::System.SerializableAttribute()]
    [LicenseProvider(typeof(LicenseProviders.ServiceLicenseProvider))]
    internal partial class HardwareLicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// NonSerialized keeps the extension data out of [Serializable] formatter output, while
        /// DataContractSerializer still round-trips it through ExtensionData.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets a [Serializable] formatter deserialize older streams that lack this
        /// field without failing.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HardwareLicenseField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorTextField;
        
        /// <summary>
        /// Backing delegate for PropertyChanged; it is null while nobody is subscribed, and
        /// RaisePropertyChanged checks for that.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        /// <summary>
        /// Validation comes first, so when LicenseManager throws, WarmUp and InitializeInstance
        /// never run and no instance is returned.
        /// </summary>
        public HardwareLicenseInfo() {
            System.ComponentModel.LicenseManager.Validate(typeof(HardwareLicenseInfo));
            Bootstrap.Initializer.WarmUp();
            InitializeInstance(this);
        }

        /// <summary>
        /// Holds elements from a newer version of the contract that this type does not know, so
        /// they survive a read-then-write round trip.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// EmitDefaultValue=false omits the element when the value is null. Having no Order, it
        /// serializes before ErrorText, which has Order=1.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        internal string HardwareLicense {
            get {
                return this.HardwareLicenseField;
            }
            set {
                // The comparison is by reference, not by content. Assigning a different string
                // object with the same text, such as one built at runtime, still raises the event.
                if ((object.ReferenceEquals(this.HardwareLicenseField, value) != true)) {
                    this.HardwareLicenseField = value;
                    this.RaisePropertyChanged("HardwareLicense");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        internal string ErrorText {
            get {
                return this.ErrorTextField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorTextField, value) != true)) {
                    this.ErrorTextField = value;
                    this.RaisePropertyChanged("ErrorText");
                }
            }
        }
        
        /// <summary>
        /// Subscription uses a lock-free compare-and-swap loop, so two threads subscribing at once
        /// cannot overwrite each other's handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler inEventHandler;
                var eventHandler = this.PropertyChangedField;
                do {
                    inEventHandler = eventHandler;
                    var handler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(inEventHandler, value);
                    // CompareExchange stores the combined delegate only if the field still holds
                    // the snapshot. If another thread changed it first, the returned value differs
                    // and the loop retries from that newer list.
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedField, handler, inEventHandler);
                } while ((eventHandler != inEventHandler));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler inEventHandler;
                var eventHandler = this.PropertyChangedField;
                do {
                    inEventHandler = eventHandler;
                    // Delegate.Remove returns null once the last handler is gone, which puts the
                    // event back in its unsubscribed state.
                    var handler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(inEventHandler, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedField, handler, inEventHandler);
                } while ((eventHandler != inEventHandler));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            // Copying to a local means an unsubscribe that sets the field to null between the
            // check and the call cannot cause a NullReferenceException.
            var propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ValidationResult", Namespace="http://vendor.example/Licensing/v3")]
    [global::System.SerializableAttribute()]
    [LicenseProvider(typeof(LicenseProviders.ServiceLicenseProvider))]
    internal partial class ValidationResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Carries no OptionalField, unlike the string fields, so a [Serializable] stream missing
        /// it fails to deserialize.
        /// </summary>
        private bool IsValidField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LatestVersionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorTextField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        /// <summary>
        /// Uses the same guard order as HardwareLicenseInfo, with validation against this type's
        /// own LicenseProvider attribute.
        /// </summary>
        public ValidationResult() {
            System.ComponentModel.LicenseManager.Validate(typeof(ValidationResult));
            Bootstrap.Initializer.WarmUp();
            InitializeInstance(this);
        }

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// IsRequired=true makes deserialization fail when the IsValid element is absent, so a
        /// reply can never silently default to false.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        internal bool IsValid {
            get {
                return this.IsValidField;
            }
            set {
                // A value comparison, unlike the string setters, so setting the same bool twice
                // raises the event only once.
                if ((this.IsValidField.Equals(value) != true)) {
                    this.IsValidField = value;
                    this.RaisePropertyChanged("IsValid");
                }
            }
        }
        
        /// <summary>
        /// With no Order, it serializes after IsValid because unordered members sort
        /// alphabetically, and it is omitted when null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        internal string LatestVersion {
            get {
                return this.LatestVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.LatestVersionField, value) != true)) {
                    this.LatestVersionField = value;
                    this.RaisePropertyChanged("LatestVersion");
                }
            }
        }
        
        /// <summary>
        /// Order=2 places ErrorText after both unordered members. It is omitted when null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        internal string ErrorText {
            get {
                return this.ErrorTextField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorTextField, value) != true)) {
                    this.ErrorTextField = value;
                    this.RaisePropertyChanged("ErrorText");
                }
            }
        }
        
        /// <summary>
        /// Uses the same compare-and-swap subscription loop as HardwareLicenseInfo's event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler inEventHandler;
                var eventHandler = this.PropertyChangedField;
                do {
                    inEventHandler = eventHandler;
                    var handler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(inEventHandler, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedField, handler, inEventHandler);
                } while ((eventHandler != inEventHandler));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler inEventHandler;
                var eventHandler = this.PropertyChangedField;
                do {
                    inEventHandler = eventHandler;
                    var handler = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(inEventHandler, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedField, handler, inEventHandler);
                } while ((eventHandler != inEventHandler));
            }
        }
        
        /// <summary>
        /// Takes a snapshot of the handler list for the same null-race reason as the other class.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            var propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(IsWrapped=false)]
    [LicenseProvider(typeof(LicenseProviders.ServiceLicenseProvider))]
    internal partial class GetHardwareLicenseRequest {
        
        /// <summary>
        /// Because the contract is unwrapped, this body goes directly into the SOAP body as the
        /// GetHardwareLicense element, with no wrapper element around it.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetHardwareLicense", Namespace="http://vendor.example/Licensing/v3", Order=0)]
        public Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody Body;
        
        /// <summary>
        /// Leaves Body null until the caller assigns it.
        /// </summary>
        public GetHardwareLicenseRequest() {
            System.ComponentModel.LicenseManager.Validate(typeof(GetHardwareLicenseRequest));
            Bootstrap.Initializer.WarmUp();
            InitializeInstance(this);
        }
        
        /// <summary>
        /// Body is assigned only after the license check and initialization succeed, so a thrown
        /// LicenseException leaves no partly built request.
        /// </summary>
        public GetHardwareLicenseRequest(Lanlafen.Licensing.Validator.Service.GetHardwareLicenseRequestBody Body) {
            System.ComponentModel.LicenseManager.Validate(typeof(GetHardwareLicenseRequest));
            Bootstrap.Initializer.WarmUp();
            InitializeInstance(this);
            this.Body = Body;
        }
    }
}
