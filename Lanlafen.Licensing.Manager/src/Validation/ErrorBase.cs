/*
 * Holds an error text that is fixed at construction; HasError is computed from it, not stored.
 */
namespace Validation
{
    public abstract class ErrorBase
    {
        public string ErrorText { get; private set; }

        /// <summary>
        /// Null and empty text both count as no error.
        /// </summary>
        public bool HasError { get { return !string.IsNullOrEmpty(ErrorText); } }

        protected ErrorBase(string errorText)
        {
            ErrorText = errorText;
        }
    }
}
