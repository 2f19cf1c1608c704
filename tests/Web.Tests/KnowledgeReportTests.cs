using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Query = Lanlafen.Orm.Query;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>Lanlafen.Aldelin.Host.DORSANEX's dashboard report settings (api/DashboardSetting) and the customer report templates of its Knowledge folder.</summary>
[Collection(nameof(WebHost))]
public class KnowledgeReportTests(WebHost host)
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
        Assert.Equal("Shift summary", await removed.Content.ReadFromJsonAsync<string>());
        count = await client.PostAsJsonAsync($"api/DashboardSetting/getReportSettingsTotalCount/{widget}", new { Skip = 0 });
        Assert.Equal(0, await count.Content.ReadFromJsonAsync<int>());

        // The report types to choose from are the current ReportType's.
        var types = JArray.Parse(await client.GetStringAsync("api/DashboardSetting/getReportTypes"));
        Assert.Equal(3, types.Count);

        // A setting that no longer exists can't be removed again.
        Assert.False((await client.PostAsync($"api/DashboardSetting/removeReportSetting/{id}", null)).IsSuccessStatusCode);
    }

    /// <summary>A report class as a user uploads it, built on a Knowledge template that takes the services and the localizer.</summary>
    private static string Source(string reportClass, string templateNamespace, string template) => $$"""
        using System;
        using DORSANEX.Core.Localization;
        using Lanlafen.Aldelin.Host.DORSANEX;
        using {{templateNamespace}};

        public class {{reportClass}} : {{template}}
        {
            public {{reportClass}}(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
                : base(services, localizer)
            {
            }
        }
        """;

    /// <summary>Uploads the template, builds its report over a day through api/ExcelReport and opens the workbook.</summary>
    private static async Task<SpreadsheetDocument> BuildReportAsync(HttpClient client, string name, string reportClass, string source)
    {
        var form = new MultipartFormDataContent
        {
            { new StringContent(name), "name" },
            { new ByteArrayContent(Encoding.UTF8.GetBytes(source)), "file", reportClass + ".cs" }
        };
        var created = await client.PostAsync($"api/ExcelReport/createExcelReportTemplate/{name}/test", form);
        Assert.Equal(HttpStatusCode.Created, created.StatusCode);
        var templates = await client.PostAsJsonAsync("api/ExcelReport/excelReportTemplates", new { Skip = 0 });
        var templateId = JObject.Parse(await templates.Content.ReadAsStringAsync())["Data"]!
            .Single(t => t.Value<string>("Name") == name).Value<long>("Id");

        var started = await client.PostAsJsonAsync($"api/ExcelReport/getReportUrl/{templateId}", new
        {
            Filter = new JObject { ["DateTimeOffsetFrom"] = "2026-03-01T00:00:00+00:00", ["DateTimeOffsetUntil"] = "2026-03-02T00:00:00+00:00" }.ToString(),
            OutputFileName = reportClass
        });
        Assert.True(started.IsSuccessStatusCode, await started.Content.ReadAsStringAsync());
        var reportId = await started.Content.ReadFromJsonAsync<Guid>();

        HttpResponseMessage wait;
        for (var i = 0; (wait = await client.GetAsync($"api/ExcelReport/waitForReport/{reportId}")).StatusCode == HttpStatusCode.NoContent && i < 120; i++)
            await Task.Delay(500);
        Assert.True(wait.StatusCode == HttpStatusCode.OK, await wait.Content.ReadAsStringAsync());

        var report = await client.GetAsync($"api/ExcelReport/getReport/{reportId}");
        report.EnsureSuccessStatusCode();
        return SpreadsheetDocument.Open(new MemoryStream(await report.Content.ReadAsByteArrayAsync()), false);
    }

    [Fact]
    public async Task The_downtime_reasons_assessment_template_builds_an_xlsx_report()
    {
        var client = await host.LoggedInClientAsync();
        using var document = await BuildReportAsync(client, "Downtime assessment", "DowntimeAssessmentReport",
            Source("DowntimeAssessmentReport", "Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates", "GARRENOR_DowntimeReasonsAssesmentF"));

        // The table's header row (8) carries the autofilter over the fixed columns and the reason groups built from the data.
        var sheet = Assert.Single(document.WorkbookPart!.WorksheetParts).Worksheet;
        Assert.StartsWith("B8:", sheet.GetFirstChild<AutoFilter>()!.Reference!.Value);
    }

    [Fact]
    public async Task The_states_bar_chart_with_downtimes_template_builds_an_xlsx_report_with_its_chart()
    {
        var client = await host.LoggedInClientAsync();
        using var document = await BuildReportAsync(client, "States bar chart with downtimes", "StatesWithDowntimesReport",
            Source("StatesWithDowntimesReport", "Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates", "BTL_StatesBarChartHorisontalWtihDowntimesTemplate"));

        // The chart keeps a series per reported state, and the data sheet's table is rebuilt with its hidden raw columns.
        var chart = Assert.Single(document.WorkbookPart!.WorksheetParts.Where(p => p.DrawingsPart != null).SelectMany(p => p.DrawingsPart!.ChartParts));
        Assert.Equal(8, chart.ChartSpace.Descendants<DocumentFormat.OpenXml.Drawing.Charts.BarChartSeries>().Count());
        Assert.Contains(document.WorkbookPart.WorksheetParts.SelectMany(p => p.TableDefinitionParts), t => t.Table.Name == "RawData");
        Assert.Contains(document.WorkbookPart.WorksheetParts.SelectMany(p => p.TableDefinitionParts), t => t.Table.Name == "DowntimeReasonsTable");
        // The parts written for the template and the filled chart keep the schema (a chart out of order is repaired or refused by Excel).
        Assert.Empty(new DocumentFormat.OpenXml.Validation.OpenXmlValidator().Validate(document).Select(e => $"{e.Part?.Uri} {e.Path?.XPath}: {e.Description}"));
    }

    [Fact]
    public async Task The_cycle_analysis_splits_a_work_centres_program_runs_into_cycles_with_their_downtime_and_automatic_share()
    {
        var client = await host.LoggedInClientAsync();
        var driver = Guid.NewGuid();
        var at = new DateTimeOffset(2026, 3, 4, 8, 0, 0, TimeSpan.Zero);
        var workCenter = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Cycle site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Cycle department"), "Cycle lathe") { DriverIdentifier = driver, AvailableToAll = true, Inherit = false };
            // A two-hour run, paused for its last half hour, an hour of it in automatic mode.
            var run = new ProcessingProgramRecord(driver, Guid.NewGuid(), "O1001", at, 1) { EndDate = at.AddHours(2) };
            run.Items.Add(new ProcessingProgramRecordItem(MachineProgramStatus.Running, at));
            run.Items.Add(new ProcessingProgramRecordItem(MachineProgramStatus.Waiting, at.AddMinutes(90)));
            typeof(MachineModeRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                    [typeof(MachineMode), typeof(Guid), typeof(Guid), typeof(int), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                .Invoke([MachineMode.Automatic, driver, Guid.NewGuid(), 1, at, (DateTimeOffset?)at.AddHours(1)]);
            typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                    [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                .Invoke([equipment, MachineStateType.Production, at, (DateTimeOffset?)at.AddHours(2)]);
            return equipment.Id;
        });
        // A work centre created past the API joins the schedules' cache when it reloads.
        host.Services.GetRequiredService<WorkCenterScheduleCache>().Invalidate();
        var filter = new { ItemIds = new[] { workCenter }, DateTimeOffsetFrom = at.AddHours(-1), DateTimeOffsetUntil = at.AddHours(3) };

        var response = await client.PostAsJsonAsync("api/CycleAnalize/getCycleAnalizeEquipmentsCyclesData", filter);
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        var cycle = Assert.Single(JObject.Parse(body)["CyclesDetails"]!);
        Assert.Equal("O1001", cycle.Value<string>("ProgramName"));
        Assert.Equal("02:00:00", cycle.Value<string>("Duration"));
        Assert.Equal("00:30:00", cycle.Value<string>("DowntimeDuration"));
        Assert.Equal(50, cycle.Value<double>("WorkOnAutomate"));

        // By hours along with the period before (the same length back): the production hours fall in the current one.
        var byHours = await client.PostAsJsonAsync($"api/CycleAnalize/getCycleAnalizeEquipmentsStateDataByTimes/{FilterPeriodType.CustomPeriod}/0/{CycleAnalizeTimePeriod.Hour}/true", filter);
        body = await byHours.Content.ReadAsStringAsync();
        Assert.True(byHours.IsSuccessStatusCode, body);
        var production = JArray.Parse(body).Where(p => p.Value<int>("StateType") == (int)MachineStateType.Production).ToArray();
        Assert.Equal(7200, production.Sum(p => p.Value<double>("Duration")));
        Assert.All(production, p => Assert.True(p.Value<bool>("IsCurrentPeriod")));

        // Five-minute steps have no label format: the states-by-time chart refuses them.
        var refused = await client.PostAsJsonAsync($"api/CycleAnalize/getCycleAnalizeEquipmentsStateDataByTimes/{FilterPeriodType.CustomPeriod}/0/{CycleAnalizeTimePeriod.FiveMinutes}/false", filter);
        Assert.Contains("NotSupportedException", await refused.Content.ReadAsStringAsync());
    }
}
