using System.Net;
using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using ServerEvent = Lanlafen.DORSANEX.Contracts.EventInfo;

namespace Web.Tests;

/// <summary>The host's SignalR hub (/signalr): a logged-in client subscribes and receives what the host raises.</summary>
[Collection(nameof(WebHost))]
public class SignalRTests(WebHost host)
{
    [Fact]
    public async Task A_work_centre_state_change_from_a_server_event_reaches_the_subscribed_client()
    {
        var driver = Guid.NewGuid();
        var equipment = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "SignalR site");
            return new Equipment(new DORSANEXDepartment(site, null, "SignalR department"), "SignalR lathe") { DriverIdentifier = driver }.Id;
        });
        // The client logs in through api/Account/Login and connects with its auth cookie.
        var cookies = new CookieContainer();
        using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = host.ClientOptions.BaseAddress })
            (await client.PostAsJsonAsync("api/Account/Login", new { UserName = WebHost.Login, Password = WebHost.Password })).EnsureSuccessStatusCode();
        await using var connection = new HubConnectionBuilder()
            .WithUrl(new Uri(host.ClientOptions.BaseAddress, "signalr"), options => options.Cookies = cookies)
            .AddNewtonsoftJsonProtocol()
            .Build();
        await connection.StartAsync();
        var received = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<JObject>(nameof(ISignalRClient.EquipmentStateChanged), data => received.TrySetResult(data));
        Assert.NotEqual(Guid.Empty, await connection.InvokeAsync<Guid>(nameof(SignalRHub.OnEquipmentStateChanged), new { EquipmentIds = new[] { equipment } }));

        // A machine state event from the equipment's driver, where the gRPC event service hands it in.
        var at = DateTimeOffset.UtcNow.AddMinutes(-1);
        host.Services.GetRequiredService<IServerEventHandler>().OnEvent(new ServerEvent
        {
            DriverIdentifier = driver, DriverStateIdentifier = Guid.NewGuid(), StateName = "Machine state",
            Class = DriverDeviceClass.CNC, Number = 1, TimeStamp = at,
            Names = ["Machine state"], Values = [(int)MachineStateType.EmergencyStop]
        });

        var state = await received.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal(equipment, state.Value<long>("equipmentId"));
        Assert.Equal(MachineStateType.EmergencyStop, state["state"]!.ToObject<MachineStateType>());
        Assert.Equal(at, state["timestamp"]!.ToObject<DateTimeOffset>());
    }

    [Fact]
    public async Task A_client_that_is_not_logged_in_is_sent_to_the_login_page_instead_of_the_hub()
    {
        using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = host.ClientOptions.BaseAddress };

        var negotiation = await client.PostAsync("signalr/negotiate?negotiateVersion=1", null);

        Assert.Equal(HttpStatusCode.Redirect, negotiation.StatusCode);
        Assert.Equal("/Account/Login", new Uri(client.BaseAddress!, negotiation.Headers.Location!).AbsolutePath);
    }
}
