/*
 * HTTP client for report builder microservices. Each call looks up the microservice settings by
 * builder Guid, creates an HttpClient whose base address ends in api/reports/, and runs one
 * request: POST with JSON options to start a report, DELETE to cancel it, GET to download the
 * report or its log. Any non-success status throws, except a 404 on download, which yields a
 * ReportFile with null name and content.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Repository;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportBuilderClient : IReportBuilderClient
{
    private readonly IHttpClientFactory httpClientFactory;
    private readonly IInScopeExecutor<IRepository<MicroserviceSettingsDto>> microservices;

    public ReportBuilderClient(IHttpClientFactory httpClientFactory, IInScopeExecutor<IRepository<MicroserviceSettingsDto>> microservices)
    {
        this.httpClientFactory = httpClientFactory;
        this.microservices = microservices;
    }

    public async Task StartReportAsync(Guid builderGuid, Guid reportId, ReportTaskOptions reportTaskOptions, CancellationToken cancellationToken)
    {
        await DoWithMicroserviceAsync(builderGuid, async client =>
        {
            var json = JsonConvert.SerializeObject(reportTaskOptions);
            // The relative path is resolved against the base, so report id abc becomes
            // .../api/reports/abc; the trailing slash in the base keeps reports from being
            // replaced.
            var result = await client.PostAsync(reportId.ToString(), new StringContent(json, Encoding.UTF8, "application/json"), cancellationToken);
            if (!result.IsSuccessStatusCode)
            {
                throw new Exception("Error starting report");
            }
        });
    }

    public async Task CancelReportAsync(Guid builderGuid, Guid reportId, CancellationToken cancellationToken)
    {
        await DoWithMicroserviceAsync(builderGuid, async client =>
        {
            var result = await client.DeleteAsync(reportId.ToString(), cancellationToken);
            if (!result.IsSuccessStatusCode)
            {
                throw new Exception("Error cancelling report");
            }
        });
    }

    public async Task<ReportFile> DownloadReportAsync(Guid builderGuid, Guid reportId, CancellationToken cancellationToken)
    {
        return await DownloadArtifactAsync(builderGuid, reportId.ToString(), cancellationToken);
    }

    public async Task<ReportFile> DownloadLogAsync(Guid builderGuid, Guid reportId, CancellationToken cancellationToken)
    {
        return await DownloadArtifactAsync(builderGuid, $"{reportId}/log", cancellationToken);
    }

    private async Task<ReportFile> DownloadArtifactAsync(Guid builderGuid, string path, CancellationToken cancellationToken)
    {
        // Set inside the callback because the client, and with it the response, is disposed once
        // the callback returns.
        byte[] result = null;
        string name = null;
        await DoWithMicroserviceAsync(builderGuid, async client =>
        {
            var response = await client.GetAsync(path, cancellationToken);

            // Returning early leaves result and name null, which the caller receives as the
            // not-found result.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return;
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception("Error downloading report");
            }

            result = await response.Content.ReadAsByteArrayAsync();
            var contentDisposition = response.Content.Headers.ContentDisposition;
            // Prefers the encoded filename* value over the plain filename and strips surrounding
            // quotes; with neither header value the name is null.
            name = (contentDisposition?.FileNameStar ?? contentDisposition?.FileName)?.Trim('"');
        });

        return new ReportFile(name, result);
    }

    private async Task DoWithMicroserviceAsync(Guid builderGuid, Func<HttpClient, Task> value)
    {
        var microservice = microservices.ExecuteRead(m => m.Get().FirstOrDefault(mi => mi.Guid == builderGuid));
        var address = microservice.AsUri();

        // Disposed after the callback completes, so the callback must finish reading the response
        // before returning.
        using var client = httpClientFactory.CreateClient();
        client.BaseAddress = new Uri(address, "api/reports/");
        await value(client);
    }
}
