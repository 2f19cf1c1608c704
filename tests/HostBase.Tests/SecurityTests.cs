using System.Net;
using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace HostBase.Tests;

[Collection(nameof(SessionManager))]
public class SecurityTests
{
    private static long CreateUserWithLogin(SecurityHost host, string login, string password)
        => host.Execute(services =>
        {
            var userId = services.GetRequiredService<ISecurityService>().CreateUser(new UserModel { DisplayName = login, Name = login });
            services.GetRequiredService<ISecurityManagmentService>().AddFormLogin(userId, login, password);
            return userId;
        });

    private static Task<HttpResponseMessage> LogInAsync(HttpClient client, string login, string password)
        => client.PostAsJsonAsync("api/Account/Login", new { UserName = login, Password = password });

    private static async Task<HttpClient> LoggedInClientAsync(SecurityHost host, string login, string password)
    {
        var client = host.CreateClient();
        Assert.Equal(HttpStatusCode.OK, (await LogInAsync(client, login, password)).StatusCode);
        return client;
    }

    [Fact]
    public async Task A_created_user_logs_in_with_the_right_password_only_and_logs_out()
    {
        await using var host = await SecurityHost.StartAsync();
        CreateUserWithLogin(host, "anna", "secret-1");
        var client = host.CreateClient();

        var refused = await LogInAsync(client, "anna", "wrong");
        var accepted = await LogInAsync(client, "anna", "secret-1");

        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        Assert.False(refused.Headers.Contains("Set-Cookie"));
        Assert.Equal(HttpStatusCode.OK, accepted.StatusCode);
        Assert.True((await accepted.Content.ReadFromJsonAsync<SecuritySignInResult>()).IsAuth);
        // The issued cookie signs the client's next request in; without it the API answers 401.
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/SecurityManagment/getLoginOptions")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await host.CreateClient().GetAsync("api/SecurityManagment/getLoginOptions")).StatusCode);

        // Logging out drops the cookie; a page asked for then sends the browser to the login page.
        await client.PostAsync("api/Account/Logout", null);
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("api/SecurityManagment/getLoginOptions")).StatusCode);
        var page = await client.GetAsync("Account/LogOut");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Equal("/Account/Login", page.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("api/Account/Login", await page.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Demand_lets_a_user_holding_the_permission_through_and_refuses_one_without_it()
    {
        await using var host = await SecurityHost.StartAsync();
        CreateUserWithLogin(host, "user1", "user-pass");
        // The built-in administrator signs in by changing its first password.
        var admin = host.CreateClient();
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsJsonAsync("api/Account/changePassword",
            new { UserName = "admin", OldPassword = "admin", NewPassword = "admin-pass", ConfirmNewPassword = "admin-pass" })).StatusCode);
        var user = await LoggedInClientAsync(host, "user1", "user-pass");
        var adminLoginId = host.Execute(_ => Lanlafen.Orm.Query.All<FormLogin>().Single(l => l.Login == "admin").Id);

        // loginGet demands ViewSecurity (or user create/edit/drop), granted to Administrators.
        var allowed = await admin.GetAsync($"api/SecurityManagment/loginGet/{adminLoginId}");
        var denied = await user.GetAsync($"api/SecurityManagment/loginGet/{adminLoginId}");

        Assert.Equal(HttpStatusCode.OK, allowed.StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, denied.StatusCode);
    }

    [Fact]
    public async Task The_microservice_api_token_scheme_accepts_the_token_the_host_issued_only()
    {
        await using var host = await SecurityHost.StartAsync();
        var token = host.Execute(services =>
        {
            var applicationLogins = services.GetRequiredService<IApplicationLoginService>();
            applicationLogins.AddApplicationLogin(new ApplicationDescriptor
            {
                ApplicationId = 7,
                ApplicationGuid = Guid.NewGuid(),
                ApplicationType = "Microservice",
                ApplicationName = "Audit",
                ApplicationDescription = "Audit service"
            });
            return applicationLogins.BuildNewSecurityTokenForApplication(7);
        });

        var issued = host.CreateClient();
        issued.DefaultRequestHeaders.Add("apiToken", token.ToString());
        var other = host.CreateClient();
        other.DefaultRequestHeaders.Add("apiToken", Guid.NewGuid().ToString());

        Assert.Equal(HttpStatusCode.OK, (await issued.GetAsync("api/SecurityManagment/getLoginOptions")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await other.GetAsync("api/SecurityManagment/getLoginOptions")).StatusCode);
    }
}
