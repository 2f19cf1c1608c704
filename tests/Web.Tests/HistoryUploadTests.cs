using System.Net.Http.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>A control program version's history: each file upload is one File row.</summary>
[Collection(nameof(WebHost))]
public class HistoryUploadTests(WebHost host)
{
    [Fact]
    public async Task Twenty_uploads_of_a_control_programs_file_give_twenty_File_rows()
    {
        var client = await host.LoggedInClientAsync();
        async Task<JToken> Read(Task<HttpResponseMessage> call) => JToken.Parse(await (await call).EnsureSuccessStatusCode().Content.ReadAsStringAsync());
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
}
