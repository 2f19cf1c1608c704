/*
 * Maps the ok and description fields of an error body; a missing field reads as null.
 */
using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

internal sealed record MessengerErrorEnvelope
{
    [JsonPropertyName("ok")]
    public bool? Ok { get; init; }

    [JsonPropertyName("description")]
    public string Description { get; init; }
}
