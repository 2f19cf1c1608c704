/*
 * Pairs a title with the error text kept by ValidationBase. The base constructor stores the error
 * text first, then this constructor runs its hook and stores the title.
 */
namespace Messages {
    public class ValidatedEntry : Validation.ValidationBase {

        private string _;
        
        /// <summary>
        /// A null title is stored as given, and GetTitle then returns null.
        /// </summary>
        public ValidatedEntry(string title, string errorText) : base(errorText) {
            ClearState();
            SetTitle(title);
        }

        public string GetTitle() {
            return this._;
        }

        private void SetTitle(string value) {
            this._ = value;
        }

        internal static bool IsEligible() {
            return true;
        }

        internal static bool IsIneligible() {
            return false;
        }

        internal static void ClearState() {
            App.Bootstrap.Bootstrapper.EmptyHook();
        }
    }
}
