/*
 * Business exception for Windows login failures, carrying the caller's message.
 */
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.Security;

public class WindowsLoginException : BusinessException
{
    public WindowsLoginException(string message) : base(message) { }
}
