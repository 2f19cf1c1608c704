/*
 * Fetches interval series and indicator lists over HTTP from a proxy whose base address is read
 * anew on every URL build. GetAsync picks a path by configuration type: named values go through
 * NamedValueRequest, which POSTs the value's settings when they are present and otherwise GETs,
 * while indicators look up the indicator id mapped to the equipment and GET. Both paths build URLs
 * under api/kpi/ with UTC start and end query values and an optional delay, then share one way of
 * handling responses. A 404 becomes the not-found exception and any other failure becomes
 * DorsanexApiException. A successful body is deserialized, NaN values are set to 0, and the result
 * is cut to the requested range.
 */
using System.Net.Http.Json;
using DORSANEX.Kpi.Configuration;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace DORSANEX.Kpi.Runtime;

public class DorsanexApi : IBasicValuesApi
{
    /// <summary>
    /// Invoked on each BaseUri read, so a changed address applies to the next request; a null or
    /// whitespace result falls back to the local default address.
    /// </summary>
    private readonly Func<string> dorsanexProxyAddressAccessor;
    private readonly IHttpClientFactory clientFactory;

    public DorsanexApi(Func<string> dorsanexProxyAddressAccessor, IHttpClientFactory clientFactory)
    {
        this.dorsanexProxyAddressAccessor = dorsanexProxyAddressAccessor;
        this.clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
    }

    /// <summary>
    /// Uses a named client keyed by this class name, so settings registered in the factory under
    /// that name apply to every request here.
    /// </summary>
    private HttpClient GetClient() => clientFactory.CreateClient(nameof(DorsanexApi));

    public async Task<Interval<double>[]> GetAsync(BasicValueConfiguration value, BasicValuesApiRequest request)
    {
        // Only the two configuration subtypes below are served; any other subtype throws
        // NotImplementedException.
        return value switch
        {
            NamedBasicValueConfiguration namedValue => await GetNamedValueAsync(namedValue, request),
            IndicatorValueConfiguration indicator => await GetIndicatorAsync(indicator, request),
            _ => throw new NotImplementedException()
        };
    }

    public async Task<IndicatorItem[]> GetWorkCenterIndicatorItemsAsync(long[] workCenterIds)
    {
        // Posts the ids as a JSON array body, for example [1,2]; any non-success status throws a
        // plain Exception, with no separate not-found case.
        var url = GetApiUrl($"workCenterIndicatorItems").ToString();
        var content = new StringContent(JsonConvert.SerializeObject(workCenterIds), System.Text.Encoding.UTF8, "application/json");
        var response = await GetClient().PostAsync(url, content);
        if (!response.IsSuccessStatusCode)
        {
            throw new Exception($"Failed to load workCenterIndicatorsMap with status code {response.StatusCode}");
        }

        // Read with System.Text.Json, while the interval responses below are read with Newtonsoft.
        return await response.Content.ReadFromJsonAsync<IndicatorItem[]>();
    }

    private Task<Interval<double>[]> GetNamedValueAsync(NamedBasicValueConfiguration value, BasicValuesApiRequest request) => new NamedValueRequest(this, value, request).GetNamedValueAsync();

    private Task<Interval<double>[]> GetIndicatorAsync(IndicatorValueConfiguration indicator, BasicValuesApiRequest request)
    {
        // The dictionary indexer throws KeyNotFoundException when the equipment has no indicator
        // mapping, before any request is sent.
        var indicatorApiId = indicator.IndicatorIdByWorkCenterId[request.EquipmentId];
        var url = UrlForTimeInterval($"indicators/{indicatorApiId}", request);

        return GetApiAsync(indicator, request, url);
    }

    private async Task<Interval<double>[]> PostApiAsync(BasicValueConfiguration value, BasicValuesApiRequest request, string url, object body)
    {
        // When called from NamedValueRequest the body is the Settings string, so Newtonsoft writes
        // it as a quoted JSON string literal, not as raw JSON.
        var content = new StringContent(JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");
        var response = await GetClient().PostAsync(url, content);
        if (!response.IsSuccessStatusCode)
        {
            // Not-found gets its own subclass so callers can catch it apart from other failed
            // statuses.
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                throw new DorsanexApiValueNotFoundException(value, request.EquipmentId);
            }

            throw new DorsanexApiException(value, request.EquipmentId, response.StatusCode);
        }

        // The third argument to the cut is true only for named values with PreserveArea set;
        // indicator results always pass false.
        return (await response.Content.ReadAsStringAsync())
            .Pipe(JsonConvert.DeserializeObject<Interval<double>[]>)
            .Select(interval => new Interval<double>(interval.Start, interval.End, Double.IsNaN(interval.Value) ? 0.0 : interval.Value))
            .CutDoubleIntervalWithAreaCompensation(request.Range.Start, request.Range.End, value is NamedBasicValueConfiguration { PreserveArea: true })
            .ToArray();
    }

    private async Task<Interval<double>[]> GetApiAsync(BasicValueConfiguration value, BasicValuesApiRequest request, string url)
    {
        // Same response handling as PostApiAsync; ResponseContentRead buffers the whole body
        // before the status is checked.
        var response = await GetClient().GetAsync(url, HttpCompletionOption.ResponseContentRead);
        if (!response.IsSuccessStatusCode)
        {
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                throw new DorsanexApiValueNotFoundException(value, request.EquipmentId);
            }

            throw new DorsanexApiException(value, request.EquipmentId, response.StatusCode);
        }

        return (await response.Content.ReadAsStringAsync())
            .Pipe(JsonConvert.DeserializeObject<Interval<double>[]>)
            .Select(interval => new Interval<double>(interval.Start, interval.End, Double.IsNaN(interval.Value) ? 0.0 : interval.Value))
            .CutDoubleIntervalWithAreaCompensation(request.Range.Start, request.Range.End, value is NamedBasicValueConfiguration { PreserveArea: true })
            .ToArray();
    }

    private Uri BaseUri
    {
        get
        {
            var address = this.dorsanexProxyAddressAccessor();
            if (string.IsNullOrWhiteSpace(address))
            {
                address = "http://localhost:6216/";
            }

            var baseUri = new UriBuilder(address) { Path = "api/kpi/" }.Uri;
            return baseUri;
        }
    }

    private string UrlForTimeInterval(string relativePath, BasicValuesApiRequest request)
    {
        var apiUrl = GetApiUrl(relativePath);
        var queryParams = new Dictionary<string, string>
        {
            { "start", $"{request.Range.Start.ToUniversalTime():s}Z" },
            { "end", $"{request.Range.End.ToUniversalTime():s}Z" }
        };
        // The delay parameter is omitted entirely when the rule is null or empty.
        if (!string.IsNullOrEmpty(request.DelayRule))
        {
            queryParams.Add("delay", request.DelayRule);
        }

        return QueryHelpers.AddQueryString(apiUrl.ToString(), queryParams);
    }

    /// <summary>
    /// With the base ending in a slash, "indicators/5" resolves to .../api/kpi/indicators/5; a
    /// leading slash would replace the api/kpi/ segment instead.
    /// </summary>
    private Uri GetApiUrl(string relativePath) => new(BaseUri, new Uri(relativePath, UriKind.Relative));

    private class NamedValueRequest
    {
        private readonly DorsanexApi parent;
        private readonly NamedBasicValueConfiguration value;
        private readonly BasicValuesApiRequest request;
        private readonly string baseUrl;

        public NamedValueRequest(DorsanexApi parent, NamedBasicValueConfiguration value, BasicValuesApiRequest request)
        {
            this.parent = parent;
            this.value = value;
            this.request = request;
            // For equipment 42 and ApiName "x", this gives basicValues/42/x.
            baseUrl = $"basicValues/{request.EquipmentId.IdValue}/{value.ApiName}";
        }

        public async Task<Interval<double>[]> GetNamedValueAsync()
        {
            // Both branches build the same URL; only the HTTP method differs, with the settings
            // sent as the POST body.
            if (!string.IsNullOrEmpty(value.Settings))
            {
                var url = parent.UrlForTimeInterval(baseUrl, request);
                return await parent.PostApiAsync(value, request, url, value.Settings);
            }

            var url2 = parent.UrlForTimeInterval(baseUrl, request);
            return await parent.GetApiAsync(value, request, url2);
        }
    }
}
