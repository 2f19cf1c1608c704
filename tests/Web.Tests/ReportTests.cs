using System.Net;
using System.Net.Http.Json;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.Aldelin.Host.DORSANEX;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>
/// Excel reports (Lanlafen.Aldelin.Host.DORSANEX's ExcelReportController): a template uploaded, built through the compiler child program, downloaded;
/// a microservice's report templates published to api/messages.
/// </summary>
[Collection(nameof(WebHost))]
public class ReportTests(WebHost host)
{
    /// <summary>
    /// A template file as a user uploads it: the report class the compiled template assembly gives, here the
    /// production-line statistic template of the host's Knowledge templates.
    /// </summary>
    private const string TemplateSource = """
        using System;
        using DORSANEX.Core.Localization;
        using Lanlafen.Aldelin.Host.DORSANEX;
        using Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

        public class LineStatisticReport : ProductionLineStatisticTemplate
        {
            public LineStatisticReport(IServiceProvider services, ILocalizationService<LocalizationResources> localizer,
                ProductLineStatisticDataService lines, IEquipmentDataService equipments)
                : base(services, localizer, lines, equipments)
            {
            }
        }
        """;

    private static MultipartFormDataContent Files(params string[] names)
    {
        var form = new MultipartFormDataContent { { new StringContent("Line statistic"), "name" } };
        foreach (var name in names)
            form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(TemplateSource)), "file", name);
        return form;
    }

    private static async Task<long> TemplateIdAsync(HttpClient client, string name)
    {
        var templates = await client.PostAsJsonAsync("api/ExcelReport/excelReportTemplates", new { Skip = 0 });
        return JObject.Parse(await templates.Content.ReadAsStringAsync())["Data"]!
            .Single(t => t.Value<string>("Name") == name).Value<long>("Id");
    }

    /// <summary>Uploads a template, builds its report for a day and downloads it.</summary>
    private async Task<HttpResponseMessage> BuiltReportAsync(string createPath, HttpContent template, string name, string outputFileName)
    {
        var client = await host.LoggedInClientAsync();
        Assert.Equal(HttpStatusCode.Created, (await client.PostAsync("api/ExcelReport/createExcelReportTemplate/" + createPath, template)).StatusCode);
        var templateId = await TemplateIdAsync(client, name);

        var started = await client.PostAsJsonAsync($"api/ExcelReport/getReportUrl/{templateId}", new
        {
            Filter = new JObject { ["DateTimeOffsetFrom"] = "2026-03-01T00:00:00+00:00", ["DateTimeOffsetUntil"] = "2026-03-02T00:00:00+00:00" }.ToString(),
            OutputFileName = outputFileName
        });
        Assert.True(started.IsSuccessStatusCode, await started.Content.ReadAsStringAsync());
        var reportId = await started.Content.ReadFromJsonAsync<Guid>();

        HttpResponseMessage wait;
        for (var i = 0; (wait = await client.GetAsync($"api/ExcelReport/waitForReport/{reportId}")).StatusCode == HttpStatusCode.NoContent && i < 120; i++)
            await Task.Delay(500);
        Assert.True(wait.StatusCode == HttpStatusCode.OK, await wait.Content.ReadAsStringAsync());

        var report = await client.GetAsync($"api/ExcelReport/getReport/{reportId}");
        report.EnsureSuccessStatusCode();
        return report;
    }

    [Fact]
    public async Task An_uploaded_template_builds_an_xlsx_report()
    {
        var report = await BuiltReportAsync("Line statistic/test", Files("LineStatisticReport.cs"), "Line statistic", "line statistic");
        Assert.Equal("line statistic.xlsx", report.Content.Headers.ContentDisposition!.FileNameStar ?? report.Content.Headers.ContentDisposition.FileName);
        using var document = SpreadsheetDocument.Open(new MemoryStream(await report.Content.ReadAsByteArrayAsync()), false);
        // The template's own table, rebuilt from the statistic rows (none in this period).
        var table = Assert.Single(document.WorkbookPart!.WorksheetParts.SelectMany(p => p.TableDefinitionParts), t => t.Table.Name == "ProductLineStatisticTable");
        Assert.NotNull(table.Table.TableColumns);
    }

    [Fact]
    public async Task A_calculated_column_with_a_plain_name_gets_its_placeholder_references_localized()
    {
        // The line statistic template with a calculated first column whose formula names another column by its placeholder.
        const string source = """
            using System;
            using System.Linq;
            using System.Threading.Tasks;
            using DocumentFormat.OpenXml.Packaging;
            using DocumentFormat.OpenXml.Spreadsheet;
            using DORSANEX.Core.Localization;
            using Lanlafen.Aldelin.Host.DORSANEX;
            using Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

            public class FormulaReport : ProductionLineStatisticTemplate
            {
                public FormulaReport(IServiceProvider services, ILocalizationService<LocalizationResources> localizer,
                    ProductLineStatisticDataService lines, IEquipmentDataService equipments)
                    : base(services, localizer, lines, equipments)
                {
                }

                protected override async Task FillDocumentAsync(SpreadsheetDocument document)
                {
                    await base.FillDocumentAsync(document);
                    var table = document.WorkbookPart.WorksheetParts.SelectMany(p => p.TableDefinitionParts).Single(t => t.Table.Name == "ProductLineStatisticTable").Table;
                    table.TableColumns.Elements<TableColumn>().First().CalculatedColumnFormula =
                        new CalculatedColumnFormula("LEN(ProductLineStatisticTable[[#This Row],[$:TransportCode:$]])");
                }
            }
            """;
        var form = new MultipartFormDataContent { { new StringContent("Formula statistic"), "name" } };
        form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(source)), "file", "FormulaReport.cs");
        var report = await BuiltReportAsync("Formula statistic", form, "Formula statistic", "formula statistic");
        using var document = SpreadsheetDocument.Open(new MemoryStream(await report.Content.ReadAsByteArrayAsync()), false);
        var column = document.WorkbookPart!.WorksheetParts.SelectMany(p => p.TableDefinitionParts)
            .Single(t => t.Table.Name == "ProductLineStatisticTable").Table.TableColumns!.Elements<TableColumn>().First();
        Assert.Equal($"LEN(ProductLineStatisticTable[[#This Row],[{column.Name}]])", column.CalculatedColumnFormula?.Text);
    }

    [Fact]
    public async Task A_template_never_overridden_resets_to_default()
    {
        var client = await host.LoggedInClientAsync();
        var form = new MultipartFormDataContent { { new StringContent("Reset statistic"), "name" } };
        form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(TemplateSource)), "file", "ResetReport.cs");
        Assert.Equal(HttpStatusCode.Created, (await client.PostAsync("api/ExcelReport/createExcelReportTemplate/Reset statistic", form)).StatusCode);
        var templateId = await TemplateIdAsync(client, "Reset statistic");

        var reset = await client.PostAsync($"api/ExcelReport/{templateId}/resetToDefault", null);
        Assert.True(reset.IsSuccessStatusCode, await reset.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task A_template_upload_needs_exactly_one_file()
    {
        var client = await host.LoggedInClientAsync();
        var none = await client.PostAsync("api/ExcelReport/createExcelReportTemplate/No file", Files());
        var two = await client.PostAsync("api/ExcelReport/createExcelReportTemplate/Two files", Files("a.cs", "b.cs"));

        Assert.Equal(HttpStatusCode.BadRequest, none.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, two.StatusCode);
    }

    [Fact]
    public async Task A_microservices_template_snapshot_put_to_api_messages_is_listed_in_the_report_templates()
    {
        // As the KPI's DorsanexReportsClient publishes it: the notification plus "$type", with the host's token in "apiToken".
        var template = Guid.NewGuid();
        var snapshot = JObject.FromObject(new TemplateNotification.TemplatesSnapshot
        {
            BuilderGuid = WebHost.MicroserviceGuid,
            Reports = [new ReportTemplateInfoDto { Guid = template, BuilderGuid = WebHost.MicroserviceGuid, Names = new() { ["en"] = "KPI by period" } }]
        });
        snapshot["$type"] = typeof(TemplateNotification.TemplatesSnapshot).FullName;
        var microservice = host.CreateClient(new() { BaseAddress = host.ClientOptions.BaseAddress });
        microservice.DefaultRequestHeaders.Add("apiToken", host.MicroserviceToken.ToString());

        var put = await microservice.PutAsync("api/messages", new StringContent(snapshot.ToString(), Encoding.UTF8, "application/json"));
        Assert.True(put.IsSuccessStatusCode, await put.Content.ReadAsStringAsync());

        var templates = await (await host.LoggedInClientAsync()).PostAsJsonAsync("api/ReportTemplates", new { Skip = 0 });
        var listed = JObject.Parse(await templates.Content.ReadAsStringAsync())["Data"]!.Single(t => t.Value<string>("Guid") == template.ToString());
        Assert.Equal(WebHost.MicroserviceGuid.ToString(), listed.Value<string>("BuilderGuid"));
    }
}
