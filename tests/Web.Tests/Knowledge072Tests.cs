using System.Net;
using System.Net.Http.Json;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>072's dashboard report settings (api/DashboardSetting) and the customer report templates of its Knowledge folder.</summary>
[Collection(nameof(WebHost))]
public class Knowledge072Tests(WebHost host)
{
    [Fact]
    public async Task A_dashboard_report_setting_is_saved_read_with_its_file_name_filled_and_removed()
    {
        var client = await host.LoggedInClientAsync();
        const string widget = "knowledgeTestWidget";
        var saved = await client.PostAsJsonAsync($"api/DashboardSetting/saveReportSetting/{widget}",
            new { Id = 0, ReportTemplateId = Guid.NewGuid(), Name = "Shift summary", ReportOutputFileName = "summary {startDate}" });
        Assert.True(saved.IsSuccessStatusCode, await saved.Content.ReadAsStringAsync());
        var id = await saved.Content.ReadFromJsonAsync<long>();

        var read = await client.PostAsJsonAsync($"api/DashboardSetting/getReportSetting/{id}",
            new { DateFrom = "2026-03-01T00:00:00+00:00", DateUntil = "2026-03-02T00:00:00+00:00" });
        Assert.True(read.IsSuccessStatusCode, await read.Content.ReadAsStringAsync());
        var setting = JObject.Parse(await read.Content.ReadAsStringAsync());
        Assert.Equal("Shift summary", setting.Value<string>("Name"));
        Assert.Equal("summary 01.03.2026", setting.Value<string>("ReportOutputFileName"));

        var count = await client.PostAsJsonAsync($"api/DashboardSetting/getReportSettingsTotalCount/{widget}", new { Skip = 0 });
        Assert.Equal(1, await count.Content.ReadFromJsonAsync<int>());
        var removed = await client.PostAsync($"api/DashboardSetting/removeReportSetting/{id}", null);
        Assert.Equal("Shift summary", await removed.Content.ReadAsStringAsync());
        count = await client.PostAsJsonAsync($"api/DashboardSetting/getReportSettingsTotalCount/{widget}", new { Skip = 0 });
        Assert.Equal(0, await count.Content.ReadFromJsonAsync<int>());

        // A setting that no longer exists can't be removed again.
        Assert.False((await client.PostAsync($"api/DashboardSetting/removeReportSetting/{id}", null)).IsSuccessStatusCode);
    }

    /// <summary>The downtime reasons assessment template as a user uploads it: a report class built on the Knowledge template.</summary>
    private const string AssessmentSource = """
        using System;
        using DORSANEX.Core.Localization;
        using Lanlafen.Aldelin.Host.DORSANEX;
        using Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates;

        public class DowntimeAssessmentReport : GARRENOR_DowntimeReasonsAssesmentF
        {
            public DowntimeAssessmentReport(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
                : base(services, localizer)
            {
            }
        }
        """;

    [Fact]
    public async Task The_downtime_reasons_assessment_template_builds_an_xlsx_report()
    {
        var client = await host.LoggedInClientAsync();
        var form = new MultipartFormDataContent
        {
            { new StringContent("Downtime assessment"), "name" },
            { new ByteArrayContent(Encoding.UTF8.GetBytes(AssessmentSource)), "file", "DowntimeAssessmentReport.cs" }
        };
        var created = await client.PostAsync("api/ExcelReport/createExcelReportTemplate/Downtime assessment/test", form);
        Assert.Equal(HttpStatusCode.Created, created.StatusCode);
        var templates = await client.PostAsJsonAsync("api/ExcelReport/excelReportTemplates", new { Skip = 0 });
        var templateId = JObject.Parse(await templates.Content.ReadAsStringAsync())["Data"]!
            .Single(t => t.Value<string>("Name") == "Downtime assessment").Value<long>("Id");

        var started = await client.PostAsJsonAsync($"api/ExcelReport/getReportUrl/{templateId}", new
        {
            Filter = new JObject { ["DateTimeOffsetFrom"] = "2026-03-01T00:00:00+00:00", ["DateTimeOffsetUntil"] = "2026-03-02T00:00:00+00:00" }.ToString(),
            OutputFileName = "assessment"
        });
        Assert.True(started.IsSuccessStatusCode, await started.Content.ReadAsStringAsync());
        var reportId = await started.Content.ReadFromJsonAsync<Guid>();

        HttpResponseMessage wait;
        for (var i = 0; (wait = await client.GetAsync($"api/ExcelReport/waitForReport/{reportId}")).StatusCode == HttpStatusCode.NoContent && i < 120; i++)
            await Task.Delay(500);
        Assert.True(wait.StatusCode == HttpStatusCode.OK, await wait.Content.ReadAsStringAsync());

        var report = await client.GetAsync($"api/ExcelReport/getReport/{reportId}");
        report.EnsureSuccessStatusCode();
        using var document = SpreadsheetDocument.Open(new MemoryStream(await report.Content.ReadAsByteArrayAsync()), false);
        // The table's header row (8) carries the autofilter over the fixed columns and the reason groups built from the data.
        var sheet = Assert.Single(document.WorkbookPart!.WorksheetParts).Worksheet;
        Assert.StartsWith("B8:", sheet.GetFirstChild<AutoFilter>()!.Reference!.Value);
    }
}
