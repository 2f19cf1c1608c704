using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

[Collection(nameof(WebHost))]
public class HostTests(WebHost host)
{
    [Fact]
    public async Task The_started_host_logs_a_user_in_and_refuses_a_wrong_password()
    {
        var client = host.CreateClient();
        Assert.Equal("2", await client.GetStringAsync("api/System/getSystemState")); // Running
        var wrong = await client.PostAsJsonAsync("api/Account/Login", new { UserName = WebHost.Login, Password = "wrong" });
        Assert.False(wrong.IsSuccessStatusCode);
        await host.LoggedInClientAsync();
    }

    [Fact]
    public async Task The_administrator_makes_a_user_and_grants_it_a_permission_that_the_user_then_uses()
    {
        var administrator = await host.LoggedInClientAsync();
        var userId = JObject.Parse(await (await administrator.PostAsJsonAsync("api/User/create", new { DisplayName = "Anna Turner", Name = "Anna" })).Content.ReadAsStringAsync()).Value<long>("Id");
        var loginId = await (await administrator.PutAsJsonAsync($"api/SecurityManagment/createUserLoginFormAdd/{userId}", new { ProviderKey = "anna", NeverExpired = true })).Content.ReadAsStringAsync();
        (await administrator.PostAsJsonAsync($"api/SecurityManagment/loginCreatePassword/{loginId}", "anna-pass-1")).EnsureSuccessStatusCode();
        var user = await host.LoggedInClientAsync("anna", "anna-pass-1");
        Assert.Equal(HttpStatusCode.Forbidden, (await user.GetAsync("api/OperatorV5Job/hasMediaFiles/987654321")).StatusCode);

        await WebHost.GrantAsync(administrator, "permissionOperatorWorkplace", userId);

        Assert.Equal("false", await user.GetStringAsync("api/OperatorV5Job/hasMediaFiles/987654321"));
    }

    [Fact]
    public async Task A_form_login_renamed_to_a_login_in_use_is_refused_and_one_given_other_case_is_kept()
    {
        var administrator = await host.LoggedInClientAsync();
        async Task<long> FormLogin(string name, string login)
        {
            var userId = JObject.Parse(await (await administrator.PostAsJsonAsync("api/User/create", new { DisplayName = name, Name = name })).Content.ReadAsStringAsync()).Value<long>("Id");
            return long.Parse(await (await administrator.PutAsJsonAsync($"api/SecurityManagment/createUserLoginFormAdd/{userId}", new { ProviderKey = login, NeverExpired = true })).Content.ReadAsStringAsync());
        }
        await FormLogin("Ben", "ben");
        var carl = await FormLogin("Carl", "carl");

        // Sign-in finds a login ignoring case, so "BEN" is Ben's login.
        var taken = await administrator.PostAsJsonAsync("api/SecurityManagment/loginFormEdit", new { Id = carl, ProviderKey = "BEN", NeverExpired = true });
        var recased = await administrator.PostAsJsonAsync("api/SecurityManagment/loginFormEdit", new { Id = carl, ProviderKey = "Carl", NeverExpired = true });

        Assert.Equal(HttpStatusCode.BadRequest, taken.StatusCode);
        Assert.Equal("strLoginInUse", JObject.Parse(await taken.Content.ReadAsStringAsync()).Value<string>("ExceptionMessage"));
        Assert.Equal("Carl", JObject.Parse(await recased.Content.ReadAsStringAsync()).Value<string>("ProviderKey"));
    }

    [Fact]
    public async Task Empty_or_unmatched_sign_in_fields_are_refused_with_their_messages()
    {
        var client = host.CreateClient();
        var login = await client.PostAsJsonAsync("api/Account/Login", new { });
        var change = await client.PostAsJsonAsync("api/Account/changePassword", new { UserName = WebHost.Login, OldPassword = "old", NewPassword = "new-1", ConfirmNewPassword = "new-2" });

        // The account controller answers every sign-in error 401 and every password-change error 400.
        Assert.Equal(HttpStatusCode.Unauthorized, login.StatusCode);
        Assert.Equal(["Str_Password_Required", "Str_UserName_Required"], (await login.Content.ReadFromJsonAsync<string>())!.Split(Environment.NewLine).Order());
        Assert.Equal(HttpStatusCode.BadRequest, change.StatusCode);
        Assert.Equal("Str_Password_And_Confirm_Doesnt_Match", await change.Content.ReadFromJsonAsync<string>());
    }

    [Fact]
    public async Task A_call_with_basic_credentials_is_served_and_one_with_unencoded_credentials_is_refused()
    {
        var client = host.CreateClient();
        HttpRequestMessage Call(string credentials) => new(HttpMethod.Get, "api/Permission/groups")
            { Headers = { Authorization = new AuthenticationHeaderValue("Basic", credentials) } };

        var encoded = await client.SendAsync(Call(Convert.ToBase64String(Encoding.UTF8.GetBytes($"{WebHost.Login}:{WebHost.Password}"))));
        var unencoded = await client.SendAsync(Call($"{WebHost.Login}:{WebHost.Password}"));

        Assert.Equal(HttpStatusCode.OK, encoded.StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, unencoded.StatusCode);
    }

    [Fact]
    public async Task The_menu_gives_the_permitted_child_entries_of_a_route_as_available()
    {
        var client = await host.LoggedInClientAsync();
        var menu = JArray.Parse(await client.GetStringAsync("api/Menu/getMenuItems"));

        var statistic = menu.Single(x => x.Value<string>("Route") == "statistic");
        Assert.True(statistic.Value<bool>("IsAvaliable"));
        Assert.Equal([true, true], statistic["Childs"]!.Select(x => x.Value<bool>("IsAvaliable")));
    }

    [Fact]
    public async Task A_reference_book_is_created_read_updated_and_removed_through_the_api()
    {
        var client = await host.LoggedInClientAsync();
        var created = JObject.Parse(await (await client.PostAsJsonAsync("api/ShiftName/create", new { Name = "Night", Color = "#000080" })).Content.ReadAsStringAsync());
        var id = created.Value<long>("Id");
        Assert.Equal("Night", JObject.Parse(await client.GetStringAsync($"api/ShiftName/{id}/get")).Value<string>("Name"));

        (await client.PostAsJsonAsync("api/ShiftName/update", new { Id = id, Name = "Late", Color = "#000080" })).EnsureSuccessStatusCode();
        Assert.Contains(JArray.Parse(await client.GetStringAsync("api/ShiftName/list")), x => x.Value<string>("Name") == "Late");

        (await client.PostAsync($"api/ShiftName/{id}/delete", null)).EnsureSuccessStatusCode();
        Assert.DoesNotContain(JArray.Parse(await client.GetStringAsync("api/ShiftName/list")), x => x.Value<long>("Id") == id);
    }

    [Fact]
    public async Task A_missing_required_field_and_an_unknown_id_are_refused_with_their_error_group()
    {
        var client = await host.LoggedInClientAsync();
        // The name is required (NotNullOrEmptyConstraint): the repository refuses the new row.
        var missing = await client.PostAsJsonAsync("api/ShiftName/create", new { Color = "#000080" });
        Assert.False(missing.IsSuccessStatusCode);
        Assert.Equal("requiredFieldIsEmpty Name", JObject.Parse(await missing.Content.ReadAsStringAsync()).Value<string>("ExceptionMessage"));
        Assert.DoesNotContain(JArray.Parse(await client.GetStringAsync("api/ShiftName/list")), x => x.Value<string>("Color") == "#000080" && x.Value<string>("Name") == null);

        // The repository's Get looks the id up with Query.Single; Lanlafen.DORSANEX.Web's handler maps only business
        // "not found" exceptions to NotFound, so this one reaches the client as a System error.
        var unknown = await client.GetAsync("api/ShiftName/987654321/get");
        Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
        Assert.Equal("System", JObject.Parse(await unknown.Content.ReadAsStringAsync()).Value<string>("ExceptionGroup"));
    }

    [Fact]
    public async Task The_reverse_proxy_forwards_a_microservice_route_to_the_microservice()
    {
        var client = await host.LoggedInClientAsync();
        string answer = null;
        // The microservice's routes come from its descriptor, read after the start.
        for (var i = 0; i < 100 && answer == null; i++)
        {
            var response = await client.GetAsync("Audit/api/UserAction/ping?x=1");
            answer = response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
            if (answer == null)
                await Task.Delay(200);
        }
        Assert.Equal("audit GET /api/UserAction/ping", answer);
        // Codegen is forwarded as GET, the one method the services' codegen middleware (Lanlafen.DORSANEX.Swagger) answers.
        Assert.Equal("audit GET /codegen/odata/cs/audit", await client.GetStringAsync("Audit/codegen/odata/cs/audit"));
    }

    [Fact]
    public async Task The_licence_is_invalid_without_a_licence()
    {
        var client = await host.LoggedInClientAsync();
        var validation = JObject.Parse(await client.GetStringAsync("License/validate"));
        Assert.Equal((int)Lanlafen.DORSANEX.LicenseManagement.ValidationStatus.Error, validation.Value<int>("Status"));
    }

    [Fact]
    public async Task The_docs_and_the_metrics_are_served()
    {
        var client = await host.LoggedInClientAsync();
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("docs/index.html")).StatusCode);
        Assert.Contains("# TYPE", await client.GetStringAsync("metrics"));
    }
}
