/*
 * Keeps one error text, set once through the constructor and read through ErrorText. The setter is
 * private, so derived classes cannot replace the text.
 */
namespace Validation {
    public abstract class ValidationBase {

        private string _;
        
        public string ErrorText {
            get {
                return this._;
            }
            private set {
                this._ = value;
            }
        }
        
        
        public bool IsValid2() {
            return !IsEmptyText(this.ErrorText);
        }
        
        /// <summary>
        /// The hook runs before ErrorText is stored, and both happen before any derived constructor
        /// body.
        /// </summary>
        protected ValidationBase(string errorText) {
            ResetState();
            this.ErrorText = errorText;
        }

        internal static bool IsStrict() {
            return true;
        }

        internal static bool IsLenient() {
            return false;
        }

        /// <summary>
        /// Because of the cast, a null argument counts as empty, while a non-string object throws
        /// InvalidCastException before any check.
        /// </summary>
        internal static bool IsEmptyText(object text) {
            return string.IsNullOrEmpty((string)text);
        }

        internal static void ResetState() {
            App.Bootstrap.Bootstrapper.EmptyHook();
        }
    }
}
