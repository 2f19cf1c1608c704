using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>
/// Response for <c>getUpdates</c>.
/// </summary>
public sealed record GetUpdatesResponse : IMessengerApiResponse
{
    /// <summary>API success flag.</summary>
    [JsonPropertyName("ok")]
    public bool Ok { get; init; }

    /// <summary>Batch of update events.</summary>
    [JsonPropertyName("updates")]
    public IReadOnlyList<Update> Updates { get; init; } = [];

    /// <summary>Error description when <see cref="Ok"/> is false.</summary>
    [JsonPropertyName("description")]
    public string? Description { get; init; }
}

/// <summary>
/// Response for message send/edit/delete actions.
/// </summary>
public sealed record MessageActionResponse : IMessengerApiResponse
{
    /// <summary>API success flag.</summary>
    [JsonPropertyName("ok")]
    public bool Ok { get; init; }

    /// <summary>Affected message id when available.</summary>
    [JsonPropertyName("message_id")]
    public long? MessageId { get; init; }

    /// <summary>Error description when <see cref="Ok"/> is false.</summary>
    [JsonPropertyName("description")]
    public string? Description { get; init; }
}
