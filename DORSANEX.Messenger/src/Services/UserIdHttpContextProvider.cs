/*
 * Reads the user id from the UserId request header as a long, or throws UserNotProvidedException.
 */
using System.Diagnostics.CodeAnalysis;
using DORSANEX.Messenger.Exceptions;
using Microsoft.AspNetCore.Http;

namespace DORSANEX.Messenger.Services;

public class UserIdHttpContextProvider
{
	[SuppressMessage("Roslynator", "RCS1251:Remove unnecessary braces.", Justification = "<Pending>")]
	public long GetUserId(HttpContext httpContext)
	{
		if(httpContext.Request.Headers.TryGetValue("UserId", out var userId))
		{
			// Non-numeric or repeated header values (joined as "1,2") fail parsing and throw the
			// same exception as a missing header.
			if(long.TryParse(userId.ToString(), out var result))
			{
				return result;
			}
		}

		throw new UserNotProvidedException();
	}
}
