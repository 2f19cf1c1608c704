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
    public async Task Validating_an_unknown_parameter_set_fails()
    {
        var client = await host.LoggedInClientAsync();

        var response = await client.PostAsJsonAsync("api/ControlProgramParametersSet/987654321/validate", new { WorkCenterId = AddWorkCenter("Unchecked lathe") });

        // The host's exception handler answers with the failed lookup of the set.
        Assert.False(response.IsSuccessStatusCode);
        Assert.Contains("987654321", JObject.Parse(await response.Content.ReadAsStringAsync()).Value<string>("ExceptionMessage"));
    }
}
