using System.Net.Http.Json;
using System.Reflection;
using System.Text;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Settings.Model;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using File = System.IO.File;

namespace Web.Tests;

/// <summary>
/// The host's XML integration: a task file dropped into the task folder runs on the host, and a ticket export is
/// written where the export settings say. Both folders are set through api/Settings, which the running host's
/// task source and export service read when they change.
/// </summary>
[Collection(nameof(WebHost))]
public class ImportExportTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private IntegrationSettings Settings => host.Services.GetRequiredService<IntegrationSettings>();

    private static string TempFolder(string name) => Path.Combine(Path.GetTempPath(), $"web-{name}-{Guid.NewGuid():N}");

    private static async Task<HttpResponseMessage> SaveSettingsAsync(HttpClient client, params (ISetting Setting, object Value)[] values) =>
        await client.PostAsJsonAsync("api/Settings/save", values.Select(v => new { v.Setting.SID, v.Value }).ToArray());

    private static async Task WaitForAsync(Func<bool> condition, string what)
    {
        for (var i = 0; i < 600 && !condition(); i++)
            await Task.Delay(100);
        Assert.True(condition(), "Timed out waiting for " + what);
    }

    private static string ReadShared(string path)
    {
        try
        {
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            return new StreamReader(stream).ReadToEnd();
        }
        catch (IOException)
        {
            return "";
        }
    }

    [Fact]
    public async Task A_task_file_dropped_into_the_task_folder_creates_its_position_and_an_invalid_one_is_filed_in_Error()
    {
        var client = await host.LoggedInClientAsync();
        var folder = TempFolder("tasks");
        var import = Settings.Import;
        (await SaveSettingsAsync(client, (import.FileSystemTaskFolder, folder), (import.TrackTasks, true), (import.BuildAnswersForExternalRequests, true)))
            .EnsureSuccessStatusCode();
        await WaitForAsync(() => Directory.Exists(Path.Combine(folder, "Done")), "the task folders");

        void Drop(string name, string content)
        {
            var staged = Path.Combine(folder, name);
            File.WriteAllText(staged, content, new UTF8Encoding(false));
            File.Move(staged, Path.Combine(folder, "In", name));
        }
        Drop("create.xml", """<createPosition xmlns="http://x-tensive.com/dorsanex/task" identifier="web-1"><position name="Imported fitter" /></createPosition>""");
        Drop("unknown.xml", """<createNothing xmlns="http://x-tensive.com/dorsanex/task" identifier="web-2" />""");

        var report = Path.Combine(folder, "Out", "create.xml");
        var error = Path.Combine(folder, "Error", "unknown.xml");
        await WaitForAsync(() => File.Exists(Path.Combine(folder, "Done", "create.xml")) && File.Exists(report)
            && ReadShared(error).Contains("<error text="), "the task files to be filed");
        Assert.Contains("<status>OK</status>", ReadShared(report));
        var positions = JArray.Parse(await client.GetStringAsync("api/Position/list"));
        Assert.Contains(positions, p => p.Value<string>("Name") == "Imported fitter");

        (await SaveSettingsAsync(client, (import.TrackTasks, false))).EnsureSuccessStatusCode();
        Directory.Delete(folder, true);
    }

    [Fact]
    public async Task A_created_ticket_is_exported_as_xml_into_the_ticket_export_folder_and_a_bad_folder_is_refused()
    {
        var client = await host.LoggedInClientAsync();
        var folder = TempFolder("ticket-export");
        var export = Settings.TicketExport;
        Assert.False((await SaveSettingsAsync(client, (export.Folder, "bad|folder"), (export.Create, true))).IsSuccessStatusCode);
        Assert.False(export.Create.Value);
        (await SaveSettingsAsync(client, (export.Folder, folder), (export.Create, true))).EnsureSuccessStatusCode();

        var (workCenter, ticketType) = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Export site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Export department"), "Exported press")
                { AvailableToAll = true, Inherit = false, InventoryNumber = "INV-EX" };
            return (equipment.Id, Query.All<TicketType>().First().Id);
        });
        (await client.PostAsJsonAsync("api/Ticket/create", new
        {
            EquipmentId = workCenter, TicketTypeId = ticketType, ExecutorId = (long?)null, DueDate = (DateTimeOffset?)null,
            ProductionHalt = false, Comment = "Exported leak"
        })).EnsureSuccessStatusCode();

        await WaitForAsync(() => Directory.Exists(folder) && Directory.GetFiles(folder, "*.xml").Any(), "the ticket export");
        var xml = ReadShared(Directory.GetFiles(folder, "*.xml").Single());
        Assert.Contains(@"<equipment name=""Exported press"" inventoryNumber=""INV-EX""", xml);
        Assert.Contains("Exported leak", xml);

        (await SaveSettingsAsync(client, (export.Create, false))).EnsureSuccessStatusCode();
        Directory.Delete(folder, true);
    }

    [Fact]
    public async Task A_closed_downtime_is_exported_with_its_reasons_and_messages_into_the_downtime_export_folder()
    {
        var client = await host.LoggedInClientAsync();
        var folder = TempFolder("downtime-export");
        var export = Settings.DowntimeExport;
        (await SaveSettingsAsync(client, (export.Path, folder), (export.ExportDowntime, true))).EnsureSuccessStatusCode();

        // An idle hour of a work centre as the pipeline stores it, with a machine error inside it and an alarm outside the
        // error, accident, warning and info kinds the export carries.
        var at = DateTimeOffset.Now.AddHours(-3);
        var record = Write(() =>
        {
            var driver = Guid.NewGuid();
            var site = new Site(Query.All<Enterprise>().First(), "Downtime export site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Downtime export department"), "Exported lathe")
                { DriverIdentifier = driver, AvailableToAll = true, Inherit = false };
            var state = (EquipmentStateRecord)typeof(EquipmentStateRecord).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                [typeof(Equipment), typeof(MachineStateType), typeof(DateTimeOffset), typeof(DateTimeOffset?)], null)!
                .Invoke([equipment, MachineStateType.SwitchedOn, at, (DateTimeOffset?)at.AddHours(1)]);
            var maintenance = Query.All<ReferenceBookReasonsOfDowntime>().First(x => x.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Maintenance);
            _ = new DowntimeReason(new DowntimeInfo(state), at, at.AddHours(1), maintenance, Query.All<User>().Single(x => x.Name == WebHost.Login));
            _ = new MessageEvent(driver, Guid.NewGuid(), at.AddMinutes(10)) { Type = MachineMessageType.Error, Code = "E17", Text = "Spindle overheat" };
            _ = new MessageEvent(driver, Guid.NewGuid(), at.AddMinutes(20)) { Type = MachineMessageType.Alarm, Code = "A5", Text = "Door open" };
            return state.Id;
        });
        // The pipeline closes the downtime when the work centre's state record ends (DORSANEX.Adapter.Core's CreateOrCloseDowntimeInfo).
        Write(() => { host.Services.GetRequiredService<IDowntimeInfoService>().CloseAsync(record, at.AddHours(1)).GetAwaiter().GetResult(); return 0; });

        await WaitForAsync(() => Directory.Exists(folder) && Directory.GetFiles(folder, "*.xml").Any(), "the downtime export");
        var xml = ReadShared(Directory.GetFiles(folder, "*.xml").Single());
        Assert.Contains("http://vendor.example/dorsanex/downtime", xml);
        Assert.Contains("<equipment>Exported lathe</equipment>", xml);
        Assert.Contains("Spindle overheat", xml);
        Assert.DoesNotContain("Door open", xml);

        (await SaveSettingsAsync(client, (export.ExportDowntime, false))).EnsureSuccessStatusCode();
        Directory.Delete(folder, true);
    }

    [Fact]
    public async Task A_finished_program_run_is_exported_as_xml_into_the_event_export_path()
    {
        var client = await host.LoggedInClientAsync();
        var folder = TempFolder("event-export");
        (await SaveSettingsAsync(client, (Settings.Export.ExportPath, folder))).EnsureSuccessStatusCode();

        var at = DateTimeOffset.Now.AddHours(-2);
        var run = Write(() =>
        {
            var driver = Guid.NewGuid();
            var site = new Site(Query.All<Enterprise>().First(), "Event export site");
            var equipment = new Equipment(new DORSANEXDepartment(site, null, "Event export department"), "Exported mill")
                { DriverIdentifier = driver, AvailableToAll = true, Inherit = false, InventoryNumber = "INV-EV" };
            equipment.RootDevice = new Device(equipment, 0, "CNC", DriverDeviceClass.CNC);
            _ = new MessageEvent(driver, Guid.NewGuid(), at.AddMinutes(5)) { Type = MachineMessageType.Alarm, Code = "A9", Text = "Tool broken" };
            return new ProcessingProgramRecord(driver, Guid.NewGuid(), "O1234", at, 1) { EndDate = at.AddMinutes(30) }.Id;
        });
        // The pipeline raises the record's change when the program run ends; the export queues it once the transaction is done.
        Write(() => { host.Services.GetRequiredService<DORSANEX.Adapter.Contracts.IEventSource>().HandleAsync(new ProcessingProgramRecordModel(Query.Single<ProcessingProgramRecord>(run))).GetAwaiter().GetResult(); return 0; });

        await WaitForAsync(() => Directory.Exists(folder) && Directory.GetFiles(folder, "*.xml").Any(), "the program run export");
        var xml = ReadShared(Directory.GetFiles(folder, "*.xml").Single());
        Assert.Contains("Exported mill", xml);
        Assert.Contains("O1234", xml);
        Assert.Contains("Tool broken", xml);

        (await SaveSettingsAsync(client, (Settings.Export.ExportPath, ""))).EnsureSuccessStatusCode();
        Directory.Delete(folder, true);
    }
}
