/*
 * Sends messages to the proxy as JSON over HTTP PUT. NotifySnapshot turns every template in the
 * repository into a ReportTemplateInfoDto and publishes them all as one snapshot, while Publish
 * serializes any message with an added type name so the receiver can pick the right class.
 */
using System.Net.Http.Headers;
using System.Text;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Kpi.Reports;

public class DorsanexReportsClient
{
    private readonly Func<string> dorsanexProxyAddressAccessor;
    private readonly IReportsRepository reportsRepository;
    private readonly IHttpClientFactory clientFactory;

    public DorsanexReportsClient(IReportsRepository reportsRepository, Func<string> dorsanexProxyAddressAccessor, IHttpClientFactory clientFactory)
    {
        this.reportsRepository = reportsRepository;
        this.dorsanexProxyAddressAccessor = dorsanexProxyAddressAccessor;
        this.clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
    }

    private HttpClient GetClient() => clientFactory.CreateClient("DorsanexApi");

    public async Task NotifySnapshot(CancellationToken cancellationToken)
    {
        // Each template's Filters object becomes a JSON string, and both the snapshot and every
        // entry are stamped with this module's guid as the builder.
        TemplateNotification.TemplatesSnapshot snapshot = new()
        {
            BuilderGuid = Properties.Constants.ModuleGuid,
            Reports = reportsRepository.GetAll().Select(r => new ReportTemplateInfoDto()
                    {
                        Guid = r.Guid,
                        BuilderGuid = Properties.Constants.ModuleGuid,
                        Filters = Newtonsoft.Json.JsonConvert.SerializeObject(r.Filters),
                        Names = r.Names
                    }
            ).ToArray()
        };
        await Publish(snapshot, cancellationToken);
    }

    public Task Publish<T>(T message) => Publish(message, CancellationToken.None);

    public async Task Publish<T>(T message, CancellationToken cancellationToken)
    {
        // Adds a "$type" property holding the CLR full name, so the proxy can tell message kinds
        // apart. For nested classes the name uses '+', e.g.
        // "Lanlafen.Aldelin.Host.DORSANEX.ReportNotification+Running".
        var obj = Newtonsoft.Json.Linq.JObject.FromObject(message!);
        obj["$type"] = Newtonsoft.Json.Linq.JToken.FromObject(message!.GetType().FullName!);
        var content = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        // The proxy address is read on every call, and the path is appended by plain
        // concatenation, so the address must end with a slash; the named "DorsanexApi" client
        // comes from the factory each time.
        await GetClient().PutAsync(dorsanexProxyAddressAccessor() + "api/messages",
            new StringContent(content, Encoding.UTF8, "application/json"),
            cancellationToken);
    }
}
