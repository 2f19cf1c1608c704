using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>
/// Body of a request for fetching updates. Null fields are sent as given and are not checked by
/// Validate.
/// </summary>
public sealed record GetUpdatesRequest
{
	/// <summary>Maximum number of updates accepted by the Yandex Messenger API.</summary>
	public const int MaxLimit = 1000;

	/// <summary>The maximum number of updates to return.</summary>
	[JsonPropertyName("limit")]
	public int? Limit { get; init; }

	/// <summary>The identifier of the first update to return.</summary>
	[JsonPropertyName("offset")]
	public long? Offset { get; init; }

	/// <summary>Validates request values accepted by the Yandex Messenger API.</summary>
	public void Validate()
	{
		if (Limit is { } limit)
		{
			ArgumentOutOfRangeException.ThrowIfGreaterThan(limit, MaxLimit, nameof(Limit));
			// Limit is inclusive between 1 and 1000, so zero is rejected.
			ArgumentOutOfRangeException.ThrowIfLessThan(limit, 1, nameof(Limit));
		}

		if (Offset is { } offset)
		{
			// Offset zero passes; only negative values throw.
			ArgumentOutOfRangeException.ThrowIfNegative(offset, nameof(Offset));
		}
	}
}
