using System.Net;
using System.Net.Http.Json;
using Lanlafen.DORSANEX.Contracts;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;
using DataCollectionServerStandIn = DataCollectionServer.Program;

namespace Web.Tests;

/// <summary>
/// Driver settings uploaded as a text template (.tt) through api/DORSANEX/importDriverSettings, rendered by the
/// host for a driver on a data-collection server (the stand-in, on 127.0.0.1).
/// </summary>
[Collection(nameof(WebHost))]
public class DriverSettingsTemplateTests(WebHost host)
{
    [Fact]
    public async Task A_settings_template_reading_the_driver_model_is_rendered_and_imported()
    {
        var grpcPort = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        grpcPort.Start();
        var grpcPortNumber = ((IPEndPoint)grpcPort.LocalEndpoint).Port;
        grpcPort.Stop();
        await using var server = DataCollectionServerStandIn.Build(["--urls=http://127.0.0.1:0", $"--Grpc:Port={grpcPortNumber}"]);
        await server.StartAsync();
        var port = new Uri(server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First()).Port;
        var driverId = await server.Services.GetRequiredService<DataCollectionServer.Drivers>().InstallDriverAsync(
            new FanucDriverConfigurationInfo { Name = "Template lathe", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8193 }, default);
        var client = await host.LoggedInClientAsync();
        var created = await client.PostAsJsonAsync("api/DorsanexServer", new { Name = "Template server", HostName = "127.0.0.1", Port = port });
        Assert.True(created.IsSuccessStatusCode, await created.Content.ReadAsStringAsync());
        var serverId = JObject.Parse(await created.Content.ReadAsStringAsync()).Value<long>("Id");
        var template = $$"""
            <#@ template language="C#" hostspecific="true" #>
            <#@ import namespace="Lanlafen.Aldelin.Host.DORSANEX" #>
            <# var driver = T4GeneratorMono.GetParameterValue<T4DriverData>(Host, "driver"); #>
            <root xmlns="http://x-tensive.com/dorsanex/driver-config">
              <driver type="Fanuc" identifier="{{driverId}}" name="<#= driver.Model ?? "Template lathe" #>" enabled="true" />
            </root>
            """;

        using var upload = new MultipartFormDataContent { { new StringContent(template), "file", "Lathe.tt" } };
        var imported = await client.PostAsync($"api/DORSANEX/importDriverSettings/{serverId}/{driverId}/Downloaded/Undefined/none", upload);

        Assert.True(imported.IsSuccessStatusCode, await imported.Content.ReadAsStringAsync());
    }
}
