/*
 * Reads the calling user's id from the UserId request header and reports a missing or unusable
 * value with a business exception carrying a fixed message.
 */
using DORSANEX.Core.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

namespace DORSANEX.ToolManagement.Api;

public class UserIdHttpContextProvider
{
	public long GetUserId(HttpContext httpContext)
	{
		// A header sent with several values is joined with commas by ToString, so it fails to
		// parse and also throws.
		if (httpContext.Request.Headers.TryGetValue("UserId", out StringValues header) && long.TryParse(header.ToString(), out long userId))
		{
			return userId;
		}

		throw new UserNotProvidedException();
	}
}

public class UserNotProvidedException : BusinessException
{
	public const string message = "UserId is not set in Http request headers.";

	public UserNotProvidedException() : base(message)
	{
	}

	public UserNotProvidedException(Exception innerException) : base(message, innerException)
	{
	}
}
