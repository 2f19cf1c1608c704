/*
 * Business exception with a fixed message for a rejected application security token.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Security;

public class InvalidApplicationSecurityTokenException : BusinessException
{
    public InvalidApplicationSecurityTokenException() : base("Invalid application security token") {}
}
