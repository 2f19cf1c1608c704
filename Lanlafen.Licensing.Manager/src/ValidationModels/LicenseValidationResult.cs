/*
 * Carries the outcome of a license check: a three-state validity flag, the latest version reported
 * by the service, and the error text kept by the base class. The setters are private, so the
 * values are fixed when the object is constructed.
 */
namespace ValidationModels {
    
    
    public sealed class LicenseValidationResult : global::Validation.ErrorBase {
        
        /// <summary>
        /// Null when the check failed before the service answered, as produced by the catch in
        /// CheckLicenseValidity.
        /// </summary>
        private System.Nullable<bool> isValid;

        private string latestVersion;

        public System.Nullable<bool> IsValid {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]            get {
                return this.isValid;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]            private set {
                this.isValid = value;
            }
        }
        
        public string LatestVersion {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]            get {
                return this.latestVersion;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]            private set {
                this.latestVersion = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]        
        public LicenseValidationResult(System.Nullable<bool> isValid, string latestVersion, string errorText) : 
                base(errorText) {
            // Bootstrapper.Initialize runs on every construction, after the base constructor has
            // stored the error text and before the properties are assigned.
            global::Bootstrap.Bootstrapper.Initialize();
            IsValid = isValid;
            LatestVersion = latestVersion;
        }
    }
}
