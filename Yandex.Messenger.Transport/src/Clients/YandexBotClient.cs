/*
 * Calls the Yandex Messenger Bot API to clear webhooks, poll updates, send text and files, fetch
 * or download files and delete messages. Each public method validates its input, then does its
 * HTTP work inside ExecuteWithRequestTimeoutAsync, which passes on either the caller's token or
 * one linked to the configured timeout. CreateRequest adds the OAuth header, and JSON calls also
 * ask for a JSON reply. Replies go through ReadMessengerJsonAsync, which turns HTTP errors, empty
 * bodies and ok=false results into MessengerApiException. GetFileAsync instead hands the open
 * response to the caller inside a DownloadedFile.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Yandex.Messenger.Transport.Infrastructure;
using Yandex.Messenger.Transport.Json;
using Yandex.Messenger.Transport.Models.Messenger;

namespace Yandex.Messenger.Transport.Clients;

public sealed class YandexBotClient
{
    private const string JsonMediaType = "application/json";
    /// <summary>
    /// Created once and shared by the Accept header of every JSON request.
    /// </summary>
    private static readonly MediaTypeWithQualityHeaderValue JsonAcceptMediaType = new(JsonMediaType);
    private readonly HttpClient httpClient;
    private readonly YandexBotClientOptions options;
    private readonly Uri baseAddress;
    private readonly JsonSerializerOptions jsonSerializerOptions;

    public YandexBotClient(
        HttpClient httpClient,
        YandexBotClientOptions options,
        JsonSerializerOptions? jsonSerializerOptions = null)
    {
        ArgumentNullException.ThrowIfNull(httpClient);
        ArgumentNullException.ThrowIfNull(options);
        options.Validate();

        this.httpClient = httpClient;
        this.options = options;
        baseAddress = NormalizeBaseAddress(options.BaseAddress);
        this.jsonSerializerOptions = jsonSerializerOptions ?? JsonDefaults.Create();
    }

    public async Task<MessageActionResponse> DeleteAllHooksAsync(
        CancellationToken cancellationToken = default)
    {
        return await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            using var httpRequest = CreateJsonRequest(HttpMethod.Post, "bot/v1/self/update/");
            // A literal body keeps webhook_url present as an explicit null, regardless of how
            // jsonSerializerOptions treats null properties.
            httpRequest.Content = new StringContent("{\"webhook_url\":null}", Encoding.UTF8, JsonMediaType);
            using var response = await httpClient
                .SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, effectiveToken)
                .ConfigureAwait(false);

            return await ReadMessengerJsonAsync<MessageActionResponse>(response, effectiveToken).ConfigureAwait(false);
        }, cancellationToken).ConfigureAwait(false);
    }

    public async Task<GetUpdatesResponse> GetUpdatesAsync(
        GetUpdatesRequest request,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        request.Validate();

        return await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            using var httpRequest = CreateJsonRequest(HttpMethod.Post, "bot/v1/messages/getUpdates/");
            // The request object itself is serialized with the client's JSON options as the body.
            httpRequest.Content = CreateJsonContent(request);
            using var response = await httpClient
                .SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, effectiveToken)
                .ConfigureAwait(false);

            return await ReadMessengerJsonAsync<GetUpdatesResponse>(response, effectiveToken).ConfigureAwait(false);
        }, cancellationToken).ConfigureAwait(false);
    }

    public async Task<MessageActionResponse> SendTextAsync(
        SendTextRequest request,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        request.Validate();

        return await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            using var httpRequest = CreateJsonRequest(HttpMethod.Post, "bot/v1/messages/sendText/");
            httpRequest.Content = CreateJsonContent(request);
            using var response = await httpClient
                .SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, effectiveToken)
                .ConfigureAwait(false);

            return await ReadMessengerJsonAsync<MessageActionResponse>(response, effectiveToken).ConfigureAwait(false);
        }, cancellationToken).ConfigureAwait(false);
    }

    public async Task<MessageActionResponse> SendFileAsync(
        SendFileRequest request,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        request.Validate();

        return await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            // Plain CreateRequest without the JSON Accept header, since the body is multipart form
            // data.
            using var httpRequest = CreateRequest(HttpMethod.Post, "bot/v1/messages/sendFile/");

            using var form = new MultipartFormDataContent();
            // Blank chat_id, login or thread_id values are left out of the form entirely rather
            // than sent empty.
            AddTarget(form, request.ChatId, request.Login);
            AddStringIfNotNull(form, "thread_id", request.ThreadId?.ToString());

            if (request.SuggestButtons is not null)
            {
                // Buttons travel as a JSON-encoded form part named suggest_buttons.
                form.Add(CreateJsonContent(request.SuggestButtons), "suggest_buttons");
            }

            // The caller's stream is wrapped as the file part; its content type header is set only
            // when ContentType is non-blank.
            var content = new NonDisposingStreamContent(request.Content);
            if (!string.IsNullOrWhiteSpace(request.ContentType))
            {
                content.Headers.ContentType = new MediaTypeHeaderValue(request.ContentType);
            }

            // The file travels in the part named document, with FileName as its file name.
            form.Add(content, "document", request.FileName);
            httpRequest.Content = form;

            using var response = await httpClient
                .SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, effectiveToken)
                .ConfigureAwait(false);

            return await ReadMessengerJsonAsync<MessageActionResponse>(response, effectiveToken).ConfigureAwait(false);
        }, cancellationToken).ConfigureAwait(false);
    }

    public async Task<DownloadedFile> GetFileAsync(
        GetFileRequest request,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        request.Validate();

        return await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            using var httpRequest = CreateRequest(HttpMethod.Post, "bot/v1/messages/getFile/");

            using var form = new MultipartFormDataContent
            {
                { new StringContent(request.FileId, Encoding.UTF8), "file_id" }
            };
            httpRequest.Content = form;

            // No using here: on success the response must stay open, because DownloadedFile takes
            // it together with the content stream.
            var response = await httpClient.SendAsync(
                httpRequest,
                HttpCompletionOption.ResponseHeadersRead,
                effectiveToken).ConfigureAwait(false);

            // EnsureMessengerSuccessAsync always throws for a non-success status, so the finally
            // disposes the response before the exception leaves.
            if (!response.IsSuccessStatusCode)
            {
                try
                {
                    await EnsureMessengerSuccessAsync(response, effectiveToken).ConfigureAwait(false);
                }
                finally
                {
                    response.Dispose();
                }
            }

            // If opening the stream fails, the response is disposed before rethrowing; once the
            // DownloadedFile is returned, disposing it is the caller's job.
            try
            {
                var stream = await response.Content.ReadAsStreamAsync(effectiveToken).ConfigureAwait(false);
                return new DownloadedFile(response, stream);
            }
            catch
            {
                response.Dispose();
                throw;
            }
        }, cancellationToken).ConfigureAwait(false);
    }

    public async Task DownloadFileAsync(
        GetFileRequest request,
        Stream destination,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        // A null or read-only destination is rejected before any request is sent.
        if (destination is null || !destination.CanWrite)
        {
            throw new ArgumentException("Content must be writable.", nameof(destination));
        }

        // The outer timeout covers both fetching and copying, and the inner GetFileAsync call
        // starts its own timer on top of the linked token.
        await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            // await using disposes the file, and the response it holds, once the copy finishes or
            // fails.
            await using var file = await GetFileAsync(request, effectiveToken).ConfigureAwait(false);
            await file.Content.CopyToAsync(destination, effectiveToken).ConfigureAwait(false);
        }, cancellationToken).ConfigureAwait(false);
    }

    public async Task<MessageActionResponse> DeleteMessageAsync(
        DeleteMessageRequest request,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        request.Validate();

        return await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            using var httpRequest = CreateJsonRequest(HttpMethod.Post, "bot/v1/messages/delete/");
            httpRequest.Content = CreateJsonContent(request);
            using var response = await httpClient
                .SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, effectiveToken)
                .ConfigureAwait(false);

            return await ReadMessengerJsonAsync<MessageActionResponse>(response, effectiveToken).ConfigureAwait(false);
        }, cancellationToken).ConfigureAwait(false);
    }

    private HttpRequestMessage CreateJsonRequest(HttpMethod method, string relativeUri)
    {
        var request = CreateRequest(method, relativeUri);
        request.Headers.Accept.Add(JsonAcceptMediaType);
        return request;
    }

    private HttpRequestMessage CreateRequest(HttpMethod method, string relativeUri)
    {
        // The token and HTTPS checks run on every request before the URI is built. A blank token
        // throws ArgumentException, and a relative or non-HTTPS base address throws a plain
        // Exception.
        ArgumentException.ThrowIfNullOrWhiteSpace(options.Token);

        if (options.BaseAddress is null ||
            !options.BaseAddress.IsAbsoluteUri ||
            !string.Equals(options.BaseAddress.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
        {
            throw new Exception("Yandex API BaseAddressURI must use HTTPS.");
        }

        var request = new HttpRequestMessage(method, BuildUri(relativeUri));
        request.Headers.Authorization = new AuthenticationHeaderValue("OAuth", options.Token);
        return request;
    }

    private Uri BuildUri(string relativeUri) => new(baseAddress, relativeUri);

    /// <summary>
    /// Serializes with the client's JSON options and labels the body as UTF-8 application/json.
    /// </summary>
    private StringContent CreateJsonContent<T>(T value) => new(
        JsonSerializer.Serialize(value, jsonSerializerOptions),
        Encoding.UTF8,
        JsonMediaType);

    private async Task<T> ReadMessengerJsonAsync<T>(
        HttpResponseMessage response,
        CancellationToken cancellationToken)
    {
        // Status is checked first, so error bodies are never parsed as T.
        await EnsureMessengerSuccessAsync(response, cancellationToken).ConfigureAwait(false);

        if (response.Content is null)
        {
            throw new MessengerApiException(response.StatusCode, "Messenger Bot API returned an empty body.");
        }

        var result = await response.Content.ReadFromJsonAsync<T>(jsonSerializerOptions, cancellationToken)
            .ConfigureAwait(false);
        // A JSON literal null body also counts as empty.
        if (result is null)
        {
            throw new MessengerApiException(response.StatusCode, "Messenger Bot API returned an empty body.");
        }

        // Only reply types implementing IMessengerApiResponse are checked; an ok=false reply with
        // no description gets a fixed message.
        if (result is IMessengerApiResponse apiResponse && !apiResponse.Ok)
        {
            throw new MessengerApiException(
                response.StatusCode,
                apiResponse.Description ?? "Messenger Bot API returned ok=false.");
        }

        return result;
    }

    private async Task EnsureMessengerSuccessAsync(
        HttpResponseMessage response,
        CancellationToken cancellationToken)
    {
        // On success it returns without touching the body, leaving it for the caller to read.
        if (response.IsSuccessStatusCode)
        {
            return;
        }

        var responseBody = await HttpResponseBodyReader.ReadAsStringLimitedAsync(
            response.Content,
            cancellationToken).ConfigureAwait(false);
        string? description = null;

        // A blank body leaves description null. A JSON error body supplies its description field,
        // which may itself be null. A body that is not JSON is used verbatim as the description.
        if (!string.IsNullOrWhiteSpace(responseBody))
        {
            try
            {
                description = JsonSerializer.Deserialize<MessengerErrorEnvelope>(
                    responseBody,
                    jsonSerializerOptions)?.Description;
            }
            catch (JsonException)
            {
                description = responseBody;
            }
        }

        throw new MessengerApiException(response.StatusCode, description, responseBody);
    }

    private async Task<T> ExecuteWithRequestTimeoutAsync<T>(
        Func<CancellationToken, Task<T>> operation,
        CancellationToken cancellationToken)
    {
        if (!options.RequestTimeout.HasValue)
        {
            return await operation(cancellationToken).ConfigureAwait(false);
        }

        // The timer starts here, so the limit spans the send and the reading of the body.
        using var timeoutCancellationTokenSource = new CancellationTokenSource(options.RequestTimeout.Value);
        using var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
            cancellationToken,
            timeoutCancellationTokenSource.Token);

        // Only a cancellation caused by the timer while the caller's token is live becomes a
        // TimeoutException; caller cancellation propagates as OperationCanceledException even if
        // the timer also fired.
        try
        {
            return await operation(linkedCancellationTokenSource.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException exception)
            when (!cancellationToken.IsCancellationRequested && timeoutCancellationTokenSource.IsCancellationRequested)
        {
            throw new TimeoutException("Messenger Bot API request timed out.", exception);
        }
    }

    private async Task ExecuteWithRequestTimeoutAsync(
        Func<CancellationToken, Task> operation,
        CancellationToken cancellationToken)
    {
        // Adapts an operation with no result to the generic overload; the true value is discarded.
        await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            await operation(effectiveToken).ConfigureAwait(false);
            return true;
        }, cancellationToken).ConfigureAwait(false);
    }

    private static void AddTarget(MultipartFormDataContent form, string? chatId, string? login)
    {
        AddStringIfNotNull(form, "chat_id", chatId);
        AddStringIfNotNull(form, "login", login);
    }

    private static void AddStringIfNotNull(MultipartFormDataContent form, string name, string? value)
    {
        // Null, empty and whitespace-only values are all skipped, not just null.
        if (!string.IsNullOrWhiteSpace(value))
        {
            form.Add(new StringContent(value, Encoding.UTF8), name);
        }
    }

    private static Uri NormalizeBaseAddress(Uri baseAddress)
    {
        var value = baseAddress.AbsoluteUri;
        return value.EndsWith("/", StringComparison.Ordinal) ? baseAddress : new Uri($"{value}/");
    }
}
