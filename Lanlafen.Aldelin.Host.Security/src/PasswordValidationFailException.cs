/*
 * Business exception whose message is the password validation error text.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Security;

public class PasswordValidationFailException : BusinessException
{
    public PasswordValidationFailException(string error) : base(error) {}
}
