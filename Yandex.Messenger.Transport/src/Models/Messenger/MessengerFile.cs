using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>File attached to an incoming update; Id is what <see cref="GetFileRequest.FileId"/> takes.</summary>
public sealed record MessengerFile
{
	[JsonPropertyName("id")]
	public string? Id { get; init; }

	[JsonPropertyName("name")]
	public string? Name { get; init; }

	[JsonPropertyName("size")]
	public long? Size { get; init; }
}
