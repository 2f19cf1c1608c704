using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.Grpc.Client;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Grpc.Tests;

public class UnreachableServerTests
{
    [Fact]
    public void AServerThatIsNotThereIsReportedInactiveAndItsCallsFail()
    {
        var mapper = Loopback.MapperConfiguration().CreateMapper();
        using var manager = new GrpcDorsanexChannelManager(Loopback.Host, (uint) Loopback.FreePort(), mapper,
            NullLogger<GrpcDorsanexChannelManager>.Instance, [], Loopback.ClientOptions());
        manager.Run();
        IDorsanexChannelManager client = manager;

        Assert.False(client.IsActive());
        var error = Assert.ThrowsAny<Exception>(() => client.GetDriverDescriptions());
        Assert.False(string.IsNullOrEmpty(error.Message));
    }
}
