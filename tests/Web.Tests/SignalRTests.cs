using System.Net;
using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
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
        await using var connection = await ConnectAsync();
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
    public async Task A_machine_message_reaches_the_subscribed_client_with_its_start_and_end()
    {
        var driver = Guid.NewGuid();
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Message site");
            return new Equipment(new DORSANEXDepartment(site, null, "Message department"), "Message lathe") { DriverIdentifier = driver }.Id;
        });
        await using var connection = await ConnectAsync();
        var received = new List<JObject>();
        var both = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<JObject>(nameof(ISignalRClient.MessageEventInfoChanged), data => { lock (received) { received.Add(data); if (received.Count == 2) both.TrySetResult(); } });
        Assert.NotEqual(Guid.Empty, await connection.InvokeAsync<Guid>(nameof(SignalRHub.OnMessageEventInfoChanged), new { DriverIdentifier = driver, Channel = 1 }));

        // The machine shows an alarm, then clears it.
        var at = DateTimeOffset.UtcNow.AddMinutes(-2);
        var stateId = Guid.NewGuid();
        void Messages(DateTimeOffset time, params XmlMessageEvent[] messages) =>
            host.Services.GetRequiredService<IServerEventHandler>().OnEvent(new ServerEvent
            {
                DriverIdentifier = driver, DriverStateIdentifier = stateId, StateName = "Messages", Class = DriverDeviceClass.CNC, Number = 1, TimeStamp = time,
                Names = ["Messages"], Values = [XmlDorsanexUtility<XmlMessageEvents>.CreateStringFromXmlContentWrapper(new XmlMessageEvents { MessageEvents = messages })]
            });
        Messages(at, new XmlMessageEvent { Type = 0, Category = "Alarm", Code = "1001", Text = "Door open" });
        Messages(at.AddMinutes(1));

        await both.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal((at, null), (received[0]["eventStartTime"]!.ToObject<DateTimeOffset>(), received[0]["eventEndTime"]!.ToObject<DateTimeOffset?>()));
        Assert.Equal((at, at.AddMinutes(1)), (received[1]["eventStartTime"]!.ToObject<DateTimeOffset>(), received[1]["eventEndTime"]!.ToObject<DateTimeOffset?>()));
    }

    [Fact]
    public async Task A_production_confirmation_reaches_the_subscribed_client_with_its_time()
    {
        var driver = Guid.NewGuid();
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Confirmation site");
            return new Equipment(new DORSANEXDepartment(site, null, "Confirmation department"), "Confirmation lathe") { DriverIdentifier = driver }.Id;
        });
        await using var connection = await ConnectAsync();
        var received = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<JObject>(nameof(ISignalRClient.ProductionConfirmRecordAdded), data => received.TrySetResult(data));
        Assert.NotEqual(Guid.Empty, await connection.InvokeAsync<Guid>(nameof(SignalRHub.OnProductionConfirmRecordAdded), new { DriverIdentifier = driver, Channel = 1 }));

        // The machine's part counter, as its statistics report it.
        var at = DateTimeOffset.UtcNow.AddMinutes(-2);
        host.Services.GetRequiredService<IServerEventHandler>().OnEvent(new ServerEvent
        {
            DriverIdentifier = driver, DriverStateIdentifier = Guid.NewGuid(), StateName = "Machine statistics", Class = DriverDeviceClass.CNC, Number = 1, TimeStamp = at,
            Names = ["Total number of machined parts", "Power-on period", "Automatic operation time", "Cutting time"],
            Values = [10, TimeSpan.FromHours(1), TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(10)]
        });

        var confirmation = await received.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal(at, confirmation["timeStamp"]!.ToObject<DateTimeOffset>());
    }

    [Fact]
    public async Task A_program_change_to_another_program_than_the_planned_one_reaches_the_subscribed_client_as_a_wrong_name()
    {
        var driver = Guid.NewGuid();
        var run = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Reported program site");
            var lathe = new Equipment(new DORSANEXDepartment(site, null, "Reported program department"), "Reported program lathe") { DriverIdentifier = driver };
            var version = new VersionOfControlProgram(new ReferenceBookOfControlPrograms
            {
                Name = "O1000.nc", ProgramType = Query.All<ReferenceBookOfControlProgramType>().First(),
                ProcessingType = Query.All<ReferenceBookOfControlProgramProcessingType>().First()
            });
            var user = Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login);
            var technology = new TechnologyVersion(new Technology("Reported program technology", new ProductVersion(new ReferenceBookOfProducts { Name = "Reported pin", Code = "RP-1" }), user), user);
            var operation = new NCProgramTechnologyOperation("Turning", new TechnologyStage(technology));
            var job = new MaintenanceJob { Name = "Reported program job", Equipment = lathe };
            job.SetOperationProgramVersion(operation, version);
            return new NcProgramJobTechnologyOperationRun(job, operation, DateTimeOffset.Now, user, JobRunPeriod.CreateRunning(job, DateTimeOffset.Now, user)).Id;
        });
        await using var connection = await ConnectAsync();
        var received = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<JObject>(nameof(ISignalRClient.ControlProgramOperationRunChanged), data => received.TrySetResult(data));
        Assert.NotEqual(Guid.Empty, await connection.InvokeAsync<Guid>(nameof(SignalRHub.OnControlProgramOperationRunChanged), new { TechnologyOperationRunId = run }));

        // The machine reports another main program than the planned O1000.nc.
        host.Services.GetRequiredService<IServerEventHandler>().OnEvent(new ServerEvent
        {
            DriverIdentifier = driver, DriverStateIdentifier = Guid.NewGuid(), StateName = "NC program",
            Class = DriverDeviceClass.CNC, Number = 1, TimeStamp = DateTimeOffset.UtcNow,
            Names = ["Main program", "Status"], Values = ["O2000.nc", 0]
        });

        var changed = await received.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal("O2000.nc", changed.Value<string>("controlProgramNameOnWorkCenter"));
        Assert.Equal(ControlProgramCompareResult.InvalidName, changed["controlProgramCompareResult"]!.ToObject<ControlProgramCompareResult>());
    }

    [Fact]
    public async Task A_validated_indicator_value_sends_the_indicator_validation_state_to_the_subscribed_client()
    {
        var driver = Guid.NewGuid();
        var stateName = "Validated load " + driver;
        T Write<T>(Func<T> action) => host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);
        var (equipment, device) = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Validation site");
            var lathe = new Equipment(new DORSANEXDepartment(site, null, "Validation department"), "Validation lathe") { DriverIdentifier = driver };
            return (lathe.Id, new Device(lathe, 1, "CNC", DriverDeviceClass.CNC).Id);
        });
        var client = await host.LoggedInClientAsync();
        async Task<JObject> Post(string route, object model)
        {
            var response = await client.PostAsJsonAsync("api/EnterpriseStructManagement/" + route, model);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, body);
            return JObject.Parse(body);
        }
        // The work centre's indicator, linked through a parameter to an active control program version.
        var indicator = (await Post("CreateIndicator", new
        {
            OwnerId = equipment, DeviceId = device, StateName = stateName, StateField = "Load",
            Names = new { Values = new[] { new { CultureName = "en-US", Value = "Spindle load" } } }
        })).Value<long>("Id");
        Write(() =>
        {
            var version = new VersionOfControlProgram(new ReferenceBookOfControlPrograms
            {
                Name = stateName, ProgramType = Query.All<ReferenceBookOfControlProgramType>().First(),
                ProcessingType = Query.All<ReferenceBookOfControlProgramProcessingType>().First()
            });
            version.SetVersionStatus(Status.Active);
            var set = new ControlProgramParametersSet { Name = stateName };
            new ControlProgramParameter(set) { Name = "Spindle load" }.LinkedIndicators.Add(Query.Single<Indicator>(indicator));
            return new VersionOfControlProgramToParametersSetLink(version, set);
        });
        await using var connection = await ConnectAsync();
        var received = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<JObject>(nameof(ISignalRClient.IndicatorValidationStateChanged), data => received.TrySetResult(data));
        Assert.NotEqual(Guid.Empty, await connection.InvokeAsync<Guid>(nameof(SignalRHub.OnIndicatorValidationStateChanged), new { IndicatorId = indicator }));
        // Real-time validation turned on in the work centre's settings.
        await Post("workCenter/settings/update", new
        {
            Id = equipment, DriverIdentifier = driver, MainChannel = 1, IgnoredInSummaryStateChannels = Array.Empty<int>(),
            ReleaseDiscreteness = 1, NormativeReleaseDiscreteness = 1m, EnableRealTimeValidation = true
        });

        // A new value of the indicator from the driver each second: validation takes them up once the settings are stored.
        var stateId = Guid.NewGuid();
        for (var i = 0; i < 30 && !received.Task.IsCompleted; i++)
        {
            host.Services.GetRequiredService<IServerEventHandler>().OnEvent(new ServerEvent
            {
                DriverIdentifier = driver, DriverStateIdentifier = stateId, StateName = stateName,
                Class = DriverDeviceClass.CNC, Number = 1, TimeStamp = DateTimeOffset.UtcNow, Names = ["Load"], Values = [40.0 + i]
            });
            await Task.WhenAny(received.Task, Task.Delay(1000));
        }

        // The machine is not producing, so the value is not checked: validation is off for the indicator.
        var state = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal(indicator, state.Value<long>("indicatorId"));
        Assert.False(state.Value<bool>("enabled"));
    }

    [Fact]
    public async Task A_status_change_of_another_server_is_not_sent_for_the_subscribed_work_centre()
    {
        T Write<T>(Func<T> action) => host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);
        var (equipment, own, other) = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Server status site");
            var server = new Server("Server status own", "own.local", null);
            var lathe = new Equipment(new DORSANEXDepartment(site, null, "Server status department"), server, "Server status lathe");
            return (lathe.Id, server.Id, new Server("Server status other", "other.local", null).Id);
        });
        await using var connection = await ConnectAsync();
        var received = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<JObject>(nameof(ISignalRClient.ServerStatusChanged), data => received.TrySetResult(data));
        Assert.NotEqual(Guid.Empty, await connection.InvokeAsync<Guid>(nameof(SignalRHub.OnServerStatusChanged), new { EquipmentId = equipment }));

        // Another server goes offline, then the work centre's own server comes online: only the latter is the work centre's.
        var statuses = host.Services.GetRequiredService<IServerStatusService>();
        Write(() => { statuses.SetServerStatus(other, ServerStatusType.Offline, DateTimeOffset.Now); return 0; });
        Write(() => { statuses.SetServerStatus(own, ServerStatusType.Online, DateTimeOffset.Now); return 0; });

        var status = await received.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal((equipment, ServerStatusType.Online), (status.Value<long>("equipmentId"), status["type"]!.ToObject<ServerStatusType>()));
    }

    [Fact]
    public async Task A_client_that_is_not_logged_in_is_sent_to_the_login_page_instead_of_the_hub()
    {
        using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = host.ClientOptions.BaseAddress };

        var negotiation = await client.PostAsync("signalr/negotiate?negotiateVersion=1", null);

        Assert.Equal(HttpStatusCode.Redirect, negotiation.StatusCode);
        Assert.Equal("/Account/Login", new Uri(client.BaseAddress!, negotiation.Headers.Location!).AbsolutePath);
    }

    /// <summary>A client logged in through api/Account/Login, connected to the hub with its auth cookie.</summary>
    private async Task<HubConnection> ConnectAsync()
    {
        var cookies = new CookieContainer();
        using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = host.ClientOptions.BaseAddress })
            (await client.PostAsJsonAsync("api/Account/Login", new { UserName = WebHost.Login, Password = WebHost.Password })).EnsureSuccessStatusCode();
        var connection = new HubConnectionBuilder()
            .WithUrl(new Uri(host.ClientOptions.BaseAddress, "signalr"), options => options.Cookies = cookies)
            .AddNewtonsoftJsonProtocol()
            .Build();
        await connection.StartAsync();
        return connection;
    }
}
