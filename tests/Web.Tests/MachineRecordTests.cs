using System.Net;
using System.Net.Http.Json;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using System.Reflection;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using DORSANEX.Adapter.Contracts;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using DataCollectionServerStandIn = DataCollectionServer.Program;

namespace Web.Tests;

/// <summary>Lanlafen.Aldelin.Host.DORSANEX's records area: the older downtime autoclassification settings API, over the current settings entity.</summary>
[Collection(nameof(WebHost))]
public class MachineRecordTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    [Fact]
    public async Task A_work_centre_detached_from_its_parent_keeps_its_own_autoclassification_settings_until_attached_again()
    {
        var client = await host.LoggedInClientAsync();
        var workCenter = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Autoclassified site");
            return new Equipment(new DORSANEXDepartment(site, null, "Autoclassified department"), "Autoclassified lathe").Id;
        });
        async Task<JObject> Get(string route)
        {
            var response = await client.GetAsync(route);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }
        async Task Post(string route, object body)
        {
            var response = await client.PostAsJsonAsync(route, body);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        }

        Assert.True((await Get($"api/AutoclassificationDowntimeSettings/get/{workCenter}")).Value<bool>("UseParentSettings"));

        await Post($"api/AutoclassificationDowntimeSettings/detachFromParent/{workCenter}", new { });
        await Post($"api/AutoclassificationDowntimeSettings/update/{workCenter}", new
        {
            OwnerId = workCenter, AutoclassifyShortDowntimes = true, ShortDowntimeDuration = "00:05:00",
            ShortAdjustmentDuration = "00:01:00", ShortEmergencyStopDuration = "00:01:00", ShortDowntimeDurationInOperator = "00:01:00"
        });
        var own = await Get($"api/AutoclassificationDowntimeSettings/get/{workCenter}");
        Assert.False(own.Value<bool>("UseParentSettings"));
        Assert.True(own.Value<bool>("AutoclassifyShortDowntimes"));
        Assert.Equal("00:05:00", own.Value<string>("ShortDowntimeDuration"));
        // The current settings API reads the same settings.
        Assert.Equal("00:05:00", (await Get($"api/DowntimeAutoclassificationSettings/get/{workCenter}")).Value<string>("ShortDowntimeDuration"));

        await Post($"api/AutoclassificationDowntimeSettings/attachToParent/{workCenter}", new { });
        Assert.True((await Get($"api/AutoclassificationDowntimeSettings/get/{workCenter}")).Value<bool>("UseParentSettings"));
    }

    [Fact]
    public async Task Autoclassification_settings_of_a_unit_that_inherits_them_are_not_updated_in_place()
    {
        var client = await host.LoggedInClientAsync();
        var workCenter = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Inheriting site");
            return new Equipment(new DORSANEXDepartment(site, null, "Inheriting department"), "Inheriting lathe").Id;
        });

        var response = await client.PostAsJsonAsync($"api/AutoclassificationDowntimeSettings/update/{workCenter}",
            new { OwnerId = workCenter, AutoclassifyShortDowntimes = true });

        Assert.False(response.IsSuccessStatusCode);
        var settings = JObject.Parse(await client.GetStringAsync($"api/AutoclassificationDowntimeSettings/get/{workCenter}"));
        Assert.True(settings.Value<bool>("UseParentSettings"));
    }

    [Fact]
    public async Task The_state_bar_chart_gives_a_work_centres_time_per_state_and_per_downtime_reason_within_the_period()
    {
        var client = await host.LoggedInClientAsync();
        var at = new DateTimeOffset(2026, 3, 2, 8, 0, 0, TimeSpan.Zero);
        var (workCenter, reason) = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Charted site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Charted department"), "Charted mill") { AvailableToAll = true, Inherit = false };
            EquipmentStateRecord Record(MachineStateType type, DateTimeOffset start, DateTimeOffset end) =>
                (EquipmentStateRecord)typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                    [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                    .Invoke([equipment, type, start, (DateTimeOffset?)end]);
            Record(MachineStateType.Production, at, at.AddHours(2));
            var idle = Record(MachineStateType.SwitchedOn, at.AddHours(2), at.AddHours(4));
            var maintenance = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Maintenance);
            new DowntimeReason(new DowntimeInfo(idle), at.AddHours(2), at.AddHours(4), maintenance, Query.All<User>().Single(x => x.Name == WebHost.Login));
            return (equipment.Id, maintenance.Id);
        });

        // The period takes the second hour of production and the first hour of the downtime.
        var response = await client.PostAsJsonAsync("api/MachineStatesWithDowntimeReasons/getExtendedStateBarChartData",
            new { ItemIds = new[] { workCenter }, DateTimeOffsetFrom = at.AddHours(1), DateTimeOffsetUntil = at.AddHours(3) });
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        var chart = JObject.Parse(body);

        var states = Assert.Single(chart["EquipmentDatas"]!)["StateDatas"]!;
        Assert.Equal("01:00:00", states.Single(x => x.Value<int>("State") == (int)MachineStateType.Production).Value<string>("Duration"));
        var idleState = states.Single(x => x.Value<int>("State") == (int)MachineStateType.SwitchedOn);
        Assert.Equal("01:00:00", idleState["ReasonDurations"]![reason.ToString()]!.Value<string>());
        Assert.NotNull(chart["ReasonNamesAndColors"]![reason.ToString()]);
    }

    [Fact]
    public async Task The_downtime_list_of_a_work_centre_gives_its_downtimes_in_the_period_with_their_statistics()
    {
        var client = await host.LoggedInClientAsync();
        var at = new DateTimeOffset(2026, 3, 3, 8, 0, 0, TimeSpan.Zero);
        var (workCenter, maintenance) = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Listed site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Listed department"), "Listed mill") { AvailableToAll = true, Inherit = false };
            var idle = (EquipmentStateRecord)typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                .Invoke([equipment, MachineStateType.SwitchedOn, at, (DateTimeOffset?)at.AddHours(2)]);
            var user = Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login);
            new EquipmentStaff(equipment, user, EquipmentStaffRole.Foreman);
            var info = new DowntimeInfo(idle);
            var reason = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Maintenance);
            new DowntimeReason(info, at, at.AddHours(1), reason, user);
            new DowntimeReason(info, at.AddHours(1), at.AddHours(2),
                Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Default), user);
            return (equipment.Id, reason.Id);
        });
        async Task<HttpResponseMessage> List(bool unclassifiedOnly, DateTimeOffset? from) =>
            await client.PostAsJsonAsync("api/Downtimes/downtimesWithStatistics", new
            {
                EquipmentStaffRole = EquipmentStaffRole.Foreman, WorkCenterIds = new[] { workCenter }, ShowUnclassifiedOnly = unclassifiedOnly, DowntimeReasonIds = Array.Empty<long>(),
                PeriodType = FilterPeriodType.CustomPeriod, DateFrom = from, DateUntil = at.AddHours(3), Skip = 0, Take = 10
            });

        var response = await List(false, at.AddHours(-1));
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        var all = JObject.Parse(body);
        Assert.Equal(2, all["Downtimes"]!.Value<int>("TotalCount"));
        Assert.Equal(maintenance, all["Downtimes"]!["Data"]!.Last!["Reason"]!.Value<long>("Id"));
        Assert.Equal(1, all["Statistics"]!.Value<int>("UnclassifiedDowntimesCount"));
        Assert.Equal(7200, all["Statistics"]!.Value<double>("TotalDowntimesDuration"));

        var unclassified = JObject.Parse(await (await List(true, at.AddHours(-1))).Content.ReadAsStringAsync());
        Assert.Equal(1, unclassified["Downtimes"]!.Value<int>("TotalCount"));

        // A custom period needs both of its dates.
        Assert.False((await List(false, null)).IsSuccessStatusCode);
    }

    [Fact]
    public async Task The_machine_mode_kpi_source_is_listed_with_a_setting_for_every_machine_mode()
    {
        var client = await host.LoggedInClientAsync();

        var response = await client.GetAsync("api/Kpi/getSourcesList");
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        var sources = JArray.Parse(body);

        var machineMode = sources.Single(x => x.Value<string>("ApiName") == "machineMode");
        Assert.False(string.IsNullOrEmpty(machineMode.Value<string>("SettingsMetadata")));
    }

    [Fact]
    public async Task The_states_with_utilization_and_reasons_template_builds_an_xlsx_report_with_its_departments_chart()
    {
        var client = await host.LoggedInClientAsync();
        // A work centre in production for two hours of the day.
        var at = new DateTimeOffset(2026, 3, 1, 8, 0, 0, TimeSpan.Zero);
        var department = Write(() =>
        {
            var department = new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Utilization site"), null, "Utilization department");
            var equipment = new Equipment(department, "Utilization lathe") { AvailableToAll = true, Inherit = false };
            typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                    [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                .Invoke([equipment, MachineStateType.Production, at, (DateTimeOffset?)at.AddHours(2)]);
            return department.Id;
        });
        // A work centre created past the API joins the schedules' cache when it reloads.
        host.Services.GetRequiredService<WorkCenterScheduleCache>().Invalidate();
        // The report class as a user uploads it, built on the template.
        const string source = """
            using System;
            using DORSANEX.Core.Localization;
            using Lanlafen.Aldelin.Host.DORSANEX;
            using Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

            public class UtilizationReport : GARRENOR_StatesWithUtilizationAndReasonsTableR1Template
            {
                public UtilizationReport(IServiceProvider services, ILocalizationService<LocalizationResources> localizer) : base(services, localizer) { }
            }
            """;
        var form = new MultipartFormDataContent
        {
            { new StringContent("Utilization with reasons"), "name" },
            { new ByteArrayContent(Encoding.UTF8.GetBytes(source)), "file", "UtilizationReport.cs" }
        };
        Assert.Equal(HttpStatusCode.Created, (await client.PostAsync("api/ExcelReport/createExcelReportTemplate/Utilization with reasons/test", form)).StatusCode);
        var templates = await client.PostAsJsonAsync("api/ExcelReport/excelReportTemplates", new { Skip = 0 });
        var templateId = JObject.Parse(await templates.Content.ReadAsStringAsync())["Data"]!
            .Single(t => t.Value<string>("Name") == "Utilization with reasons").Value<long>("Id");
        var started = await client.PostAsJsonAsync($"api/ExcelReport/getReportUrl/{templateId}", new
        {
            Filter = new JObject
            {
                ["DateTimeOffsetFrom"] = "2026-03-01T00:00:00+00:00", ["DateTimeOffsetUntil"] = "2026-03-02T00:00:00+00:00",
                ["ShowJobTypes"] = new JArray(), ["UtilizationStateTypes"] = new JArray("Production"), ["Departments"] = new JArray(department)
            }.ToString(),
            OutputFileName = "UtilizationReport"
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

        // The chart's series is pointed at the departments' rows written to the second sheet (under its header row).
        var chart = Assert.Single(document.WorkbookPart!.WorksheetParts.Where(p => p.DrawingsPart != null).SelectMany(p => p.DrawingsPart!.ChartParts));
        var categories = chart.ChartSpace.Descendants<C.CategoryAxisData>().Single().StringReference!;
        var departments = ((WorksheetPart)document.WorkbookPart.GetPartById("rId2")).Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().Count() - 1;
        Assert.Equal((uint)departments, categories.StringCache!.PointCount!.Val!.Value);
        Assert.Equal($"'Departments'!$A$2:$A${departments + 1}", categories.Formula!.Text);
        // The work centre's row on the RawData sheet: its department, its name and its utilization, 2 of the day's 24 hours.
        var strings = document.WorkbookPart.SharedStringTablePart!.SharedStringTable.Elements<DocumentFormat.OpenXml.Spreadsheet.SharedStringItem>().Select(x => x.InnerText).ToArray();
        var row = ((WorksheetPart)document.WorkbookPart.GetPartById("rId3")).Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().Single(r => r.RowIndex! == 2)
            .Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToDictionary(c => c.CellReference!.Value!, c => c.CellValue?.Text);
        Assert.Equal(("Utilization department", "Utilization lathe"), (strings[int.Parse(row["A2"]!)], strings[int.Parse(row["C2"]!)]));
        Assert.Equal(2 / 24d, double.Parse(row["M2"]!, System.Globalization.CultureInfo.InvariantCulture), 3);
        Assert.Empty(new DocumentFormat.OpenXml.Validation.OpenXmlValidator().Validate(document).Select(e => $"{e.Part?.Uri} {e.Path?.XPath}: {e.Description}"));
    }

    [Fact]
    public async Task A_server_with_a_status_history_can_be_removed()
    {
        await using var server = DataCollectionServerStandIn.Build(["--urls=http://127.0.0.1:0", "--Grpc:Port=0"]);
        await server.StartAsync();
        var port = new Uri(server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Port;
        var client = await host.LoggedInClientAsync();
        var created = await client.PostAsJsonAsync("api/DorsanexServer", new { Name = "Retired server", HostName = "127.0.0.1", Port = port });
        Assert.True(created.IsSuccessStatusCode, await created.Content.ReadAsStringAsync());
        var serverId = JObject.Parse(await created.Content.ReadAsStringAsync()).Value<long>("Id");
        // The availability check writes the server's status history.
        for (var i = 0; i < 60 && !Write(() => Query.All<ServerStatusRecord>().Any(x => x.Server.Id == serverId)); i++)
            await Task.Delay(500);

        var removed = await client.PostAsync($"api/DorsanexServer/{serverId}/delete", null);

        Assert.True(removed.IsSuccessStatusCode, await removed.Content.ReadAsStringAsync());
        Assert.DoesNotContain(serverId, JArray.Parse(await client.GetStringAsync("api/DorsanexServer")).Select(x => x.Value<long>("Id")));
    }

    [Fact]
    public async Task An_event_storage_saved_again_logs_with_its_new_settings()
    {
        var client = await host.LoggedInClientAsync();
        var workCenter = Write(() => new Equipment(new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Logging site"), null, "Logging department"), "Logging lathe").Id);
        var state = Guid.NewGuid();
        async Task<long> Save(long id, string entityName)
        {
            var response = await client.PostAsJsonAsync("api/EnterpriseStructManagement/saveSettingEventStorage", new
            {
                Id = id, OwnerId = workCenter, DriverStateIdentifier = state, EventName = "Mode", EntityName = entityName, IsActive = true,
                SettingsValueStorages = Array.Empty<object>()
            });
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            return JObject.Parse(await response.Content.ReadAsStringAsync()).Value<long>("Id");
        }

        await Save(await Save(0, nameof(MachineStateEvent)), nameof(MachineModeEvent));

        Assert.Equal(nameof(MachineModeEvent), host.Services.GetRequiredService<EventLogSubscriptions>()[state].EntityName);
    }
}
