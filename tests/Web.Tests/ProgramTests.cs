using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using ValidationResult = Lanlafen.Aldelin.Host.DORSANEX.ValidationResult;

namespace Web.Tests;

/// <summary>Control programs: the programs run on a work centre, and parameter sets checked on the work centres they are linked to.</summary>
[Collection(nameof(WebHost))]
public class ProgramTests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    private long AddWorkCenter(string name, Guid driver = default) => Write(() =>
    {
        var site = new Site(Query.All<Enterprise>().First(), name + " site");
        return new Equipment(new DORSANEXDepartment(site, null, name + " department"), name) { DriverIdentifier = driver, AvailableToAll = true, Inherit = false }.Id;
    });

    [Fact]
    public async Task The_programs_a_work_centre_ran_in_a_period_are_listed_once_by_file_name()
    {
        var client = await host.LoggedInClientAsync();
        Guid lathe = Guid.NewGuid(), mill = Guid.NewGuid();
        var latheId = AddWorkCenter("Program lathe", lathe);
        AddWorkCenter("Program mill", mill);
        var at = new DateTimeOffset(2026, 4, 1, 8, 0, 0, TimeSpan.Zero);
        Write(() =>
        {
            new ProcessingProgramRecord(lathe, Guid.NewGuid(), "/nc/O1001.nc", at, 1) { EndDate = at.AddHours(1) };
            new ProcessingProgramRecord(lathe, Guid.NewGuid(), @"C:\nc\O1001.nc", at.AddHours(2), 1);            // still running
            new ProcessingProgramRecord(lathe, Guid.NewGuid(), "/nc/O2002.nc", at.AddDays(-2), 1) { EndDate = at.AddDays(-1) }; // before the period
            new ProcessingProgramRecord(mill, Guid.NewGuid(), "/nc/O3003.nc", at, 1);                              // another work centre
            return 0;
        });

        var response = await client.PostAsJsonAsync("api/dorsanex/Program/getProcessingProgrammByEqipmentAndPeriod",
            new { EquipmentIds = new long?[] { latheId }, StartDate = at.AddMinutes(-30), EndDate = at.AddHours(3) });
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);

        Assert.Equal(["O1001.nc"], JObject.Parse(body)["Data"]!.Select(row => row.Value<string>("programName")));
    }

    [Fact]
    public async Task A_parameter_set_is_validated_on_each_linked_work_centre_by_its_calculated_values()
    {
        var client = await host.LoggedInClientAsync();
        var lathe = AddWorkCenter("Validated lathe");
        var mill = AddWorkCenter("Validated mill");
        var upper = Write(() => Query.All<ThresholdDescriptor>().First(descriptor => descriptor.Type == ThresholdType.Upper).Id);

        async Task<JToken> Post(string route, object model)
        {
            var response = await client.PostAsJsonAsync(route, model);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, body);
            return body.Length == 0 ? null : JToken.Parse(body);
        }

        var set = (await Post("api/ControlProgramParametersSet/create", new { Name = "Turning limits" })).Value<long>("Id");
        await Post("api/ControlProgramParameters/create", new
        {
            ParameterSetId = set, Name = "Spindle load", Type = ParameterType.Numeric, CalculatedExpression = "(40 + 20) * 2",
            Thresholds = new[] { new { ThresholdDescriptorId = upper, Value = 100m } }
        });
        await Post($"api/ControlProgramParametersSet/{set}/linkToWorkCenters", new[] { lathe, mill });

        var results = (JArray)await Post($"api/ControlProgramParametersSet/{set}/validate", new { });

        Assert.Equal(new[] { lathe, mill }, results.Select(result => result["WorkCenter"]!.Value<long>("Id")).Order());
        foreach (var result in results)
        {
            Assert.Equal(ValidationResult.Invalid, (ValidationResult)result.Value<int>("Result"));
            var parameter = Assert.Single(result["ControlProgramValidationResults"]!.Single()["ParameterSetValidationResults"]!.Single()["ParameterValidationResults"]!);
            Assert.Equal(120m, parameter.Value<decimal>("CalculatedValue"));
            Assert.Equal(upper, parameter.Value<long>("ThresholdDescriptorId"));
        }
    }

    [Fact]
    public async Task A_dropped_parameter_redefinition_goes_alone_and_leaves_its_work_centre_and_program_link()
    {
        var client = await host.LoggedInClientAsync();
        var workCenter = AddWorkCenter("Redefined lathe");
        var (parameter, link) = Write(() =>
        {
            var set = new ControlProgramParametersSet { Name = "Redefined limits" };
            var parameter = new ControlProgramParameter(set) { Name = "Feed mode", Type = ParameterType.Text };
            var link = new VersionOfControlProgramToParametersSetLink(new VersionOfControlProgram(new ReferenceBookOfControlPrograms { Name = "O2002" }), set);
            new ControlProgramParameterRedefinition(parameter, link, Query.Single<Equipment>(workCenter)) { TextValue = "slow" };
            return (parameter.Id, link.Id);
        });

        // Redefinitions the model no longer holds are removed.
        var response = await client.PostAsJsonAsync("api/ControlProgramParameters/redefine", new { ParameterId = parameter, Context = new { ControlProgramVersionLinkId = link } });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        Assert.Equal((false, true, true), Write(() => (Query.All<ControlProgramParameterRedefinition>().Any(x => x.Parameter.Id == parameter),
            Query.SingleOrDefault<Equipment>(workCenter) != null, Query.SingleOrDefault<VersionOfControlProgramToParametersSetLink>(link) != null)));
    }

    [Fact]
    public async Task A_channels_settings_read_back_are_the_stored_ones()
    {
        var client = await host.LoggedInClientAsync();
        var lathe = AddWorkCenter("Channel lathe", Guid.NewGuid());
        var driver = Write(() => Query.Single<Equipment>(lathe).DriverIdentifier);

        // A subprogram upload is stored only with the program upload on.
        var response = await client.PostAsJsonAsync("api/Device/setChannelDeviceInfo",
            new { DriverIdentifier = driver, ChannelNumber = 2, UploadProgram = false, UploadSubProgram = true, DownloadProgram = true });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());

        var read = JObject.Parse(await client.GetStringAsync($"api/Device/getChannelDeviceInfo/{lathe}/2"));
        Assert.False(read.Value<bool>("UploadSubProgram"));
    }

    [Fact]
    public async Task Saving_a_parameters_redefinitions_answers_with_its_thresholds()
    {
        var client = await host.LoggedInClientAsync();
        var upper = Write(() => Query.All<ThresholdDescriptor>().First(descriptor => descriptor.Type == ThresholdType.Upper).Id);
        async Task<JToken> Post(string route, object model)
        {
            var response = await client.PostAsJsonAsync(route, model);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, body);
            return JToken.Parse(body);
        }

        var set = (await Post("api/ControlProgramParametersSet/create", new { Name = "Redefined feed limits" })).Value<long>("Id");
        var parameter = (await Post("api/ControlProgramParameters/create", new
        {
            ParameterSetId = set, Name = "Feed", Type = ParameterType.Numeric,
            Thresholds = new[] { new { ThresholdDescriptorId = upper, Value = 80m } }
        })).Value<long>("Id");

        var saved = await Post("api/ControlProgramParameters/redefine", new { ParameterId = parameter, Context = new { } });

        var threshold = Assert.Single(saved["Thresholds"]!);
        Assert.Equal(80m, threshold.Value<decimal>("Value"));
    }

    [Fact]
    public async Task An_upload_pack_takes_one_work_centre_on_two_channels()
    {
        var client = await host.LoggedInClientAsync();
        await WebHost.GrantAsync(client, "permissionUploadPrograms", host.AdministratorId);
        var lathe = AddWorkCenter("Two channel lathe", Guid.NewGuid());
        async Task<JToken> Read(Task<HttpResponseMessage> call) => JToken.Parse(await (await call).EnsureSuccessStatusCode().Content.ReadAsStringAsync());
        var type = (await Read(client.GetAsync("api/ControlProgramType/default"))).Value<long>("Id");
        var processing = (await Read(client.GetAsync("api/ProcessingType/default"))).Value<long>("Id");
        var program = (await Read(client.PostAsJsonAsync("api/ControlProgram/create", new { Name = "O3030", ProgramTypeId = type, ProcessingTypeId = processing }))).Value<long>("Id");
        var version = (await Read(client.GetAsync($"api/ControlProgram/{program}/versions")))["Items"]!.First().Value<long>("Id");

        var response = await client.PostAsJsonAsync("api/ProgramUploadPack/create", new
        {
            WorkCenters = new[] { new { WorkCenter = lathe, Channel = 1 }, new { WorkCenter = lathe, Channel = 2 } },
            ProgramVersions = new[] { new { Id = version } }, SubprogramVersions = Array.Empty<object>(), ProgramLinks = Array.Empty<object>()
        });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task A_submit_naming_a_main_program_it_does_not_carry_saves_none_of_its_subprograms()
    {
        var client = await host.LoggedInClientAsync();
        var session = Guid.NewGuid();
        var files = new MultipartFormDataContent
        {
            { new ByteArrayContent("G0 X1\n"u8.ToArray()), "files", "O4001.nc" },
            { new ByteArrayContent("G0 X2\n"u8.ToArray()), "files", "O4002.nc" },
            { new StringContent("[\"2026-04-01T08:00:00+00:00\",\"2026-04-01T08:00:00+00:00\"]"), "lastModified" }
        };
        (await client.PostAsync($"api/UploadControlProgram/addUploadControlProgramFiles/{session}", files)).EnsureSuccessStatusCode();
        var items = JObject.Parse(await client.GetStringAsync($"api/UploadControlProgram/getUploadControlProgramFiles/{session}"))["Items"]!;
        Guid Item(string fileName) => Guid.Parse(items.Single(item => item.Value<string>("FileName") == fileName).Value<string>("Id")!);

        var type = JObject.Parse(await client.GetStringAsync("api/ControlProgramType/default")).Value<long>("Id");
        var processing = JObject.Parse(await client.GetStringAsync("api/ProcessingType/default")).Value<long>("Id");

        // The main program O4001 is in the session but left out of the submitted items.
        await client.PostAsJsonAsync($"api/UploadControlProgram/submitUploadControlProgramFiles/{session}", new
        {
            CommonFields = new { MainProgramId = Item("O4001.nc"), ProgramTypeId = type, ProcessingTypeId = processing },
            Items = new[] { new { Id = Item("O4002.nc"), IsSubprogram = true, Name = "O4002", FileName = "O4002.nc" } }
        });

        Assert.False(Write(() => Query.All<ReferenceBookOfSubprograms>().Any(subprogram => subprogram.Name == "O4002")));
    }

    [Fact]
    public async Task Validating_an_unknown_parameter_set_fails()
    {
        var client = await host.LoggedInClientAsync();

        var response = await client.PostAsJsonAsync("api/ControlProgramParametersSet/987654321/validate", new { WorkCenterId = AddWorkCenter("Unchecked lathe") });

        // The host's exception handler answers with the failed lookup of the set.
        Assert.False(response.IsSuccessStatusCode);
        Assert.Contains("987654321", JObject.Parse(await response.Content.ReadAsStringAsync()).Value<string>("ExceptionMessage"));
    }
}
