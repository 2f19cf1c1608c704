using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Calls the existing DORSANEX Server settings REST endpoints for a concrete configuration.
/// </summary>
public class DorsanexServerSettingsRestClient : IDorsanexServerSettingsRestClient
{
    /// <summary>
    /// Named HTTP client used for DORSANEX Server requests.
    /// </summary>
    public const string HttpClientName = "DorsanexServer";

    private readonly IHttpClientFactory httpClientFactory;

    /// <summary>
    /// Checks whether the selected DORSANEX Server endpoint is reachable.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    public async Task PingAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        // The same pattern is used throughout this class. First create a client, then send, then
        // turn any non-success status into ServiceResponseException, which reads the response
        // before it is disposed.
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, "api/Ping/ping"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);
    }

    /// <summary>
    /// Imports driver settings into the selected DORSANEX Server endpoint.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="xmlDriverImport">XML driver import payload.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    public async Task ImportDriverSettingsAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, string xmlDriverImport, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        // The XML is sent as a string property inside a JSON body, not as an XML body. A null
        // xmlDriverImport serializes as JSON null, overriding the empty-string default.
        using var request = new HttpRequestMessage(HttpMethod.Post, BuildUri(endpoint, "api/Settings/importDriverSettings"))
        {
            Content = new StringContent(
                JsonConvert.SerializeObject(new ImportDriverSettingsRequest
                {
                    DriverIdentifier = driverIdentifier,
                    XmlDriverImport = xmlDriverImport
                }),
                Encoding.UTF8,
                "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(request, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);
    }

    /// <summary>
    /// Exports driver settings by driver identifier.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>XML driver export.</returns>
    public async Task<string> ExportDriverAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, $"api/Settings/exportDriverSettings/{driverIdentifier}"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        // The export is returned as the raw body text with no JSON decoding. If the server wraps
        // the XML in a JSON string, the quotes and escapes stay in the result.
        return await response.Content.ReadAsStringAsync(cancellationToken);
    }

    /// <summary>
    /// Gets driver configuration by identifier.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Driver configuration information.</returns>
    public async Task<DriverConfigurationInfo> GetDriverConfigurationAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/configuration"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        // When the body is JSON "null", it deserializes to null and becomes a business exception
        // naming the endpoint. An empty body also gives null from Newtonsoft. Malformed JSON
        // throws JsonReaderException instead.
        return JsonConvert.DeserializeObject<DriverConfigurationInfo>(await response.Content.ReadAsStringAsync())
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty driver configuration.");
    }

    /// <summary>
    /// Gets driver information by identifier.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Driver information.</returns>
    public async Task<DriverInfo> GetDriverInfoAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/info"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<DriverInfo>(await response.Content.ReadAsStringAsync())
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty driver info.");
    }

    /// <summary>
    /// Gets short driver descriptions available at the selected DORSANEX Server endpoint.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Driver descriptions.</returns>
    public async Task<DriverDescription[]> GetDriversAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, "api/Drivers"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        // For the collection endpoints, a "null" or empty body gives an empty array instead of an
        // error. Single-object endpoints throw in that case.
        return JsonConvert.DeserializeObject<DriverDescription[]>(await response.Content.ReadAsStringAsync())
            ?? Array.Empty<DriverDescription>();
    }

    /// <summary>
    /// Installs or reinstalls a driver configuration on the selected DORSANEX Server endpoint.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverConfigurationInfo">Driver configuration.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Installed driver identifier.</returns>
    public async Task<Guid> InstallDriverAsync(DorsanexServerEndpoint endpoint, DriverConfigurationInfo driverConfigurationInfo, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        ArgumentNullException.ThrowIfNull(driverConfigurationInfo);
        using var httpRequest = new HttpRequestMessage(HttpMethod.Post, BuildUri(endpoint, "api/Drivers/install"))
        {
            Content = new StringContent(JsonConvert.SerializeObject(driverConfigurationInfo), Encoding.UTF8, "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(httpRequest, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        // The body must be a JSON string holding a GUID, for example
        // "\"3f2504e0-4f89-11d3-9a0c-0305e82c3301\"". An empty body yields Guid.Empty, because
        // Newtonsoft returns default for a value type.
        return JsonConvert.DeserializeObject<Guid>(await response.Content.ReadAsStringAsync(cancellationToken));
    }

    /// <summary>
    /// Gets short driver statuses available at the selected DORSANEX Server endpoint.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Driver statuses.</returns>
    public async Task<DriverStatusInfo[]> GetDriversStatusAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, "api/Drivers/driversStatus"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<DriverStatusInfo[]>(await response.Content.ReadAsStringAsync())
            ?? Array.Empty<DriverStatusInfo>();
    }

    /// <summary>
    /// Gets states configured for a driver.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Driver state configurations.</returns>
    public async Task<DriverStateConfigurationInfo[]> GetDriverStatesAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/states"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<DriverStateConfigurationInfo[]>(await response.Content.ReadAsStringAsync())
            ?? Array.Empty<DriverStateConfigurationInfo>();
    }

    /// <summary>
    /// Gets driver state configuration by identifier.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="driverStateIdentifier">Driver state identifier.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Driver state configuration.</returns>
    public async Task<DriverStateConfigurationInfo> GetDriverStateAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, Guid driverStateIdentifier, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/states/{driverStateIdentifier}"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<DriverStateConfigurationInfo>(await response.Content.ReadAsStringAsync())
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty driver state.");
    }

    /// <summary>
    /// Browses driver data structure.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="path">Structure path.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Driver structure folder.</returns>
    public async Task<DriverStructureInfo> BrowseAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, string path, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        // The query text from BuildQueryString is appended to the absolute URI built by
        // BuildUri, so "?path=" reaches the server as a real query rather than as part of the path.
        using var response = await client.GetAsync(new Uri(BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/browse").AbsoluteUri + BuildQueryString("path", path)), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<DriverStructureInfo>(await response.Content.ReadAsStringAsync())
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty browse response.");
    }

    /// <summary>
    /// Captures a driver screen.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Screen capture response.</returns>
    public async Task<CaptureScreenResponse> CaptureScreenAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/captureScreen"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<CaptureScreenResponse>(await response.Content.ReadAsStringAsync())
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty capture response.");
    }

    /// <summary>
    /// Checks whether a driver supports a capability.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="driverSupports">Capability to check.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns><see langword="true"/> when the capability is supported.</returns>
    public async Task<bool> IsDriverSupportsAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, DriverSupports driverSupports, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        // The enum is formatted with its name, for example "supports/CaptureScreen". A combined
        // flags value would format as "A, B" inside the path.
        using var response = await client.GetAsync(BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/supports/{driverSupports}"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        // The body must be JSON true or false. An empty body yields false, the default for bool,
        // so an unsupported capability and an empty reply look the same.
        return JsonConvert.DeserializeObject<bool>(await response.Content.ReadAsStringAsync(cancellationToken));
    }

    /// <summary>
    /// Writes a variable value by URL.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="url">Variable URL.</param>
    /// <param name="values">Values to write.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    public async Task WriteVariableByUrlAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, string url, string[] values, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        // The values array is required, but url may be null and is then sent as JSON null.
        ArgumentNullException.ThrowIfNull(values);
        var uri = BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/writeVariable");
        using var httpRequest = new HttpRequestMessage(HttpMethod.Post, uri)
        {
            Content = new StringContent(
                JsonConvert.SerializeObject(new WriteVariableByUrlRequest
                {
                    Url = url,
                    Values = values
                }),
                Encoding.UTF8,
                "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(httpRequest, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);
    }

    /// <summary>
    /// Uploads program data to the driver.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="request">Upload program request.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    public async Task UploadProgramAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, UploadProgramRequestInfo request, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        ArgumentNullException.ThrowIfNull(request);
        using var httpRequest = new HttpRequestMessage(HttpMethod.Post, BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/uploadProgram"))
        {
            Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(httpRequest, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);
    }

    /// <summary>
    /// Selects a program on the driver.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="programInfo">Program parameters.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Select program response.</returns>
    public async Task<SelectProgramResponseInfo> SelectProgramAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, ProgramInfo programInfo, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        ArgumentNullException.ThrowIfNull(programInfo);
        using var httpRequest = new HttpRequestMessage(HttpMethod.Post, BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/selectProgram"))
        {
            Content = new StringContent(JsonConvert.SerializeObject(programInfo), Encoding.UTF8, "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(httpRequest, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<SelectProgramResponseInfo>(await response.Content.ReadAsStringAsync(cancellationToken))
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty select program response.");
    }

    /// <summary>
    /// Downloads a program from the driver.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="driverIdentifier">Driver identifier.</param>
    /// <param name="programInfo">Program identification parameters.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Download program response.</returns>
    public async Task<DownloadProgramResponseInfo> DownloadProgramAsync(DorsanexServerEndpoint endpoint, Guid driverIdentifier, ProgramInfo programInfo, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        ArgumentNullException.ThrowIfNull(programInfo);
        using var httpRequest = new HttpRequestMessage(HttpMethod.Post, BuildUri(endpoint, $"api/Drivers/{driverIdentifier}/downloadProgram"))
        {
            Content = new StringContent(JsonConvert.SerializeObject(programInfo), Encoding.UTF8, "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(httpRequest, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<DownloadProgramResponseInfo>(await response.Content.ReadAsStringAsync(cancellationToken))
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty download program response.");
    }

    /// <summary>
    /// Installs a license on the selected DORSANEX Server endpoint.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="license">License payload.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    public async Task InstallLicenseAsync(DorsanexServerEndpoint endpoint, string license, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        // A null license is sent as "License": null, because the empty-string default is replaced
        // by the assigned value.
        using var request = new HttpRequestMessage(HttpMethod.Post, BuildUri(endpoint, "api/Licenses/install"))
        {
            Content = new StringContent(
                JsonConvert.SerializeObject(new InstallLicenseRequest { License = license }),
                Encoding.UTF8,
                "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(request, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);
    }

    /// <summary>
    /// Validates the current DORSANEX Server license.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Validation fields returned by the endpoint.</returns>
    public async Task<ValidationField[]> ValidateLicenseAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, "api/Licenses/validate"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<ValidationField[]>(await response.Content.ReadAsStringAsync())
            ?? Array.Empty<ValidationField>();
    }

    /// <summary>
    /// Gets short DORSANEX Server information.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Server information.</returns>
    public async Task<ServerInfo> GetServerInfoAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, "api/Licenses/serverInfo"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<ServerInfo>(await response.Content.ReadAsStringAsync())
            ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' returned an empty server info.");
    }

    /// <summary>
    /// Gets event transports configured on the selected DORSANEX Server endpoint.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    /// <returns>Event transports.</returns>
    public async Task<EventTransportInfo[]> GetEventTransportsAsync(DorsanexServerEndpoint endpoint, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        using var client = CreateClient();
        using var response = await client.GetAsync(BuildUri(endpoint, "api/EventTransports"), cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);

        return JsonConvert.DeserializeObject<EventTransportInfo[]>(await response.Content.ReadAsStringAsync(cancellationToken))
            ?? Array.Empty<EventTransportInfo>();
    }

    /// <summary>
    /// Adds an event transport on the selected DORSANEX Server endpoint.
    /// </summary>
    /// <param name="endpoint">DORSANEX Server endpoint.</param>
    /// <param name="eventTransportInfo">Event transport information.</param>
    /// <param name="cancellationToken">Operation cancellation token.</param>
    public async Task AddEventTransportAsync(DorsanexServerEndpoint endpoint, EventTransportInfo eventTransportInfo, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(endpoint);
        ArgumentNullException.ThrowIfNull(eventTransportInfo);
        using var request = new HttpRequestMessage(HttpMethod.Post, BuildUri(endpoint, "api/EventTransports"))
        {
            Content = new StringContent(
                JsonConvert.SerializeObject(eventTransportInfo),
                Encoding.UTF8,
                "application/json")
        };

        using var client = CreateClient();
        using var response = await client.SendAsync(request, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw await ServiceResponseException.CreateAsync(response);
    }

    private static Uri BuildUri(DorsanexServerEndpoint endpoint, string relativePath)
    {
        // These checks run inside BuildUri, before any client or request is created, so a
        // misconfigured endpoint fails with no network call. Callers see
        // InvalidOperationBusinessException, not an HTTP error.
        if (string.IsNullOrWhiteSpace(endpoint.HostName))
            throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' has no host name configured.");
        // Port is nullable on the endpoint and is cast to int below. A value outside 0 to 65535
        // makes UriBuilder throw ArgumentOutOfRangeException rather than a business exception.
        if (!endpoint.Port.HasValue)
            throw new InvalidOperationBusinessException($"DORSANEX Server '{endpoint.Name}' has no port configured.");

        // Always plain HTTP: the scheme is fixed here, so an endpoint can't choose HTTPS. The path
        // is set through UriBuilder.Path, so a query string placed inside relativePath has its "?"
        // escaped as "%3F" instead of starting a query. For example,
        // "api/Drivers/{id}/browse?path=a" is sent as the path
        // "/api/Drivers/{id}/browse%3Fpath=a".
        var builder = new UriBuilder(Uri.UriSchemeHttp, endpoint.HostName, (int)endpoint.Port.Value, relativePath);
        return builder.Uri;
    }

    private static string BuildQueryString(string parameterName, string value)
    {
        // A null, empty or whitespace-only path sends no query at all, so the server gets its
        // default browse root. Any other value is escaped whole; for example "a b/c" becomes
        // "?path=a%20b%2Fc".
        return string.IsNullOrWhiteSpace(value)
            ? string.Empty
            : $"?{parameterName}={Uri.EscapeDataString(value)}";
    }

    private HttpClient CreateClient()
    {
        // Clients come from the factory for each call and are disposed by the callers. The factory
        // owns and reuses the underlying handlers, so disposing the client does not close pooled
        // connections.
        var client = httpClientFactory.CreateClient(HttpClientName);
        // The localization header is set on DefaultRequestHeaders each time a client is created.
        // It therefore applies to every request sent through this client, including SendAsync with
        // a hand-built HttpRequestMessage.
        client.DefaultRequestHeaders.SetLocalizationHeader();

        return client;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DorsanexServerSettingsRestClient"/> class.
    /// </summary>
    /// <param name="httpClientFactory">HTTP client factory.</param>
    public DorsanexServerSettingsRestClient(IHttpClientFactory httpClientFactory)
    {
        // The factory is not null-checked here. A null factory fails only when the first request
        // creates a client.
        this.httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// These are private wire shapes serialized with Newtonsoft. Renaming a property changes the
    /// JSON the server receives unless a JsonProperty attribute pins the name.
    /// </summary>
    private sealed class ImportDriverSettingsRequest
    {
        public Guid DriverIdentifier { get; set; }

        public string XmlDriverImport { get; set; } = string.Empty;
    }

    private sealed class InstallLicenseRequest
    {
        public string License { get; set; } = string.Empty;
    }

    private sealed class WriteVariableByUrlRequest
    {
        /// <summary>
        /// The explicit lowercase names fix the wire names for this request only. The other private
        /// request types serialize with their C# property names.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("values")]
        public string[] Values { get; set; } = Array.Empty<string>();
    }
}
