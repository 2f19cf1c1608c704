/*
 * Holds the values a license check sends: the license and hardware id passed to the base class,
 * plus the expiry date and version. CheckLicenseValidity reads GetExpiryDate and Version together
 * with the base members. Nothing can change these values after construction.
 */
namespace Versioning {
    
    
    public class LicenseVersionInfo : global::AfASD5l6t76Nbw2IAj.ReportBase {
        
        private global::System.DateTime expiryDate;

        private string version;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LicenseVersionInfo(string license, global::System.DateTime expiryDate, string version, string hardwareId) :
                base(license, hardwareId) {
            // Bootstrapping runs on every construction, after the base constructor and before this
            // class's fields are set.
            InitializeStaticState();
            SetExpiryDate(expiryDate);
            Version = version;
        }

        public string Version {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]            get {
                return this.version;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]            private set {
                this.version = value;
            }
        }
        
        /// <summary>
        /// The expiry date is read through this method and not through a property, and only the
        /// private SetExpiryDate writes it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]        [System.Runtime.CompilerServices.SpecialName]
        public global::System.DateTime GetExpiryDate() {
            return this.expiryDate;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]        [System.Runtime.CompilerServices.SpecialName]
        private void SetExpiryDate(global::System.DateTime value) {
            this.expiryDate = value;
        }

        /// <summary>
        /// Being internal, this lets other code in the assembly run the same bootstrap call that
        /// the constructor makes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]        
        internal static void InitializeStaticState() {
            global::Bootstrap.Bootstrapper.Initialize();
        }
    }
}
