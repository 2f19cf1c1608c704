using System.Net.Http.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

public partial class AuditServiceTests
{
    [Fact]
    public async Task Each_sign_in_of_one_client_is_one_session_record_with_its_start_and_its_end()
    {
        (await SaveAuditAsync(true)).EnsureSuccessStatusCode();

        // On one client, as a browser keeps its cookies: a form sign-in, a call and a sign-out, then a
        // change-password sign-in and a sign-out.
        var user = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = host.ClientOptions.BaseAddress };
        (await user.PostAsJsonAsync("api/Account/Login", new { UserName = WebHost.Login, Password = WebHost.Password })).EnsureSuccessStatusCode();
        (await user.GetAsync("api/Security/getCurrentUserName")).EnsureSuccessStatusCode();
        await user.PostAsync("api/Account/Logout", null);
        (await user.PostAsJsonAsync("api/Account/changePassword", new { UserName = WebHost.Login, OldPassword = WebHost.Password, NewPassword = WebHost.Password, ConfirmNewPassword = WebHost.Password })).EnsureSuccessStatusCode();
        await user.PostAsync("api/Account/Logout", null);

        static bool Whole(JToken record) => record["startDate"]!.Type != JTokenType.Null && record["endDate"]!.Type != JTokenType.Null;
        JToken[] sessions = [];
        for (var i = 0; i < 50 && sessions.Count(Whole) < 2; i++)
        {
            await Task.Delay(200);
            sessions = await GridAsync("UserSessionRecord");
        }
        Assert.Equal([true, true], sessions.Select(Whole));
    }
}
