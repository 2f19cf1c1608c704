/*
 * Business exception with a fixed message for a login that was not found.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Security;

public class LoginNotFoundException : BusinessException
{
    public LoginNotFoundException() : base("Login not found") {}
}
