using DORSANEX.All.ServiceDefaults;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Gateway;
using DORSANEX.Core.Microservice.Startup;
using Lanlafen.DORSANEX.LicenseManagement;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Tests;

public class TestOptions
{
    public string Value { get; set; } = "default";
}

/// <summary>
/// A microservice put together as the services' SetupBuilder/SetupApplication do, on a test server,
/// keeping its files in a folder of its own.
/// </summary>
public sealed class TestService : IAsyncDisposable
{
    private sealed class TokenProvider : IGatewaySecurityTokenProvider
    {
        private Guid token;
        public void SetSecurityToken(Guid newGuid) => token = newGuid;
        public Guid GetSecurityToken() => token;
    }

    private sealed class FolderProvider(string folder) : IServiceFolderProvider
    {
        public string LanlafenFolder => folder;
        public string Folder => folder;
    }

    public string Folder { get; } = Directory.CreateTempSubdirectory("dorsanex-core-tests").FullName;
    public WebApplication App { get; }
    public HttpClient Client { get; }
    public IServiceProvider Services => App.Services;

    private TestService(Action<IServiceCollection> configure)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseTestServer();
        builder.AddServiceDefaults();
        builder.Services.AddDorsanexMicroserviceInfrastructure(x => x
                .WithGuid(Guid.NewGuid())
                .WithName("Test")
                .WithExposedOptions<TestOptions>())
            .WithDorsanexAuthorization(x => x.WithGatewaySecurityTokenProvider<TokenProvider>())
            .WithDorsanexEvents();
        builder.Services.AddServiceFolderProvider(new FolderProvider(Folder));
        builder.Services.AddLicense("KPI", x => x.KPI.Enabled == "True");
        configure?.Invoke(builder.Services);

        App = builder.Build();
        App.MapDefaultEndpoints();
        App.UseDorsanexMiddleware();
        App.UseDorsanexAuthorization();
        App.UseDorsanexMicroserviceInfrastructure();
        App.StartAsync().GetAwaiter().GetResult();
        Client = App.GetTestClient();
    }

    public static TestService Start(Action<IServiceCollection> configure = null) => new(configure);

    public async ValueTask DisposeAsync()
    {
        await App.StopAsync();
        await App.DisposeAsync();
        Directory.Delete(Folder, true);
    }
}
