/*
 * A named notification rule linking ticket filters and user ids with one template id per channel:
 * SMS, email, web and Telegram. TicketStage is optional.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketNotificationModel
{
	public long Id { get; set; }

	public string Name { get; set; }

	public IEnumerable<long> TicketFilterIds { get; set; }

	public long SmsTemplateId { get; set; }

	public long EmailTemplateId { get; set; }

	public long WebNotificationTemplateId { get; set; }

	public long TelegramTemplateId { get; set; }

	public IEnumerable<long> UserIds { get; set; }

	public TicketStageType? TicketStage { get; set; }
}
