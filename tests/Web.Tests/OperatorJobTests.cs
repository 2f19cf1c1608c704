using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>The operator terminal's job list through api/OperatorV5Job.</summary>
[Collection(nameof(WebHost))]
public class OperatorJobTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private static async Task<string> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public async Task An_operator_gets_the_jobs_of_their_work_centre_with_the_actions_each_allows()
    {
        // The operator workplace permission the operator API demands is the administrators' by default.
        var client = await host.LoggedInClientAsync();
        var (workCenter, otherWorkCenter, version) = Write(() =>
        {
            var department = new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Operator site"), null, "Operator department");
            var equipment = new Equipment(department, "Operator lathe") { AvailableToAll = true, Inherit = false };
            new EquipmentStaff(equipment, Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login), EquipmentStaffRole.Operator);
            var other = new Equipment(department, "Someone else's lathe") { AvailableToAll = true, Inherit = false };
            return (equipment.Id, other.Id, new ProductVersion(new ReferenceBookOfProducts { Name = "Operator shaft", Code = "OPS-1" }).Id);
        });
        var start = DateTimeOffset.Now.AddHours(1);
        var id = long.Parse(await ReadAsync(await client.PostAsJsonAsync("api/Jobs/create", new
        {
            Name = "JOB-O", ProductionType = ProductionType.Production, EquipmentId = workCenter, StartDate = start, EndDate = start.AddHours(2),
            ProductionJobData = new { Lot = "L1", ProductVersionId = version, Quantity = 5m }
        })));
        async Task<JToken> Job() => JArray.Parse(await ReadAsync(await client.GetAsync($"api/OperatorV5Job/getJobs/Operator/{workCenter}"))).Single();

        var job = await Job();
        Assert.Equal((id, "Operator lathe", "JOB-O", "Operator shaft", 5m), (job.Value<long>("Id"), job.Value<string>("EquipmentName"),
            job["Production"]!.Value<string>("Order"), job["Production"]!.Value<string>("ProductName"), job["Production"]!.Value<decimal>("PlannedCount")));
        Assert.Equal(AvailableJobActions.Start | AvailableJobActions.Edit | AvailableJobActions.Postpone, (AvailableJobActions)job.Value<int>("AvailableActions"));

        await ReadAsync(await client.PostAsJsonAsync($"api/Jobs/start/{id}", new { Credentials = new { } }));
        job = await Job();
        Assert.Equal(JobStatus.Started, (JobStatus)job.Value<int>("Status"));
        Assert.True(((AvailableJobActions)job.Value<int>("AvailableActions")).HasFlag(AvailableJobActions.Complete));
        Assert.NotNull(job.Value<DateTime?>("LastStartTimeOfJob"));

        // A work centre the operator is not on the staff of gives no jobs; an unknown job has no media.
        Assert.False((await client.GetAsync($"api/OperatorV5Job/getJobs/Operator/{otherWorkCenter}")).IsSuccessStatusCode);
        Assert.False(bool.Parse(await ReadAsync(await client.GetAsync("api/OperatorV5Job/hasMediaFiles/987654321"))));
    }
    [Fact]
    public async Task An_unknown_job_or_operation_has_no_media_infos()
    {
        var client = await host.LoggedInClientAsync();
        foreach (var path in new[] { "OperatorV5Job/getMediaInfosForOrder", "OperatorV5Job/getMediaInfosForOperation", "Jobs/getMediaInfos", "Jobs/getMediaInfosForOperation" })
            Assert.Empty(JArray.Parse(await ReadAsync(await client.GetAsync($"api/{path}/987654321"))));
    }

    [Fact]
    public async Task The_operator_staff_report_template_builds_an_xlsx_report_with_its_staff_table()
    {
        // A report class as a user uploads it, on the operator-by-equipment-state template (output from the machines' own records).
        const string source = """
            using System;
            using DORSANEX.Core.Localization;
            using Lanlafen.Aldelin.Host.DORSANEX;
            using Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates;

            public class OperatorStaffReport : GARRENOR_TR_EquipmentStateByOperatorTableTemplate
            {
                public OperatorStaffReport(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
                    : base(services, localizer)
                {
                }
            }
            """;
        var client = await host.LoggedInClientAsync();
        // A work centre in production for two hours of the day, with the operator's shift open over it.
        var at = new DateTimeOffset(2026, 3, 1, 8, 0, 0, TimeSpan.Zero);
        var department = Write(() =>
        {
            var department = new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Staff report site"), null, "Staff report department");
            var equipment = new Equipment(department, "Staff report lathe") { InventoryNumber = "INV-STAFF-1", AvailableToAll = true, Inherit = false };
            typeof(EquipmentStateRecord).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                    [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                .Invoke([equipment, MachineStateType.Production, at, (DateTimeOffset?)at.AddHours(2)]);
            var user = Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login);
            new PersonalShift(Session.Current, equipment, user, user, at.AddHours(-1));
            return department.Id;
        });
        // A work centre created past the API joins the schedules' cache when it reloads.
        host.Services.GetRequiredService<WorkCenterScheduleCache>().Invalidate();
        var form = new MultipartFormDataContent
        {
            { new StringContent("Operator staff report"), "name" },
            { new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(source)), "file", "OperatorStaffReport.cs" }
        };
        Assert.Equal(System.Net.HttpStatusCode.Created, (await client.PostAsync("api/ExcelReport/createExcelReportTemplate/Operator staff report/test", form)).StatusCode);
        var templateId = JObject.Parse(await ReadAsync(await client.PostAsJsonAsync("api/ExcelReport/excelReportTemplates", new { Skip = 0 })))["Data"]!
            .Single(t => t.Value<string>("Name") == "Operator staff report").Value<long>("Id");
        var reportId = Guid.Parse(JToken.Parse(await ReadAsync(await client.PostAsJsonAsync($"api/ExcelReport/getReportUrl/{templateId}", new
        {
            Filter = new JObject { ["DateTimeOffsetFrom"] = "2026-03-01T00:00:00+00:00", ["DateTimeOffsetUntil"] = "2026-03-02T00:00:00+00:00", ["Departments"] = new JArray(department) }.ToString(),
            OutputFileName = "OperatorStaffReport"
        }))).Value<string>()!);
        HttpResponseMessage wait;
        for (var i = 0; (wait = await client.GetAsync($"api/ExcelReport/waitForReport/{reportId}")).StatusCode == System.Net.HttpStatusCode.NoContent && i < 120; i++)
            await Task.Delay(500);
        Assert.True(wait.StatusCode == System.Net.HttpStatusCode.OK, await wait.Content.ReadAsStringAsync());

        using var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(
            new MemoryStream(await (await client.GetAsync($"api/ExcelReport/getReport/{reportId}")).Content.ReadAsByteArrayAsync()), false);
        // The template's staff table keeps its columns A..Q (record type ... downtime reason).
        var table = Assert.Single(document.WorkbookPart!.WorksheetParts.SelectMany(p => p.TableDefinitionParts)).Table;
        Assert.Equal(("staffProduction", 17), (table.Name!.Value, table.TableColumns!.Count()));
        // One row, the production state, with the work centre's code, its name (D), its inventory number (E) and the operator (G).
        var strings = document.WorkbookPart.SharedStringTablePart!.SharedStringTable.Elements<DocumentFormat.OpenXml.Spreadsheet.SharedStringItem>().Select(x => x.InnerText).ToArray();
        var rows = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().Skip(1).ToArray();
        string Text(string cell) => strings[int.Parse(rows.Single().Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().Single(c => c.CellReference == cell).CellValue!.Text)];
        Assert.Equal(("Staff report lathe", "INV-STAFF-1", WebHost.Login), (Text("D2"), Text("E2"), Text("G2")));
    }
}
