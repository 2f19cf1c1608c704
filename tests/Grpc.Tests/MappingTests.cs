using Xunit;

namespace Grpc.Tests;

public class MappingTests
{
    /// <summary>
    /// The host builds its mapper from every registered profile and checks it before the first use,
    /// so a message map that leaves a member unmapped stops the host.
    /// </summary>
    [Fact]
    public void TheMessageMapsPassTheMapperCheckTheHostRuns()
    {
        Loopback.MapperConfiguration().AssertConfigurationIsValid();
    }
}
