using System.Net.Http.Json;
using System.Text;
using System.Text.RegularExpressions;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Settings.Model;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using File = System.IO.File;

namespace Web.Tests;

/// <summary>
/// Technology and control program import tasks: each task file is dropped into the task folder set through
/// api/Settings and run by the host one after another; a task that fails is filed in Error.
/// </summary>
[Collection(nameof(WebHost))]
public class TechnologyImportTaskTests(WebHost host)
{
    private const string Task = "http://x-tensive.com/dorsanex/task";

    private IntegrationSettings Settings => host.Services.GetRequiredService<IntegrationSettings>();

    private static async Task<HttpResponseMessage> SaveSettingsAsync(HttpClient client, params (ISetting Setting, object Value)[] values) =>
        await client.PostAsJsonAsync("api/Settings/save", values.Select(v => new { v.Setting.SID, v.Value }).ToArray());

    private static async Task WaitForAsync(Func<bool> condition, string what)
    {
        for (var i = 0; i < 600 && !condition(); i++)
            await System.Threading.Tasks.Task.Delay(100);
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

    /// <summary>Sets a new task folder, runs the tasks one by one (each must end in Done) and gives their reports.</summary>
    private async Task<string[]> RunTasksAsync(HttpClient client, params (string Name, string Xml)[] tasks)
    {
        var folder = Path.Combine(Path.GetTempPath(), $"web-technology-{Guid.NewGuid():N}");
        var import = Settings.Import;
        (await SaveSettingsAsync(client, (import.FileSystemTaskFolder, folder), (import.TrackTasks, true), (import.BuildAnswersForExternalRequests, true)))
            .EnsureSuccessStatusCode();
        await WaitForAsync(() => Directory.Exists(Path.Combine(folder, "Done")), "the task folders");
        var reports = new List<string>();
        foreach (var (name, xml) in tasks)
        {
            var staged = Path.Combine(folder, name);
            File.WriteAllText(staged, xml, new UTF8Encoding(false));
            File.Move(staged, Path.Combine(folder, "In", name));
            string done = Path.Combine(folder, "Done", name), error = Path.Combine(folder, "Error", name), report = Path.Combine(folder, "Out", name);
            await WaitForAsync(() => File.Exists(error) || File.Exists(done) && ReadShared(report).Contains("</"), name);
            Assert.False(File.Exists(error), name + " was filed in Error: " + ReadShared(error));
            reports.Add(ReadShared(report));
        }
        (await SaveSettingsAsync(client, (import.TrackTasks, false))).EnsureSuccessStatusCode();
        Directory.Delete(folder, true);
        return reports.ToArray();
    }

    private static string Product(string code) =>
        $"""<createProductWithVersion xmlns="{Task}" identifier="{code}"><product code="{code}" name="{code}" /><version status="Active" number="1" /></createProductWithVersion>""";

    [Fact]
    public async Task A_technology_moved_to_another_product_version_under_its_identifier_is_archived_and_made_anew()
    {
        var client = await host.LoggedInClientAsync();
        string Technology(int version) =>
            $"""<createOrUpdateTechnologyWithoutVersion xmlns="{Task}" identifier="tech-50-{version}"><technologyInfo identifier="T-50" name="Moved bore"><producibleItem xmlns="http://x-tensive.com/dorsanex/technology" productCode="PA-50" versionNumber="{version}" /></technologyInfo></createOrUpdateTechnologyWithoutVersion>""";

        var reports = await RunTasksAsync(client,
            ("product.xml", Product("PA-50")),
            ("version.xml", $"""<createProductVersion xmlns="{Task}" identifier="pa-50-2" productCode="PA-50"><version status="NotActive" number="2" /></createProductVersion>"""),
            ("first.xml", Technology(1)),
            ("moved.xml", Technology(2)));

        Assert.Contains("<status>OK</status>", reports[3]);
        Assert.NotEqual(Regex.Match(reports[2], "<id>(\\d+)</id>").Value, Regex.Match(reports[3], "<id>(\\d+)</id>").Value);
    }

    [Fact]
    public async Task A_technology_named_with_a_brace_is_archived_when_a_technology_pack_moves_it_to_another_product_version()
    {
        var client = await host.LoggedInClientAsync();
        string Technology(string name, int version) =>
            $"""<task><createOrUpdateTechnology><technology name="{name}" state="New"><producibleItem xmlns="http://x-tensive.com/dorsanex/technology" productCode="PB-50" versionNumber="{version}" /></technology></createOrUpdateTechnology></task>""";
        string Pack(string identifier, int version) =>
            $"""<multiline xmlns="{Task}" identifier="{identifier}"><tasks>{Technology("Bore {1}", version)}{Technology("Ream 50", 1)}</tasks></multiline>""";

        var reports = await RunTasksAsync(client,
            ("product.xml", Product("PB-50")),
            ("version.xml", $"""<createProductVersion xmlns="{Task}" identifier="pb-50-2" productCode="PB-50"><version status="NotActive" number="2" /></createProductVersion>"""),
            ("first.xml", Pack("pack-50-1", 1)),
            ("moved.xml", Pack("pack-50-2", 2)));

        Assert.DoesNotContain("<error", reports[3]);
        Assert.Contains("<status>OK</status>", reports[3]);
    }

    [Fact]
    public async Task A_work_centre_taken_off_a_stage_that_also_names_a_work_centre_group_is_imported()
    {
        var client = await host.LoggedInClientAsync();
        const string api = "api/EnterpriseStructManagement/";
        async Task<long> CreateAsync(string route, object body)
        {
            var response = await client.PostAsJsonAsync(api + route, body);
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, text);
            return JObject.Parse(text).Value<long>("Id");
        }
        var enterprise = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() => Query.All<Enterprise>().First().Id);
        var site = await CreateAsync("createSite", new
        {
            EnterpriseId = enterprise, Name = "Grouped site", Description = "", GroupIds = Array.Empty<long>(), Groups = "", InheritedGroups = "", Inherit = true, AvailableToAll = true
        });
        var department = await CreateAsync("createDepartment", new { Name = "Grouped department", Description = "", SiteId = site });
        await CreateAsync("createEquipment", new { DepartmentId = department, Name = "Lathe 50", Model = "L-50" });
        string Technology(string equipments) =>
            $"""
            <createOrUpdateTechnology xmlns="{Task}" identifier="grouped-50">
              <technology identifier="T-G-50" name="Grouped turning" state="New">
                <producibleItem xmlns="http://x-tensive.com/dorsanex/technology" productCode="PG-50" versionNumber="1" />
                <stages xmlns="http://x-tensive.com/dorsanex/technology">
                  <stage name="Turning">
                    <operations><text name="Turn" text="Turn the shaft" /></operations>
                    <equipments>{equipments}</equipments>
                  </stage>
                </stages>
              </technology>
            </createOrUpdateTechnology>
            """;

        var reports = await RunTasksAsync(client,
            ("group.xml", $"""<createWorkCenterGroup xmlns="{Task}" identifier="lathes-50"><group name="Lathes 50"><equipments xmlns="http://x-tensive.com/dorsanex/catalog" /></group></createWorkCenterGroup>"""),
            ("product.xml", Product("PG-50")),
            ("first.xml", Technology("""<equipment name="Lathe 50" /><equipmentGroup name="Lathes 50" />""")),
            ("taken.xml", Technology("""<equipmentGroup name="Lathes 50" />""")));

        Assert.Contains("<status>OK</status>", reports[3]);
    }

    [Fact]
    public async Task A_control_program_version_updated_without_a_file_keeps_its_file()
    {
        var client = await host.LoggedInClientAsync();
        var program = Path.Combine(Path.GetTempPath(), $"web-program-{Guid.NewGuid():N}.nc");
        File.WriteAllText(program, "G01 X10 Y20\nM30\n");

        var reports = await RunTasksAsync(client,
            ("create.xml", $"""<createControlProgramWithVersion xmlns="{Task}" identifier="cp-50"><controlProgram name="CP-50" processingType="Milling" programType="Production" /><version status="Active" number="1" numberOfProducts="1" filePath="{program}" /></createControlProgramWithVersion>"""),
            ("update.xml", $"""<updateControlProgramVersion xmlns="{Task}" identifier="cp-50-1" controlProgramName="CP-50" oldVersionNumber="1"><version status="Active" number="1" numberOfProducts="1" description="Checked" /></updateControlProgramVersion>"""));
        File.Delete(program);

        var version = Regex.Match(reports[1], "<id>(\\d+)</id>").Groups[1].Value;
        var download = await client.GetAsync($"api/ControlProgramVersion/{version}/download");
        Assert.True(download.IsSuccessStatusCode, reports[1] + " " + download.StatusCode);
        Assert.Equal("G01 X10 Y20\nM30\n", await download.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task A_version_created_without_a_number_takes_the_next_number()
    {
        var client = await host.LoggedInClientAsync();
        var reports = await RunTasksAsync(client,
            ("subprogram.xml", $"""<createSubprogramWithVersion xmlns="{Task}" identifier="sp-56"><subprogram name="SP-56" processingType="Milling" programType="Production" /><version status="Active" number="1" /></createSubprogramWithVersion>"""),
            ("subversion.xml", $"""<createSubprogramVersion xmlns="{Task}" identifier="sp-56-2" subprogramName="SP-56"><version status="NotActive" /></createSubprogramVersion>"""),
            ("program.xml", $"""<createControlProgramWithVersion xmlns="{Task}" identifier="cp-56"><controlProgram name="CP-56" processingType="Milling" programType="Production" /><version status="Active" number="1" numberOfProducts="1" /></createControlProgramWithVersion>"""),
            ("version.xml", $"""<createControlProgramVersion xmlns="{Task}" identifier="cp-56-2" controlProgramName="CP-56"><version status="NotActive" numberOfProducts="1" /></createControlProgramVersion>"""));

        Assert.Contains("<number>2</number>", reports[1]);
        Assert.Contains("<number>2</number>", reports[3]);
    }
}
