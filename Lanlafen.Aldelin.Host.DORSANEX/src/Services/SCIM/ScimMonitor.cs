using System;
using Microsoft.Extensions.Logging;
using Microsoft.SCIM;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.SCIM;

/// <summary>
/// Writes what the SCIM service reports to the host log, with the request's correlation identifier.
/// </summary>
public class ScimMonitor : IMonitor
{
	private readonly ILogger<ScimMonitor> logger;

	public void Inform(string message, string correlationIdentifier) =>
		logger.LogInformation("SCIM {CorrelationIdentifier}: {Message}", correlationIdentifier, message);

	public void Report(Exception exception, string correlationIdentifier) =>
		logger.LogError(exception, "SCIM {CorrelationIdentifier}: request failed", correlationIdentifier);

	public ScimMonitor(ILogger<ScimMonitor> logger)
	{
		this.logger = logger;
	}
}
