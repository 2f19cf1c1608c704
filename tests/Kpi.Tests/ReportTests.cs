using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Xunit;

namespace Kpi.Tests;

/// <summary>
/// Report templates, the feature flag that switches reports on, and reports built by a template's
/// script and by Debian's chromium (ReportOptions:ChromePath) rendering a host page to PDF.
/// </summary>
public class ReportTests : IAsyncLifetime
{
    private static readonly Guid KpiPdf = Guid.Parse("f3e3014d-3055-45ff-a7ad-741009049503");

    private HostResponder host;
    private KpiService service;
    private string chromium;

    public Task InitializeAsync()
    {
        host = new HostResponder();
        chromium = ChromiumPath();
        service = new KpiService(host, new()
        {
            ["ReportOptions:ChromePath"] = chromium,
            ["FeatureManagement:Reports"] = "true"
        });
        return Task.CompletedTask;
    }

    public async Task DisposeAsync()
    {
        await service.DisposeAsync();
        await host.DisposeAsync();
    }

    /// <summary>
    /// A folder holding chrome.exe, as README starts the service: a wrapper around Debian's chromium
    /// adding --no-sandbox, which it needs as root.
    /// </summary>
    private static string ChromiumPath()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "kpi-tests-chrome")).FullName;
        var wrapper = Path.Combine(folder, "chrome.exe");
        File.WriteAllText(wrapper, "#!/bin/sh\nexec /usr/bin/chromium --no-sandbox \"$@\"\n");
        File.SetUnixFileMode(wrapper, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return folder;
    }

    private async Task<HttpResponseMessage> AwaitReportAsync(Guid reportId) =>
        await KpiService.EventuallyAsync(() => service.SendAsync(HttpMethod.Get, $"api/Reports/{reportId}"),
            r => r.StatusCode != HttpStatusCode.NotFound, 120);

    [Fact]
    public async Task Templates_are_listed_added_and_removed_and_the_reports_feature_is_on()
    {
        Assert.Contains("Reports", (await service.CallAsync(HttpMethod.Get, "api/features"))!.AsArray().Select(f => (string)f!));
        Assert.True((bool)(await service.CallAsync(HttpMethod.Get, "api/features/Reports"))!);

        var predefined = await service.CallAsync(HttpMethod.Get, $"api/ReportTemplates/get/{KpiPdf}");
        Assert.Equal("KPI PDF", (string)predefined!["names"]!["en-US"]!);

        var archive = new MemoryStream();
        using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true))
        {
            await using (var entry = zip.CreateEntry("report.json").Open())
                await entry.WriteAsync(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new
                {
                    Names = new Dictionary<string, string> { ["en-US"] = "Shift summary" },
                    Filters = new[] { "StartDate" },
                    Script = "sh make.sh",
                    PathToResult = "out.txt"
                })));
            await using (var entry = zip.CreateEntry("make.sh").Open())
                await entry.WriteAsync(Encoding.UTF8.GetBytes("printf 'filters %s' \"$REPORT_FILTERS\" > out.txt\n"));
        }
        var upload = new MultipartFormDataContent { { new ByteArrayContent(archive.ToArray()), "file", "template.zip" } };
        var added = await service.Client.PutAsync("api/ReportTemplates", upload);
        added.EnsureSuccessStatusCode();
        var guid = JsonSerializer.Deserialize<Guid>(await added.Content.ReadAsStringAsync());
        try
        {
            Assert.Equal(["Shift summary"], (await service.CallAsync(HttpMethod.Get, "api/ReportTemplates/getAll"))!.AsArray()
                .Select(t => (string)t!["names"]!["en-US"]!));
            Assert.Contains(host.Messages, m => m.Contains("TemplatesSnapshot") && m.Contains(guid.ToString()));

            var reportId = Guid.NewGuid();
            // The body as the host's ReportBuilderClient posts it: the filters go as "filter".
            await service.CallAsync(HttpMethod.Post, $"api/Reports/{reportId}", new { reportTemplateId = guid, name = "shift", filter = "{\"shift\":1}" });
            var report = await AwaitReportAsync(reportId);
            Assert.Equal(HttpStatusCode.OK, report.StatusCode);
            Assert.Equal("filters {\"shift\":1}", await report.Content.ReadAsStringAsync());
            Assert.Equal(HttpStatusCode.NotFound, (await service.SendAsync(HttpMethod.Get, $"api/Reports/{reportId}")).StatusCode);
        }
        finally
        {
            (await service.Client.DeleteAsync($"api/ReportTemplates/{guid}")).EnsureSuccessStatusCode();
        }
        Assert.Empty((await service.CallAsync(HttpMethod.Get, "api/ReportTemplates/getAll"))!.AsArray());
    }

    [Fact]
    public async Task Template_snapshot_reaches_the_host_at_start()
    {
        var messages = await KpiService.EventuallyAsync(() => Task.FromResult(host.Messages.ToArray()), m => m.Any(x => x.Contains("TemplatesSnapshot")));

        Assert.Contains(messages, m => m.Contains("TemplatesSnapshot") && m.Contains(KpiPdf.ToString()));
    }

    [Fact]
    public async Task Pdf_report_is_rendered_by_chromium_from_the_host_page()
    {
        var reportId = Guid.NewGuid();
        await service.CallAsync(HttpMethod.Post, $"api/Reports/{reportId}",
            new { reportTemplateId = KpiPdf, name = "kpi", apiKey = "key", filter = "{\"stateTypes\":false,\"enableAutoUpdate\":true}" });

        var report = await AwaitReportAsync(reportId);
        Assert.Equal(HttpStatusCode.OK, report.StatusCode);
        Assert.Equal("application/pdf", report.Content.Headers.ContentType!.MediaType);
        Assert.Equal("%PDF", Encoding.ASCII.GetString((await report.Content.ReadAsByteArrayAsync())[..4]));
        await KpiService.EventuallyAsync(() => Task.FromResult(host.Messages.ToArray()),
            m => m.Any(x => x.Contains("CompletedSuccessfuly") && x.Contains(reportId.ToString())));

        var log = await service.SendAsync(HttpMethod.Get, $"api/Reports/{reportId}/log");
        Assert.Contains("Downloading rendered PDF page", await log.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Report_of_an_unknown_template_fails_and_tells_the_host()
    {
        var reportId = Guid.NewGuid();
        await service.CallAsync(HttpMethod.Post, $"api/Reports/{reportId}", new { reportTemplateId = Guid.NewGuid(), name = "none" });

        await KpiService.EventuallyAsync(() => Task.FromResult(host.Messages.ToArray()), m => m.Any(x => x.Contains("Failed")));
        Assert.Contains(host.Messages, m => m.Contains("+Failed") && m.Contains(reportId.ToString()));
        Assert.Equal(HttpStatusCode.NotFound, (await service.SendAsync(HttpMethod.Get, $"api/Reports/{reportId}")).StatusCode);
    }
}
