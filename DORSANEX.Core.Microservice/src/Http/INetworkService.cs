/*
 * Network helpers: checks a port is unused, and reads request reason and source address from
 * HttpContext.
 */
using Microsoft.AspNetCore.Http;

namespace DORSANEX.Core.Microservice.Http;

public interface INetworkService
{
	void EnsurePortIsNotInUse(string host = null);

	string GetRequestReason(HttpContext context);

	string ExtractSourceAddress(HttpContext httpContext);
}
