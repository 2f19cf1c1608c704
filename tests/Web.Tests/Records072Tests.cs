using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>072's records area: the older downtime autoclassification settings API, over the current settings entity.</summary>
[Collection(nameof(WebHost))]
public class Records072Tests(WebHost host)
{
    private T Write<T>(Func<T> action) =>
        host.Services.GetRequiredService<IUpdateSessionExecutor>().ExecuteTransactionally(action);

    [Fact]
    public async Task A_work_centre_detached_from_its_parent_keeps_its_own_autoclassification_settings_until_attached_again()
    {
        var client = await host.LoggedInClientAsync();
        var workCenter = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Autoclassified site");
            return new Equipment(new DORSANEXDepartment(site, null, "Autoclassified department"), "Autoclassified lathe").Id;
        });
        async Task<JObject> Get(string route)
        {
            var response = await client.GetAsync(route);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }
        async Task Post(string route, object body)
        {
            var response = await client.PostAsJsonAsync(route, body);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        }

        Assert.True((await Get($"api/AutoclassificationDowntimeSettings/get/{workCenter}")).Value<bool>("UseParentSettings"));

        await Post($"api/AutoclassificationDowntimeSettings/detachFromParent/{workCenter}", new { });
        await Post($"api/AutoclassificationDowntimeSettings/update/{workCenter}", new
        {
            OwnerId = workCenter, AutoclassifyShortDowntimes = true, ShortDowntimeDuration = "00:05:00",
            ShortAdjustmentDuration = "00:01:00", ShortEmergencyStopDuration = "00:01:00", ShortDowntimeDurationInOperator = "00:01:00"
        });
        var own = await Get($"api/AutoclassificationDowntimeSettings/get/{workCenter}");
        Assert.False(own.Value<bool>("UseParentSettings"));
        Assert.True(own.Value<bool>("AutoclassifyShortDowntimes"));
        Assert.Equal("00:05:00", own.Value<string>("ShortDowntimeDuration"));
        // The current settings API reads the same settings.
        Assert.Equal("00:05:00", (await Get($"api/DowntimeAutoclassificationSettings/get/{workCenter}")).Value<string>("ShortDowntimeDuration"));

        await Post($"api/AutoclassificationDowntimeSettings/attachToParent/{workCenter}", new { });
        Assert.True((await Get($"api/AutoclassificationDowntimeSettings/get/{workCenter}")).Value<bool>("UseParentSettings"));
    }

    [Fact]
    public async Task Autoclassification_settings_of_a_unit_that_inherits_them_are_not_updated_in_place()
    {
        var client = await host.LoggedInClientAsync();
        var workCenter = Write(() =>
        {
            var site = new Site(Query.All<Enterprise>().First(), "Inheriting site");
            return new Equipment(new DORSANEXDepartment(site, null, "Inheriting department"), "Inheriting lathe").Id;
        });

        var response = await client.PostAsJsonAsync($"api/AutoclassificationDowntimeSettings/update/{workCenter}",
            new { OwnerId = workCenter, AutoclassifyShortDowntimes = true });

        Assert.False(response.IsSuccessStatusCode);
        var settings = JObject.Parse(await client.GetStringAsync($"api/AutoclassificationDowntimeSettings/get/{workCenter}"));
        Assert.True(settings.Value<bool>("UseParentSettings"));
    }
}
