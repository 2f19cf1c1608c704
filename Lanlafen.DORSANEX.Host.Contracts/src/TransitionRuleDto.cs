/*
 * Lists the stages a ticket may move to next from CurrentStage.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TransitionRuleDto
{
	public TicketStageType CurrentStage { get; set; }

	public TicketStageType[] AvailableNexStages { get; set; }
}
