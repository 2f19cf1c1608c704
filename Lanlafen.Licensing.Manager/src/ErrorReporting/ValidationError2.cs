/*
 * Pairs a code with the error text held by ErrorBase. Both are fixed at construction and read back
 * through ReadCode and ErrorText.
 */
using Validation;

namespace ErrorReporting
{
    public class ValidationError2 : ErrorBase
    {
        private string code;

        public ValidationError2(string code, string errorText)
            : base(errorText)
        {
            SetCode(code);
        }

        public string ReadCode()
        {
            return code;
        }

        private void SetCode(string value)
        {
            code = value;
        }
    }
}
