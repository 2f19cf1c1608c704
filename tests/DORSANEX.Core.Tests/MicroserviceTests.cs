using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text.Json;
using DORSANEX.Core.EventHandling;
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Options;
using DORSANEX.Core.Security;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace DORSANEX.Core.Tests;

public class TestEvent
{
    public int Number { get; set; }
}

public class Inbox
{
    public TaskCompletionSource<TestEvent> Received { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
}

public class FailingSubscriber : IEventSubscriber<TestEvent>
{
    public Task HandleAsync(TestEvent currentEvent, CancellationToken timeoutExpiredToken) => throw new InvalidOperationException("fails");
}

public class RecordingSubscriber(Inbox inbox) : IEventSubscriber<TestEvent>
{
    public Task HandleAsync(TestEvent currentEvent, CancellationToken timeoutExpiredToken)
    {
        inbox.Received.TrySetResult(currentEvent);
        return Task.CompletedTask;
    }
}

public class MicroserviceTests
{
    [Fact]
    public async Task Service_answers_on_its_health_endpoints()
    {
        await using var service = TestService.Start();

        Assert.Equal("Healthy", await service.Client.GetStringAsync("/health"));
        Assert.Equal("Healthy", await service.Client.GetStringAsync("/alive"));
    }

    [Fact]
    public async Task Published_event_reaches_its_subscribers_past_a_failing_one()
    {
        await using var service = TestService.Start(x => x.AddSingleton<Inbox>());

        service.Services.GetRequiredService<IEventPublisher>().PublishEvent(new TestEvent { Number = 7 });

        var received = await service.Services.GetRequiredService<Inbox>().Received.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal(7, received.Number);
    }

    [Fact]
    public async Task Exposed_options_are_read_and_patched_under_odata_core()
    {
        await using var service = TestService.Start();
        var monitor = service.Services.GetRequiredService<IOptionsMonitor<TestOptions>>();

        var read = new HttpRequestMessage(HttpMethod.Get, "odata/core/TestOptions");
        read.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GatewayToken(CorePermissions.ManageMicroservices));
        var response = await service.Client.SendAsync(read);
        response.EnsureSuccessStatusCode();
        using (var options = JsonDocument.Parse(await response.Content.ReadAsStringAsync()))
            Assert.Equal("default", options.RootElement.GetProperty("Value").GetString());

        var patch = new HttpRequestMessage(HttpMethod.Patch, "odata/core/TestOptions")
        {
            Content = new StringContent("{\"Value\":\"changed\"}", System.Text.Encoding.UTF8, "application/json")
        };
        patch.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GatewayToken(CorePermissions.ManageMicroservices));
        (await service.Client.SendAsync(patch)).EnsureSuccessStatusCode();

        Assert.Equal("changed", monitor.CurrentValue.Value);
        Assert.Equal("changed", service.Services.GetRequiredService<IApplicationOptionsService<TestOptions>>().Get().Value);
    }

    [Fact]
    public async Task Descriptor_demands_the_gateway_permission()
    {
        await using var service = TestService.Start();

        var anonymous = await service.Client.GetAsync("api/ApplicationDescriptor");
        Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);

        var request = new HttpRequestMessage(HttpMethod.Get, "api/ApplicationDescriptor");
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GatewayToken(CorePermissions.ActAsGateway));
        var response = await service.Client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        using var descriptor = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
        Assert.Equal("Test", descriptor.RootElement.GetProperty("name").GetString());
    }

    /// <summary>
    /// A token as the gateway issues it to microservices, carrying the given permission.
    /// </summary>
    private static string GatewayToken(string permission) => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Issuer = "DORSANEX gateway",
        Audience = "Any DORSANEX microservice",
        Subject = new ClaimsIdentity([new Claim(permission, "true")]),
        SigningCredentials = new SigningCredentials(JsonWebTokenSigningKey.Key, SecurityAlgorithms.HmacSha256)
    });
}
