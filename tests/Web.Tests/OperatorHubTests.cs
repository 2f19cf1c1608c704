using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Web;
using Lanlafen.Orm;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>The operator terminal's hub (/operatorHub): an operator connects, gets its info and what the server pushes.</summary>
[Collection(nameof(WebHost))]
public class OperatorHubTests(WebHost host)
{
    [Fact]
    public async Task An_operator_on_the_operator_hub_gets_its_info_settings_work_centre_state_and_new_jobs()
    {
        var (equipment, version) = host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(() =>
        {
            var department = new DORSANEXDepartment(new Site(Query.All<Enterprise>().First(), "Operator hub site"), null, "Operator hub department");
            var workCenter = new Equipment(department, "Operator hub lathe") { AvailableToAll = true, Inherit = false };
            new EquipmentStaff(workCenter, Query.All<DorsanexUser>().Single(x => x.Name == WebHost.Login), EquipmentStaffRole.Operator);
            return (workCenter.Id, new ProductVersion(new ReferenceBookOfProducts { Name = "Operator hub shaft", Code = "HUB-1" }).Id);
        });
        var cookies = new CookieContainer();
        using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = host.ClientOptions.BaseAddress })
            (await client.PostAsJsonAsync("api/Account/Login", new { UserName = WebHost.Login, Password = WebHost.Password })).EnsureSuccessStatusCode();
        await using var connection = new HubConnectionBuilder()
            .WithUrl(new Uri(host.ClientOptions.BaseAddress, SignalRConstants.OperatorHub.TrimStart('/')), options => options.Cookies = cookies)
            .AddNewtonsoftJsonProtocol()
            .Build();
        var overtimeByOperator = host.Services.GetRequiredService<DorsanexSettings>().OvertimeByOperator;
        var setting = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        var state = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        var job = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<string, object>(nameof(IOperatorClient.SettingChanged), (sid, value) =>
        {
            if (sid == overtimeByOperator.SID.ToString().ToUpper())
                setting.TrySetResult(value);
        });
        connection.On<JObject>(nameof(IOperatorClient.EquipmentStateChanged), data =>
        {
            if (data.Value<long>("equipmentId") == equipment)
                state.TrySetResult(data);
        });
        connection.On<JObject>(nameof(IOperatorClient.JobChanged), data =>
        {
            if (data.Value<long>("equipmentId") == equipment)
                job.TrySetResult(data);
        });
        await connection.StartAsync();

        var info = await connection.InvokeAsync<JObject>(nameof(OperatorHub.GetOperatorInfo));
        Assert.Equal((WebHost.Login, WebHost.Login), (info.Value<string>("name"), info.Value<string>("displayName")));
        Assert.NotEqual(0, info.Value<long>("id"));
        // The settings the terminal follows come with their current values, keyed by their upper-case SID.
        Assert.Equal(overtimeByOperator.GetValue(), await setting.Task.WaitAsync(TimeSpan.FromSeconds(30)));

        // The operator's work centre, with no state recorded yet, starts switched off.
        await connection.InvokeAsync(nameof(OperatorHub.SetupSubscriptions));
        var current = await state.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal(MachineStateType.SwitchedOff, current["state"]!.ToObject<MachineStateType>());

        // A job planned on the operator's work centre reaches the terminal as it is made.
        var start = DateTimeOffset.Now.AddHours(1);
        var id = long.Parse(await (await (await host.LoggedInClientAsync()).PostAsJsonAsync("api/Jobs/create", new
        {
            Name = "JOB-HUB", ProductionType = ProductionType.Production, EquipmentId = equipment, StartDate = start, EndDate = start.AddHours(2),
            ProductionJobData = new { Lot = "L1", ProductVersionId = version, Quantity = 3m }
        })).EnsureSuccessStatusCode().Content.ReadAsStringAsync());
        var changed = await job.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal((id, "JOB-HUB"), (changed.Value<long>("id"), changed["production"]!.Value<string>("order")));
    }

    [Fact]
    public async Task An_operator_that_disconnects_no_longer_follows_the_job_update_progress()
    {
        var notifications = host.Services.GetRequiredService<IJobNotificationService>();
        Delegate[] Followers() => ((Delegate)typeof(JobNotificationService).GetField(nameof(JobNotificationService.OnJobsUpdateProgressChanged), BindingFlags.Instance | BindingFlags.NonPublic)!
            .GetValue(notifications))?.GetInvocationList() ?? [];
        // An earlier test's operator may still be leaving, so this operator's handler is told apart from those there before.
        var before = Followers();
        var cookies = new CookieContainer();
        using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = host.ClientOptions.BaseAddress })
            (await client.PostAsJsonAsync("api/Account/Login", new { UserName = WebHost.Login, Password = WebHost.Password })).EnsureSuccessStatusCode();
        var connection = new HubConnectionBuilder()
            .WithUrl(new Uri(host.ClientOptions.BaseAddress, SignalRConstants.OperatorHub.TrimStart('/')), options => options.Cookies = cookies)
            .AddNewtonsoftJsonProtocol()
            .Build();
        await connection.StartAsync();
        await connection.InvokeAsync(nameof(OperatorHub.SetupSubscriptions));
        for (var i = 0; i < 300 && !Followers().Except(before).Any(); i++)
            await Task.Delay(100);
        var handler = Assert.Single(Followers().Except(before));

        await connection.DisposeAsync();
        for (var i = 0; i < 300 && Followers().Contains(handler); i++)
            await Task.Delay(100);
        Assert.DoesNotContain(handler, Followers());
    }
}
