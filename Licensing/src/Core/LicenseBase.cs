/*
 * Holds a licence's name and value, which are set once by the protected constructor and read
 * through the public getters. The setters are private, so derived classes cannot change either
 * value after construction.
 */
namespace Core {
    public abstract class LicenseBase {

        private string name;

        private string value;

        public string GetName() {
            return this.name;
        }

        private void SetName(string name) {
            this.name = name;
        }
        
        public string GetValue() {
            return this.value;
        }

        private void SetValue(string value) {
            this.value = value;
        }
        
        /// <summary>
        /// The bootstrap hook runs before anything is stored, so a derived constructor body only
        /// starts after name and value are set.
        /// </summary>
        protected LicenseBase(string name, string value) {
            ResetState();
            SetName(name);
            SetValue(value);
        }

        internal static bool IsActive() {
            return true;
        }

        internal static bool IsDisabled() {
            return false;
        }

        internal static void ResetState() {
            App.Bootstrap.Bootstrapper.EmptyHook();
        }
    }
}
