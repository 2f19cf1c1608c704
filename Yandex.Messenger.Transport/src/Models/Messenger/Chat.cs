using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>Chat an incoming update came from; Type is <c>private</c>, <c>group</c> or <c>channel</c>.</summary>
public sealed record Chat
{
	[JsonPropertyName("type")]
	public string? Type { get; init; }

	[JsonPropertyName("id")]
	public string? Id { get; init; }

	[JsonPropertyName("thread_id")]
	public long? ThreadId { get; init; }
}
