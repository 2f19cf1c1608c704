using System.Text.Json.Serialization;

namespace Yandex.Messenger.Transport.Models.Messenger;

/// <summary>
/// Text message payload for <c>sendText</c>.
/// </summary>
public sealed record SendTextRequest
{
    /// <summary>Maximum text length supported by Yandex.Messenger.</summary>
    public const int MaxTextLength = 6000;

    /// <summary>Target chat id. Exactly one of <see cref="ChatId"/> or <see cref="Login"/> must be set.</summary>
    [JsonPropertyName("chat_id")]
    public string? ChatId { get; init; }

    /// <summary>Target user or robot login. Exactly one of <see cref="Login"/> or <see cref="ChatId"/> must be set.</summary>
    [JsonPropertyName("login")]
    public string? Login { get; init; }

    /// <summary>Message text.</summary>
    [JsonPropertyName("text")]
    public required string Text { get; init; }

    /// <summary>Client payload id.</summary>
    [JsonPropertyName("payload_id")]
    public string? PayloadId { get; init; }

    /// <summary>Optional message id to reply to.</summary>
    [JsonPropertyName("reply_message_id")]
    public long? ReplyMessageId { get; init; }

    /// <summary>Whether to disable notifications.</summary>
    [JsonPropertyName("disable_notification")]
    public bool? DisableNotification { get; init; }

    /// <summary>Whether the message is important.</summary>
    [JsonPropertyName("important")]
    public bool? Important { get; init; }

    /// <summary>Whether to disable link preview generation.</summary>
    [JsonPropertyName("disable_web_page_preview")]
    public bool? DisableWebPagePreview { get; init; }

    /// <summary>Thread id for threaded chats.</summary>
    [JsonPropertyName("thread_id")]
    public long? ThreadId { get; init; }

    /// <summary>Optional suggest buttons.</summary>
    [JsonPropertyName("suggest_buttons")]
    public SuggestButtons? SuggestButtons { get; init; }

    /// <summary>
    /// Validates message target and text constraints.
    /// </summary>
    public void Validate()
    {
        // The target is checked before the text, so a request with a bad target and bad text
        // reports the target.
        MessengerRequestValidation.RequireExactlyOneTarget(ChatId, Login, nameof(SendTextRequest));
        // Whitespace-only text is rejected as if empty, although the length limit alone would
        // accept it.
        ArgumentException.ThrowIfNullOrWhiteSpace(Text, nameof(Text));
        // Length counts UTF-16 code units, not characters: a message of 3000 emoji, each a
        // surrogate pair, is 6000 long and still passes, while one more character fails.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(Text.Length, MaxTextLength, nameof(Text));
        // Buttons are optional; when present they are checked under the property name, so their
        // errors name SuggestButtons.
        SuggestButtons?.Validate(nameof(SuggestButtons));
    }
}

/// <summary>
/// Multipart file upload payload for <c>sendFile</c>.
/// </summary>
public sealed record SendFileRequest
{
    /// <summary>Target chat id. Exactly one of <see cref="ChatId"/> or <see cref="Login"/> must be set.</summary>
    [JsonIgnore]
    public string? ChatId { get; init; }

    /// <summary>Target user or robot login. Exactly one of <see cref="Login"/> or <see cref="ChatId"/> must be set.</summary>
    [JsonIgnore]
    public string? Login { get; init; }

    /// <summary>File body stream.</summary>
    [JsonIgnore]
    public required Stream Content { get; init; }

    /// <summary>Original file name without directory.</summary>
    [JsonIgnore]
    public required string FileName { get; init; }

    /// <summary>MIME type for the multipart part.</summary>
    [JsonIgnore]
    public string? ContentType { get; init; }

    /// <summary>Thread id for threaded chats.</summary>
    [JsonIgnore]
    public long? ThreadId { get; init; }

    /// <summary>Optional suggest buttons.</summary>
    [JsonIgnore]
    public SuggestButtons? SuggestButtons { get; init; }

    /// <summary>
    /// Validates target, content stream and file name.
    /// </summary>
    public void Validate()
    {
        MessengerRequestValidation.RequireExactlyOneTarget(ChatId, Login, nameof(SendFileRequest));
        // A null stream also fails this pattern, so a missing body and a write-only or closed
        // stream give the same error.
        if (Content is not { CanRead: true })
        {
            throw new ArgumentException("Content must be readable.", nameof(Content));
        }

        // Only blankness is checked here; a name containing a directory part still passes.
        ArgumentException.ThrowIfNullOrWhiteSpace(FileName, nameof(FileName));
        SuggestButtons?.Validate(nameof(SuggestButtons));
    }
}

/// <summary>
/// File metadata fetch by file id.
/// </summary>
public sealed record GetFileRequest
{
    /// <summary>Yandex file id.</summary>
    public required string FileId { get; init; }

    /// <summary>
    /// Validates file id.
    /// </summary>
    public void Validate()
    {
        // The id is checked for blankness only; its format is left to the server.
        ArgumentException.ThrowIfNullOrWhiteSpace(FileId, nameof(FileId));
    }
}

/// <summary>
/// Message deletion payload.
/// </summary>
public sealed record DeleteMessageRequest
{
    /// <summary>Target chat id. Exactly one of <see cref="ChatId"/> or <see cref="Login"/> must be set.</summary>
    [JsonPropertyName("chat_id")]
    public string? ChatId { get; init; }

    /// <summary>Target user or robot login. Exactly one of <see cref="Login"/> or <see cref="ChatId"/> must be set.</summary>
    [JsonPropertyName("login")]
    public string? Login { get; init; }

    /// <summary>Message id to delete.</summary>
    [JsonPropertyName("message_id")]
    public required long MessageId { get; init; }

    /// <summary>Thread id for threaded chats.</summary>
    [JsonPropertyName("thread_id")]
    public long? ThreadId { get; init; }

    /// <summary>
    /// Validates message target.
    /// </summary>
    public void Validate()
    {
        // Only the target is checked; MessageId is accepted as any value, including zero or
        // negative.
        MessengerRequestValidation.RequireExactlyOneTarget(ChatId, Login, nameof(DeleteMessageRequest));
    }
}

/// <summary>
/// Shared target rule for the request types, so sendText, sendFile and message deletion reject an
/// ambiguous or missing recipient the same way.
/// </summary>
internal static class MessengerRequestValidation
{
    /// <summary>
    /// paramName receives the request type name, not a property name, so the exception points at
    /// the whole request.
    /// </summary>
    public static void RequireExactlyOneTarget(string? chatId, string? login, string paramName)
    {
        var hasChatId = !string.IsNullOrWhiteSpace(chatId);
        var hasLogin = !string.IsNullOrWhiteSpace(login);
        // Fires when both are set and when neither is; a blank or whitespace-only value counts as
        // absent, so chat_id "  " plus a login passes as a login target.
        if (hasChatId == hasLogin)
        {
            throw new ArgumentException(
                "Exactly one of chat_id or login must be specified.",
                paramName);
        }
    }
}
