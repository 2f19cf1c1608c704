using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>Author of an incoming update: a user or a robot.</summary>
public sealed record Sender
{
	[JsonPropertyName("id")]
	public string? Id { get; init; }

	[JsonPropertyName("login")]
	public string? Login { get; init; }

	[JsonPropertyName("display_name")]
	public string? DisplayName { get; init; }

	[JsonPropertyName("robot")]
	public bool Robot { get; init; }
}
