using System.Net.Http.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>Structure profiles through api/StructureProfile, by a user the administrator makes.</summary>
[Collection(nameof(WebHost))]
public class StructureProfileTests(WebHost host)
{
    private static async Task<string> ReadAsync(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    [Fact]
    public async Task A_user_without_the_profile_permissions_cannot_make_own_profile_a_system_one()
    {
        var administrator = await host.LoggedInClientAsync();
        var userId = JObject.Parse(await ReadAsync(await administrator.PostAsJsonAsync("api/User/create", new { DisplayName = "Paula Profile", Name = "Paula" }))).Value<long>("Id");
        var loginId = await ReadAsync(await administrator.PutAsJsonAsync($"api/SecurityManagment/createUserLoginFormAdd/{userId}", new { ProviderKey = "paula", NeverExpired = true }));
        await ReadAsync(await administrator.PostAsJsonAsync($"api/SecurityManagment/loginCreatePassword/{loginId}", "paula-pass-1"));
        var user = await host.LoggedInClientAsync("paula", "paula-pass-1");
        var id = JObject.Parse(await ReadAsync(await user.PostAsJsonAsync("api/StructureProfile/create", new { Name = "Paula's view", IsSystem = false }))).Value<long>("Id");

        var promoted = await user.PostAsJsonAsync("api/StructureProfile/update", new { Id = id, Name = "Paula's view", IsSystem = true });

        Assert.False(promoted.IsSuccessStatusCode);
        Assert.False(JObject.Parse(await ReadAsync(await user.GetAsync($"api/StructureProfile/{id}/get"))).Value<bool>("IsSystem"));
    }
}
