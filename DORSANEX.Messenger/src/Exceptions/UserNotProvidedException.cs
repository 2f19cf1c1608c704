/*
 * Business error raised when a request has no usable UserId header; both constructors share one
 * fixed message.
 */
using DORSANEX.Core.Exceptions;

namespace DORSANEX.Messenger.Exceptions;

public class UserNotProvidedException : BusinessException
{
	public const string message = "UserId is not set in Http request headers.";

	public UserNotProvidedException()
		: base(message)
	{
	}

	public UserNotProvidedException(Exception innerException)
		: base(message, innerException)
	{
	}
}
