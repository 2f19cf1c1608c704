using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>One size of an image attached to an incoming update.</summary>
public sealed record ImageInfo
{
	[JsonPropertyName("file_id")]
	public string? FileId { get; init; }

	[JsonPropertyName("width")]
	public int? Width { get; init; }

	[JsonPropertyName("height")]
	public int? Height { get; init; }

	[JsonPropertyName("size")]
	public long? Size { get; init; }

	[JsonPropertyName("name")]
	public string? Name { get; init; }
}
