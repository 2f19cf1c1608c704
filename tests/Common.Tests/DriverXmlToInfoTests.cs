using System.IO;
using System.Xml.Serialization;
using Autofac;
using AutoMapper;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Common.Tests;

/// <summary>
/// Lanlafen.DORSANEX.Common: a stored driver XML read back into its Info through the driver factories, as the host reads
/// a server's driver settings.
/// </summary>
public class DriverXmlToInfoTests
{
  private const string MayakDriverXml = """
    <root xmlns="http://x-tensive.com/dorsanex/driver-config">
      <driver type="Mayak" identifier="5b0e3b4e-6f1f-4a57-9a47-0b6a2d1f5e11" name="Lathe 7" enabled="true">
        <device ipAddress="10.1.2.3" port="4001">
          <mayak dorsanexIpAddress="10.1.2.1" timeout="1500" login="operator" password="secret"
                 configLocation="/cfg" inviteName="mayak" promtSymbol="&gt;" />
        </device>
        <snapshots>
          <snapshot type="Mayak" identifier="9d7f6a1e-2c3b-4d5e-8f90-112233445566" name="Main" group="g1">
            <snapshotConfiguration>
              <readPeriod>00:00:02</readPeriod>
              <snapshotItemDescriptors>
                <snapshotItemDescriptor name="Spindle speed" item="S1" />
                <snapshotItemDescriptor name="Feed" item="F1" />
              </snapshotItemDescriptors>
            </snapshotConfiguration>
          </snapshot>
        </snapshots>
      </driver>
    </root>
    """;

  private static AutomapperXmlToInfoProvider CreateProvider()
  {
    var builder = new ContainerBuilder();
    builder.AddCommonDriverFactories();
    var container = builder.Build();
    var mapper = new MapperConfiguration(c => c.AddProfile<CommonMapProfile>()).CreateMapper();
    return new AutomapperXmlToInfoProvider(mapper, container.Resolve<CommonDriverFactoryProvider>(),
      NullLogger<AutomapperXmlToInfoProvider>.Instance);
  }

  private static XmlDriverSettings Read(string xml) =>
    (XmlDriverSettings)new XmlSerializer(typeof(XmlDriverSettings)).Deserialize(new StringReader(xml));

  [Fact]
  public void MayakDriverXmlBecomesItsInfo()
  {
    var info = CreateProvider().Get(Read(MayakDriverXml).Driver);

    var mayak = Assert.IsType<MayakDriverConfigurationInfo>(info);
    Assert.True(mayak.IsValid);
    Assert.Equal("Lathe 7", mayak.Name);
    Assert.Equal(DorsanexDriverType.Mayak, mayak.Type);
    Assert.Equal("10.1.2.3", mayak.IpAddress);
    Assert.Equal((ushort)4001, mayak.UdpPort);
    Assert.Equal("10.1.2.1", mayak.DorsanexIpAddress);
    Assert.Equal(1500, mayak.Timeout);
    Assert.Equal(">", mayak.PromtSymbol);
    var snapshot = Assert.IsType<MayakSnapshotConfigurationInfo>(Assert.Single(mayak.Snapshots));
    Assert.Equal(DorsanexSnapshotType.Mayak, snapshot.Type);
    Assert.Equal(System.TimeSpan.FromSeconds(2), snapshot.ReadPeriod);
    Assert.Equal(new[] { "S1", "F1" }, System.Array.ConvertAll(snapshot.Items, i => ((MayakSnapshotItemDescriptorInfo)i).Address));
  }

  [Fact]
  public void DriverWithoutItsVendorSectionBecomesAnInvalidInfoOfItsType()
  {
    var xml = System.Text.RegularExpressions.Regex.Replace(MayakDriverXml, "<mayak [^>]*/>", "");

    var info = CreateProvider().Get(Read(xml).Driver);

    var mayak = Assert.IsType<MayakDriverConfigurationInfo>(info);
    Assert.False(mayak.IsValid);
    Assert.Equal("Lathe 7", mayak.Name);
  }

  [Theory]
  [InlineData("MazakDock", "Mazak", "mazakSnapshotConfiguration", "")]
  [InlineData("OkumaDock", "Okuma", "snapshotConfiguration", "<okuma machineType=\"Lathe\" />")]
  public void DockDriverItemKeepsAUrlWithAPort(string driverType, string snapshotType, string configuration, string vendor)
  {
    var xml = $"""
      <root xmlns="http://x-tensive.com/dorsanex/driver-config">
        <driver type="{driverType}" identifier="5b0e3b4e-6f1f-4a57-9a47-0b6a2d1f5e12" name="Dock" enabled="true">
          <device ipAddress="10.1.2.4" port="5000">{vendor}</device>
          <snapshots>
            <snapshot type="{snapshotType}" identifier="9d7f6a1e-2c3b-4d5e-8f90-112233445567" name="Main" group="g1">
              <{configuration}>
                <readPeriod>00:00:02</readPeriod>
                <snapshotItemDescriptors>
                  <snapshotItemDescriptor name="Spindle speed" item="double:http://10.1.2.4:5000/current/S1" />
                </snapshotItemDescriptors>
              </{configuration}>
            </snapshot>
          </snapshots>
        </driver>
      </root>
      """;

    var info = CreateProvider().Get(Read(xml).Driver);

    Assert.True(info.IsValid);
    var snapshot = Assert.IsAssignableFrom<IHasSnapshotItemDescriptorsInfo>(Assert.Single(info.Snapshots));
    var item = Assert.IsType<DockSnapshotItemDescriptorInfo>(Assert.Single(snapshot.Items));
    Assert.Equal("double", item.ValueType);
    Assert.Equal("http://10.1.2.4:5000/current/S1", item.Url);
  }
}
