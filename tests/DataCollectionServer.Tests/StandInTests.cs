using System.Net;
using System.Net.Sockets;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Grpc.Client;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;
using EventInfo = Lanlafen.DORSANEX.Contracts.EventInfo;

namespace DataCollectionServer.Tests;

/// <summary>
/// The host's channel manager (Lanlafen.DORSANEX.Grpc's GrpcDorsanexChannelManager, as Lanlafen.Aldelin.Host.DORSANEX's DorsanexChannelManagerFactory
/// builds it) and the host's event service (Lanlafen.DORSANEX.EventManager) against the data-collection server stand-in on 127.0.0.1.
/// </summary>
public sealed class StandInTests : IAsyncLifetime
{
    private WebApplication server;
    private GrpcDorsanexChannelManager manager;
    private IDorsanexChannelManager Client => manager;

    public async Task InitializeAsync()
    {
        var port = FreePort();
        server = Program.Build(["--urls=http://127.0.0.1:0", "--Grpc:Port=" + port]);
        await server.StartAsync();
        await Listening(port);
        manager = new GrpcDorsanexChannelManager("127.0.0.1", (uint) port, server.Services.GetRequiredService<IMapper>(),
            NullLogger<GrpcDorsanexChannelManager>.Instance, [], server.Services.GetRequiredService<IOptionsMonitor<GrpcClientOptions>>());
        manager.Run();
    }

    public async Task DisposeAsync()
    {
        manager.Dispose();
        await server.DisposeAsync();
    }

    [Fact]
    public void ADriverInstalledWithASnapshotAddedIsReadBackAsConfigured()
    {
        var driverId = Client.InstallDriver(new FanucDriverConfigurationInfo
        {
            Name = "Lathe 3", Type = DorsanexDriverType.Fanuc, Host = "127.0.0.1", Port = 8193, CncType = FanucCncType.Series0i, Enabled = true,
        });
        var snapshotId = Guid.NewGuid();
        Client.AddSnapshotToDriver(driverId, new FanucSnapshotConfigurationInfo
        {
            Identifier = snapshotId, Name = "Spindle", ReadPeriod = TimeSpan.FromMilliseconds(500),
        });

        var fanuc = Assert.IsType<FanucDriverConfigurationInfo>(Client.GetDriverConfiguration(driverId));
        Assert.Equal((driverId, "Lathe 3", "127.0.0.1", (ushort) 8193, FanucCncType.Series0i, true),
            (fanuc.Identifier, fanuc.Name, fanuc.Host, fanuc.Port, fanuc.CncType, fanuc.Enabled));
        var snapshot = Assert.IsType<FanucSnapshotConfigurationInfo>(Assert.Single(fanuc.Snapshots));
        Assert.Equal((snapshotId, "Spindle", TimeSpan.FromMilliseconds(500)), (snapshot.Identifier, snapshot.Name, snapshot.ReadPeriod));
        var description = Assert.Single(Client.GetDriverDescriptions());
        Assert.Equal((driverId, "Lathe 3", true), (description.Identifier, description.Name, description.IsEnabled));
    }

    [Fact]
    public void ReadingADriverTheServerDoesNotHaveFailsWithTheServersReason()
    {
        var unknown = Guid.NewGuid();

        var error = Assert.ThrowsAny<Exception>(() => Client.GetDriverConfiguration(unknown));

        Assert.Contains($"Driver {unknown} is not installed", error.Message);
    }

    [Fact]
    public async Task AnEventOfAConfiguredStateReachesTheEventServiceTheHostAddedAsTransport()
    {
        var received = new TaskCompletionSource<EventInfo>();
        var hostPort = (ushort) FreePort();
        var eventService = new GrpcEventService(new Handler(received), Options.Create(new GrpcEventServiceOptions { Host = "127.0.0.1", Port = hostPort }),
            NullLogger<GrpcEventService>.Instance);
        eventService.Start();
        try
        {
            Client.AddEventTransport(new GrpcEventTransportInfo
            {
                TransportIdentifier = Guid.NewGuid(), Name = "DORSANEX Host", Transport = EventTransportType.GrpcTransport, IpAddress = "127.0.0.1", Port = hostPort,
            });
            var driverId = Client.InstallDriver(new FanucDriverConfigurationInfo { Name = "Lathe 3", Type = DorsanexDriverType.Fanuc });
            var stateId = Guid.NewGuid();
            Client.AddDriverState(new DriverStateConfigurationInfo
            {
                Identifier = stateId, DriverIdentifier = driverId, Name = "Spindle", DeviceClass = DriverDeviceClass.Spindle, DeviceNumber = 2,
                Provider = new ScriptStateProviderInfo { ScriptText = "return Speed;" }, Triggers = [],
            });

            using var http = new HttpClient { BaseAddress = new Uri(server.Urls.First()) };
            var response = await http.PostAsync("standin/events", new StringContent(
                $$"""{"DriverIdentifier":"{{driverId}}","DriverStateIdentifier":"{{stateId}}","Names":["Speed"],"Values":[1200.5]}"""));
            response.EnsureSuccessStatusCode();

            var got = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal((driverId, stateId, "Spindle", DriverDeviceClass.Spindle, 2), (got.DriverIdentifier, got.DriverStateIdentifier, got.StateName, got.Class, got.Number));
            Assert.Equal(["Speed"], got.Names);
            Assert.Equal([1200.5], got.Values);
        }
        finally
        {
            eventService.Stop();
        }
    }

    private sealed class Handler(TaskCompletionSource<EventInfo> received) : IServerEventHandler
    {
        public void OnEvent(EventInfo eventInfo) => received.TrySetResult(eventInfo);
    }

    private static async Task Listening(int port)
    {
        for (var i = 0; ; i++)
        {
            try
            {
                using var probe = new TcpClient();
                await probe.ConnectAsync(IPAddress.Loopback, port);
                return;
            }
            catch (SocketException) when (i < 100)
            {
                await Task.Delay(100);
            }
        }
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
