/*
 * Represents one incoming update read from JSON with System.Text.Json: sender, chat, optional text
 * and attachments, and identifiers. Image groups go through a custom converter, and unmapped
 * properties are kept in AdditionalData.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Yandex.Messenger.Transport.Json;

namespace Yandex.Messenger.Transport.Models.Messenger;

public sealed record Update
{
	/// <summary>
	/// Marked required, so System.Text.Json rejects JSON that lacks this or chat.
	/// </summary>
	[JsonPropertyName("from")]
	public required Sender From { get; init; }

	[JsonPropertyName("chat")]
	public required Chat Chat { get; init; }

	[JsonPropertyName("text")]
	public string? Text { get; init; }

	/// <summary>
	/// Non-nullable, so an absent timestamp, message_id or update_id reads as zero.
	/// </summary>
	[JsonPropertyName("timestamp")]
	public long Timestamp { get; init; }

	[JsonPropertyName("message_id")]
	public long MessageId { get; init; }

	[JsonPropertyName("update_id")]
	public long UpdateId { get; init; }

	[JsonPropertyName("file")]
	public MessengerFile? File { get; init; }

	/// <summary>Gets groups of images attached to the message.</summary>
	[JsonPropertyName("images")]
	[JsonConverter(typeof(ImageGroupsJsonConverter))]
	public IReadOnlyList<IReadOnlyList<ImageInfo>>? Images { get; init; }

	/// <summary>Gets the previous suggest request attached to a <c>suggest_response_with_new_request</c> update.</summary>
	[JsonPropertyName("bot_request")]
	public BotRequest? BotRequest { get; init; }

#pragma warning disable RCS1080
	/// <summary>
	/// Receives every JSON property not bound to a member above, so unmapped fields are kept rather
	/// than dropped.
	/// </summary>
	[JsonExtensionData]
	public IDictionary<string, JsonElement>? AdditionalData { get; init; }
#pragma warning restore RCS1080
}
