using System.Net.Sockets;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Contracts.Interfaces.Certificate;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.Grpc.Client;
using Lanlafen.DORSANEX.Grpc.Services;
using Lanlafen.DORSANEX.LicenseManagement;
using Microsoft.Extensions.Logging.Abstractions;
using NSubstitute;
using Xunit;

namespace Grpc.Tests;

/// <summary>
/// The host's channel manager (Lanlafen.DORSANEX.Grpc's client) against Lanlafen.DORSANEX.Grpc's own server on 127.0.0.1, the server's
/// services standing in for a data-collection server's drivers and subscriptions.
/// </summary>
public sealed class ChannelManagerTests : IDisposable
{
    private readonly IDriverService drivers = Substitute.For<IDriverService>();
    private readonly ISnapshotSubscriptionService snapshots = Substitute.For<ISnapshotSubscriptionService>();
    private readonly GrpcDorsanexChannelManager manager;
    private IDorsanexChannelManager Client => manager;

    public ChannelManagerTests()
    {
        var port = Loopback.FreePort();
        var mapper = Loopback.MapperConfiguration().CreateMapper();
        new GrpcServer(drivers, Substitute.For<IDriverDetectionService>(), snapshots, Substitute.For<IStateSubscriptionService>(),
            Substitute.For<IPingService>(), Substitute.For<IDriverStateConfigurationService>(), Substitute.For<IEventTransportService>(),
            Substitute.For<ISettingsService>(), Substitute.For<IServerInfoProvider>(), [], Substitute.For<ICertificateService>(),
            Substitute.For<ICertificateProvider>(), mapper, Substitute.For<ILoggerManager>(), NullLoggerFactory.Instance,
            Substitute.For<ILogLevelFilter>(), new GrpcServerOptions { Host = Loopback.Host, Port = port }, Substitute.For<ILicenseManager>()).Start();

        manager = new GrpcDorsanexChannelManager(Loopback.Host, (uint) port, mapper, NullLogger<GrpcDorsanexChannelManager>.Instance,
            [], Loopback.ClientOptions());
        manager.Run();
    }

    public void Dispose() => manager.Dispose();

    [Fact]
    public void ADriverConfigurationComesBackAsItsOwnTypeWithItsSnapshots()
    {
        var driverId = Guid.NewGuid();
        var snapshotId = Guid.NewGuid();
        drivers.GetDriverConfiguration(driverId).Returns(new FanucDriverConfigurationInfo
        {
            Identifier = driverId, Name = "Lathe 3", Type = DorsanexDriverType.Fanuc, Host = "10.1.2.3", Port = 8193,
            CncType = FanucCncType.Series0i,
            Snapshots = [new FanucSnapshotConfigurationInfo { Identifier = snapshotId, Name = "Spindle", ReadPeriod = TimeSpan.FromMilliseconds(500) }],
        });

        var fanuc = Assert.IsType<FanucDriverConfigurationInfo>(Client.GetDriverConfiguration(driverId));

        Assert.Equal((driverId, "Lathe 3", DorsanexDriverType.Fanuc, "10.1.2.3", (ushort) 8193, FanucCncType.Series0i),
            (fanuc.Identifier, fanuc.Name, fanuc.Type, fanuc.Host, fanuc.Port, fanuc.CncType));
        var snapshot = Assert.IsType<FanucSnapshotConfigurationInfo>(Assert.Single(fanuc.Snapshots));
        Assert.Equal((snapshotId, "Spindle", TimeSpan.FromMilliseconds(500)), (snapshot.Identifier, snapshot.Name, snapshot.ReadPeriod));
    }

    [Fact]
    public async Task ASnapshotSubscriptionReceivesTheValuesTheServerSendsToIt()
    {
        var subscribed = new TaskCompletionSource<(SubscriptionConfigurationInfo Info, string Address)>();
        snapshots.When(s => s.Subscribe(Arg.Any<SubscriptionConfigurationInfo>(), Arg.Any<string>()))
            .Do(call => subscribed.TrySetResult((call.Arg<SubscriptionConfigurationInfo>(), call.Arg<string>())));
        var received = new TaskCompletionSource<ClientSnapshotSubscriptionData>();
        Client.ClientSnapshotDataChanged += (_, data) => received.TrySetResult(data);
        var snapshotId = Guid.NewGuid();

        var subscription = Client.SnapshotSubscribe(Guid.NewGuid(), snapshotId, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(10));

        var (info, address) = await subscribed.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal((subscription.SubscriptionIdentifier, snapshotId, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(10)),
            (info.SubscriptionIdentifier, info.SnapshotIdentifier, info.MinRefreshPeriod, info.MaxRefreshPeriod));
        Assert.Equal(Loopback.Host, address);

        // The server's values go to the address the subscription came from, on the port it names.
        var datagram = Datagram(info.SubscriptionIdentifier, DateTime.UtcNow, ("Spindle speed", 1500.0));
        using var udp = new UdpClient();
        await udp.SendAsync(datagram, datagram.Length, address, info.UdpPort);

        var data = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Same(subscription, data);
        var item = Assert.Single(data.Items);
        Assert.Equal(("Spindle speed", 1500.0), (item.Name, ((UdpParserResultItemValue) item.Value).Value));
    }

    private static byte[] Datagram(Guid subscription, DateTime time, params (string Name, object Value)[] items)
    {
        var buffer = new byte[2048];
        var offset = 0;
        UdpFormatter.Serialize(subscription, buffer, ref offset);
        UdpFormatter.Serialize(UdpFormatter.Magic1, buffer, ref offset);
        UdpFormatter.Serialize(time, buffer, ref offset);
        UdpFormatter.Serialize(UdpFormatter.Magic2, buffer, ref offset);
        UdpFormatter.Serialize(items.Length, buffer, ref offset);
        foreach (var (name, value) in items)
        {
            UdpFormatter.Serialize(name, buffer, ref offset);
            UdpFormatter.Serialize(value, buffer, ref offset);
        }
        return buffer[..offset];
    }
}
