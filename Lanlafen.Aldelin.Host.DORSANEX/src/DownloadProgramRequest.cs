/*
 * Holds an immutable description of one program download. The service uses the server name and
 * driver to pick a context, and channel plus program name to coalesce duplicate requests.
 * Timestamp sets how long the first download waits.
 */
#region using

using System;

using DORSANEX.Adapter.Dto.Contracts;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DownloadProgramRequest
{
	public string ServerName { get; }
	public Guid DriverIdentifier { get; }
	public Guid DriverStateIdentifier { get; }
	public string ProgramName { get; }
	public DateTimeOffset Timestamp { get; }
	public int ChannelId { get; }

	public DownloadProgramRequest(string serverName, Guid driverIdentifier, Guid driverStateIdentifier, string programName, DateTimeOffset timestamp, int channelId)
	{
		ServerName = serverName;
		DriverIdentifier = driverIdentifier;
		DriverStateIdentifier = driverStateIdentifier;
		ProgramName = programName;
		Timestamp = timestamp;
		ChannelId = channelId;
	}

	/// <summary>
	/// Builds the request from an event key owner, taking DriverId as the driver, EventId as the
	/// driver state identifier and Channel as the channel id.
	/// </summary>
	public DownloadProgramRequest(IServerEventKeyOwner keyOwner, string serverName, string programName, DateTimeOffset timestamp)
	{
		ServerName = serverName;
		DriverIdentifier = keyOwner.DriverId;
		DriverStateIdentifier = keyOwner.EventId;
		ProgramName = programName;
		Timestamp = timestamp;
		ChannelId = keyOwner.Channel;
	}
}
