/*
 * Business exception carrying a caller-supplied message about invalid login data.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Security;

public class LoginValidationException : BusinessException
{
    public LoginValidationException(string message)
        : base(message) {}
}
