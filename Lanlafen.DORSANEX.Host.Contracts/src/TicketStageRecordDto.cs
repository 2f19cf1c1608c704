/*
 * One stage record of a ticket, with its start, optional end, stage type and creating user.
 */
using System.Text.Json.Serialization;
using Lanlafen.DORSANEX.Host.Contracts.Data.User;


namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketStageRecordDto
{
	public long Id { get; set; }

	public DateTimeOffset StartDate { get; set; }

	public DateTimeOffset? EndDate { get; set; }

	public TicketStageType StageType { get; set; }

	public UserShortDto Creator { get; set; }
}
