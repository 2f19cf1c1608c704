using System;
using Lanlafen.DORSANEX.Contracts;
using Xunit;

namespace Contracts.Tests;

/// <summary>
/// Lanlafen.DORSANEX.Contracts: the listing summary of a stored driver reports the driver's own enabled flag.
/// </summary>
public class XmlDriverInfoTests
{
    [Theory]
    [InlineData(false, null)]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void SummaryReportsTheDriversOwnEnabledFlag(bool enabled, bool? obsoleteIsActive)
    {
        var driver = new XmlDriver {
            Type = DorsanexDriverType.Mayak, DriverIdentifier = Guid.NewGuid(), Name = "Lathe 7", Enabled = enabled,
            CommonSettings = obsoleteIsActive is { } isActive ? new XmlCommonSettings { ObsoletIsActive = isActive } : null
        };

        var info = new XmlDriverInfo(driver);

        Assert.Equal("Lathe 7", info.Name);
        Assert.Equal(enabled, info.Enabled);
    }
}
