using System.Text.Json;
using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>Directive attached to a suggest button.</summary>
/// <remarks><a href="https://yandex.ru/dev/messenger/doc/ru/api-requests/message-send-text">Message API reference</a></remarks>
public sealed record Directive
{
	/// <summary>Minimum directive timeout expressed in seconds.</summary>
	public const int MinTimeoutSeconds = 1;

	/// <summary>Maximum directive timeout expressed in seconds.</summary>
	public const int MaxTimeoutSeconds = 60;

	/// <summary>Gets or sets the directive type, such as <c>text_action</c> or <c>navigate</c>.</summary>
	[JsonPropertyName("type")]
	public required string Type { get; init; }

	/// <summary>Gets or sets the navigation target used by navigate directives.</summary>
	[JsonPropertyName("uri")]
	public string? Uri { get; init; }

	/// <summary>Gets or sets the text inserted by a <c>text_action</c> directive.</summary>
	[JsonPropertyName("text")]
	public string? Text { get; init; }

	/// <summary>Gets or sets the callback payload inserted by a <c>text_action</c> directive.</summary>
	[JsonPropertyName("payload")]
	public JsonElement? Payload { get; init; }

	/// <summary>Gets or sets the action name used by an <c>action</c> directive.</summary>
	[JsonPropertyName("name")]
	public string? Name { get; init; }

	/// <summary>Gets or sets the group identifiers to which an <c>unset_state</c> directive applies.</summary>
	[JsonPropertyName("ids")]
	public IReadOnlyList<string>? Ids { get; init; }

	/// <summary>Gets or sets the group state used by a <c>set_state</c> directive.</summary>
	[JsonPropertyName("state")]
	public string? State { get; init; }

	/// <summary>Gets or sets how long the messenger client waits for a response to a button click.</summary>
	/// <remarks>Supported values are between <see cref="MinTimeoutSeconds" /> and <see cref="MaxTimeoutSeconds" />.</remarks>
	[JsonPropertyName("timeout_seconds")]
	public int? TimeoutSeconds { get; init; }

	internal void Validate(string paramName)
	{
		// A null timeout skips both checks and passes.
		if (TimeoutSeconds is { } seconds)
		{
			// The range is inclusive: 1 and 60 pass, while 0 and 61 throw. The upper bound is
			// tested first, so a value that is out of range reports only one bound.
			ArgumentOutOfRangeException.ThrowIfGreaterThan(seconds, MaxTimeoutSeconds, nameof(TimeoutSeconds));
			ArgumentOutOfRangeException.ThrowIfLessThan(seconds, MinTimeoutSeconds, nameof(TimeoutSeconds));
		}
	}
}
