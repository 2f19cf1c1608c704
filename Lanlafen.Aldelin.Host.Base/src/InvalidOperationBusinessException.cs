/*
 * Business exception whose message is supplied by the caller.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Base;

public class InvalidOperationBusinessException : BusinessException
{
    public InvalidOperationBusinessException(string message) : base(message) { }
}
