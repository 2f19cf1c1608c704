/*
 * Lists Tracker users by sending a GET to v3/users under a normalized base address, with
 * authorization, organization and optional language headers on each request. GetUsersAsync
 * validates the optional request, then does its HTTP work inside ExecuteWithRequestTimeoutAsync,
 * which passes on either the caller's token or one linked to a timeout. A non-success status
 * becomes a TrackerApiException carrying the body. On success the body is parsed as a JSON user
 * array and paired with paging totals read from response headers.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Yandex.Messenger.Transport.Infrastructure;
using Yandex.Messenger.Transport.Json;
using Yandex.Messenger.Transport.Models.Tracker;

namespace Yandex.Messenger.Transport.Clients;

public sealed class TrackerUsersClient
{
    private readonly HttpClient httpClient;
    private readonly TrackerUsersClientOptions options;
    private readonly Uri baseAddress;
    private readonly JsonSerializerOptions jsonSerializerOptions;

    public TrackerUsersClient(
        HttpClient httpClient,
        TrackerUsersClientOptions options,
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

    public async Task<GetUsersResponse> GetUsersAsync(
        GetUsersRequest? request = null,
        CancellationToken cancellationToken = default)
    {
        // A null request is allowed and means no paging parameters; Page and PerPage in the result
        // are then null.
        request?.Validate();

        return await ExecuteWithRequestTimeoutAsync(async effectiveToken =>
        {
            var page = request?.Page;
            var perPage = request?.PerPage;
            using var httpRequest = CreateRequest(HttpMethod.Get, BuildRelativeUri(page, perPage));
            using var response = await httpClient.SendAsync(
                httpRequest,
                HttpCompletionOption.ResponseHeadersRead,
                effectiveToken).ConfigureAwait(false);

            // The body is read only on failure, so the exception can carry the server's text.
            if (!response.IsSuccessStatusCode)
            {
                var responseBody = await HttpResponseBodyReader.ReadAsStringLimitedAsync(
                    response.Content,
                    effectiveToken).ConfigureAwait(false);
                throw new TrackerApiException(response.StatusCode, responseBody, responseBody);
            }

            // A JSON literal null becomes an empty list, so Users is never null here.
            var users = await response.Content.ReadFromJsonAsync<List<TrackerUser>>(
                jsonSerializerOptions,
                effectiveToken).ConfigureAwait(false) ?? [];

            // Page and PerPage echo the request, not the server; the totals come from headers and
            // stay null when missing or unparsable.
            return new GetUsersResponse
            {
                Users = users,
                Page = page,
                PerPage = perPage,
                TotalPages = TryReadIntHeader(response, "X-Total-Pages"),
                TotalCount = TryReadIntHeader(response, "X-Total-Count")
            };
        }, cancellationToken).ConfigureAwait(false);
    }

    private HttpRequestMessage CreateRequest(HttpMethod method, string relativeUri)
    {
        var request = new HttpRequestMessage(method, new Uri(baseAddress, relativeUri));
        // OAuth maps to the OAuth scheme and every other value to Bearer.
        request.Headers.Authorization = new AuthenticationHeaderValue(
            options.AuthorizationType == TrackerAuthorizationType.OAuth ? "OAuth" : "Bearer",
            options.Token);
        request.Headers.Add(
            options.UseCloudOrganizationIdHeader ? "X-Cloud-Org-ID" : "X-Org-ID",
            options.OrganizationId);

        // Blank values add no header; a non-blank value that is not a valid Accept-Language entry
        // makes ParseAdd throw.
        if (!string.IsNullOrWhiteSpace(options.AcceptLanguage))
        {
            request.Headers.AcceptLanguage.ParseAdd(options.AcceptLanguage);
        }

        return request;
    }

    private async Task<T> ExecuteWithRequestTimeoutAsync<T>(
        Func<CancellationToken, Task<T>> operation,
        CancellationToken cancellationToken)
    {
        if (!options.RequestTimeout.HasValue)
        {
            return await operation(cancellationToken).ConfigureAwait(false);
        }

        // The timer starts here, so the limit spans the whole operation, including reading the
        // body.
        using var timeoutCancellationTokenSource = new CancellationTokenSource(options.RequestTimeout.Value);
        using var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
            cancellationToken,
            timeoutCancellationTokenSource.Token);

        // Only a cancellation caused by the timer while the caller's token is still live becomes a
        // TimeoutException; if the caller cancelled, the original OperationCanceledException
        // propagates even when the timer also fired.
        try
        {
            return await operation(linkedCancellationTokenSource.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException exception)
            when (!cancellationToken.IsCancellationRequested && timeoutCancellationTokenSource.IsCancellationRequested)
        {
            throw new TimeoutException("Tracker API request timed out.", exception);
        }
    }

    private static int? TryReadIntHeader(HttpResponseMessage response, string headerName)
    {
        // Only the first value is parsed: X-Total-Count: 120 gives 120, while a missing header or
        // a value like abc gives null.
        return response.Headers.TryGetValues(headerName, out var values) &&
               int.TryParse(values.FirstOrDefault(), out var value)
            ? value
            : null;
    }

    private static string BuildRelativeUri(int? page, int? perPage)
    {
        var query = new List<string>();
        if (page.HasValue)
        {
            query.Add($"page={page.Value}");
        }

        if (perPage.HasValue)
        {
            query.Add($"perPage={perPage.Value}");
        }

        // Page 2 with perPage 50 yields v3/users?page=2&perPage=50, and neither yields plain
        // v3/users; there is no leading slash, so the path resolves under the base path.
        return query.Count == 0
            ? "v3/users"
            : $"v3/users?{string.Join("&", query)}";
    }

    private static Uri NormalizeBaseAddress(Uri baseAddress)
    {
        var value = baseAddress.AbsoluteUri;
        return value.EndsWith("/", StringComparison.Ordinal) ? baseAddress : new Uri($"{value}/");
    }
}
