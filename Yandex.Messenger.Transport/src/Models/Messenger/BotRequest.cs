using System.Text.Json;
using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>Request a suggest button sent back to the bot when the user clicked it.</summary>
public sealed record BotRequest
{
	[JsonPropertyName("server_action")]
	public ServerAction? ServerAction { get; init; }
}

/// <summary>A <c>server_action</c> directive as clicked: its name and the payload the bot gave the button.</summary>
public sealed record ServerAction
{
	[JsonPropertyName("name")]
	public string? Name { get; init; }

	[JsonPropertyName("payload")]
	public JsonElement? Payload { get; init; }
}
