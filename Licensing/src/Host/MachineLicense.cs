namespace Host {
    using System;
    
    
    public class MachineLicense : Core.LicenseBase {

        /// <summary>
        /// Only SetLabel, which is private, writes this field, so it stays null unless this class
        /// sets it.
        /// </summary>
        private string label;
        
        /// <summary>
        /// The label is this machine's name; the service gets it with the licence and hardware id.
        /// </summary>
        public MachineLicense(string name, string value) : base(name, value) {
            Initialize();
            SetLabel((string) GetMachineName());
        }

        public string GetLabel() {
            return this.label;
        }

        private void SetLabel(string value) {
            this.label = value;
        }

        internal static bool IsSupported() {
            return true;
        }

        internal static bool IsUnsupported() {
            return false;
        }

        internal static void Initialize() {
            App.Bootstrap.Bootstrapper.EmptyHook();
        }

        /// <summary>
        /// Returns the machine name boxed as object, so callers must cast it back to string.
        /// </summary>
        internal static object GetMachineName() {
            return Environment.MachineName;
        }
    }
}
