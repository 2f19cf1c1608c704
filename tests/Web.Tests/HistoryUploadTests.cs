using System.Net.Http.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>A control program version's history: each file upload is one File row; a technology version's: each new operation's name.</summary>
[Collection(nameof(WebHost))]
public class HistoryUploadTests(WebHost host)
{
    private static async Task<JToken> Read(Task<HttpResponseMessage> call) => JToken.Parse(await (await call).EnsureSuccessStatusCode().Content.ReadAsStringAsync());

    [Fact]
    public async Task Twenty_uploads_of_a_control_programs_file_give_twenty_File_rows()
    {
        var client = await host.LoggedInClientAsync();
        var type = (await Read(client.GetAsync("api/ControlProgramType/default"))).Value<long>("Id");
        var processing = (await Read(client.GetAsync("api/ProcessingType/default"))).Value<long>("Id");
        var program = (await Read(client.PostAsJsonAsync("api/ControlProgram/create", new { Name = "O2020", ProgramTypeId = type, ProcessingTypeId = processing }))).Value<long>("Id");
        var version = (await Read(client.GetAsync($"api/ControlProgram/{program}/versions")))["Items"]!.First().Value<long>("Id");
        for (var i = 0; i < 20; i++)
            (await client.PostAsync($"api/ControlProgramVersion/{version}/upload",
                new MultipartFormDataContent { { new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes($"G0 X{i}\n")), "file", "O2020.nc" } })).EnsureSuccessStatusCode();

        // History rows are written after the upload's transaction; a second row of one upload comes with them.
        async Task<int> Files() => (await Read(client.PostAsJsonAsync("api/grid/getRecords/History", new { Parameters = version })))["Data"]!
            .Count(x => x.Value<string>("FieldName") == "File");
        for (var i = 0; i < 50 && await Files() < 20; i++)
            await Task.Delay(100);
        await Task.Delay(500);
        Assert.Equal(20, await Files());
    }

    [Fact]
    public async Task Stages_made_at_once_on_four_technology_versions_give_each_new_operation_its_Name_row()
    {
        var client = await host.LoggedInClientAsync();
        var product = (await Read(client.PostAsJsonAsync("api/Product/create", new { Name = "Staged", Code = "ST-1" }))).Value<long>("Id");
        var productVersion = (await Read(client.PostAsync($"api/Product/{product}/addVersion", null))).Value<long>("Id");
        var technology = (await Read(client.PostAsJsonAsync("api/Technology/createTechnology", new { Name = "Staged", ProductVersionId = productVersion, Description = "" }))).Value<long>();
        var versions = new List<long>();
        for (var i = 0; i < 4; i++)
            versions.Add((await Read(client.PostAsync($"api/Technology/createTechnologyVersion/{technology}", null))).Value<long>());
        // The history sessions of one stage's request read the operations the others are making.
        await Task.WhenAll(versions.Select(v => Read(client.PostAsJsonAsync($"api/Technology/createStage/{v}", new { Name = "Second" }))));

        foreach (var version in versions)
        {
            var operations = (await Read(client.GetAsync($"api/Technology/getDetailStages/{version}"))).SelectMany(x => x["Operations"]!).Select(x => x.Value<long>("Id")).ToArray();
            async Task<int> Named() => (await Read(client.PostAsJsonAsync($"api/Technology/technologyVersion/{version}/history", new { Take = 1000 })))["Data"]!
                .Where(x => x.Value<string>("FieldName") == "Name" && x.Value<string>("OldValue") == null).Select(x => x.Value<long>("OwnerId")).Intersect(operations).Count();
            for (var i = 0; i < 50 && await Named() < operations.Length; i++)
                await Task.Delay(100);
            Assert.Equal(operations.Length, await Named());
        }
    }
}
