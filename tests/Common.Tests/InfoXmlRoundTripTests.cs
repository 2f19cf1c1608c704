using System;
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
/// Lanlafen.DORSANEX.Common: settings written to XML by the info-to-XML provider and read back by the XML-to-info
/// provider come back as they were saved.
/// </summary>
public class InfoXmlRoundTripTests
{
  private static (AutomapperInfoToXmlProvider Writer, AutomapperXmlToInfoProvider Reader) CreateProviders()
  {
    var builder = new ContainerBuilder();
    builder.AddCommonDriverFactories();
    var factories = builder.Build().Resolve<CommonDriverFactoryProvider>();
    var mapper = new MapperConfiguration(c => c.AddProfile<CommonMapProfile>()).CreateMapper();
    return (new AutomapperInfoToXmlProvider(mapper, factories),
      new AutomapperXmlToInfoProvider(mapper, factories, NullLogger<AutomapperXmlToInfoProvider>.Instance));
  }

  private static T ThroughXml<T>(T value)
  {
    var serializer = new XmlSerializer(typeof(T));
    var text = new StringWriter();
    serializer.Serialize(text, value);
    return (T)serializer.Deserialize(new StringReader(text.ToString()));
  }

  [Fact]
  public void SubscriptionSnapshotOfASiemensOperateSldDriverSurvivesSaveAndLoad()
  {
    var (writer, reader) = CreateProviders();
    var driver = new SiemensOperateSldDriverConfigurationInfo {
      Identifier = Guid.NewGuid(), Name = "Mill 3", Type = DorsanexDriverType.SiemensOperateSLD,
      Host = "10.1.2.5", Port = 4840, Service = "ncdde", Topic = "ncu1",
      Snapshots = [
        new SiemensAdvancedSubscriptionSnapshotConfigurationInfo {
          Identifier = Guid.NewGuid(), Name = "Live", Group = "g1", Type = DorsanexSnapshotType.SiemensAdvancedSubscription,
          MinPeriod = TimeSpan.FromMilliseconds(200), MaxPeriod = TimeSpan.FromSeconds(5),
          Items = [new SiemensAdvancedSnapshotItemDescriptorInfo { Name = "Spindle speed", Item = "/Channel/Spindle/actSpeed" }]
        }
      ]
    };

    var saved = ThroughXml(writer.Get(driver, null, null));
    var info = reader.Get(saved.Driver);

    var snapshot = Assert.IsType<SiemensAdvancedSubscriptionSnapshotConfigurationInfo>(Assert.Single(info.Snapshots));
    Assert.Equal(DorsanexSnapshotType.SiemensAdvancedSubscription, snapshot.Type);
    Assert.Equal("Live", snapshot.Name);
    Assert.Equal(TimeSpan.FromMilliseconds(200), snapshot.MinPeriod);
    Assert.Equal(TimeSpan.FromSeconds(5), snapshot.MaxPeriod);
    var item = Assert.IsType<SiemensAdvancedSnapshotItemDescriptorInfo>(Assert.Single(snapshot.Items));
    Assert.Equal("/Channel/Spindle/actSpeed", item.Item);
  }

  [Theory]
  [InlineData(true)]
  [InlineData(false)]
  public void MqttCertificateTlsKeepsItsRevocationCheckAcrossSaveAndLoad(bool validateRevocationStatus)
  {
    var (writer, reader) = CreateProviders();
    var mqtt = new MqttInterfaceConfiguration {
      Tls = new MqttCertificateTls(new CertificateInfo { Subject = "CN=dorsanex" }) {
        AcceptUntrustedCertificates = true,
        ValidateRevocationStatus = validateRevocationStatus
      }
    };

    var saved = ThroughXml(new XmlExternalInterfaces { MqttInterface = writer.Get(mqtt, new ExternalInterfaceState(true, false)) });
    var tls = Assert.IsType<MqttCertificateTls>(reader.Get(saved.MqttInterface).Tls);

    Assert.Equal("CN=dorsanex", tls.Certificate.Subject);
    Assert.True(tls.AcceptUntrustedCertificates);
    Assert.Equal(validateRevocationStatus, tls.ValidateRevocationStatus);
  }
}
