/*
 * Converts SiemensOperateSl7 driver settings between the XML driver model and the runtime
 * configuration, handing each snapshot to the base class Get overloads.
 */
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class SiemensOperateSl7DriverFactory : SiemensOperateDriverFactoryBase
    {
        public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
        {
            // xmlDriver and its Device are dereferenced without checks, so a null for either
            // throws NullReferenceException. When the SiemensS7 section is absent, the four Tsap
            // fields fall back to the constants shown and UseToolCatalogue falls back to false.
            // Snapshots of types the base does not handle show up as null entries.
            var driverConfigurationInfo = new SiemensOperateSl7DriverConfigurationInfo
            {
                Identifier = xmlDriver.DriverIdentifier,
                Name = xmlDriver.Name,
                Type = xmlDriver.Type,
                Host = xmlDriver.Device.IpAddress,
                Port = xmlDriver.Device.Port,
                NckTsapSrc = xmlDriver.Device.SiemensS7?.NckTsapSrc ?? 0x300,
                NckTsapDst = xmlDriver.Device.SiemensS7?.NckTsapDst ?? 0x303,
                BlockTsapSrc = xmlDriver.Device.SiemensS7?.BlockTsapSrc ?? 0x300,
                BlockTsapDst = xmlDriver.Device.SiemensS7?.BlockTsapDst ?? 0x302,
                HasNoCommonData = xmlDriver.Device.HasNoCommonData,
                UseToolCatalogue = xmlDriver.Device.SiemensS7?.UseToolCatalogue ?? false,
                Snapshots = xmlDriver.Snapshots.Select(Get).ToArray()
            };

            return driverConfigurationInfo;
        }

        public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
        {
            if (driverConfigurationInfo == null)
                return null;

            // The cast throws InvalidCastException for any other configuration type.
            var siemensOperateSl7DriverConfigurationInfo = (SiemensOperateSl7DriverConfigurationInfo) driverConfigurationInfo;
            // The SiemensS7 section is always written, so defaults filled in on reading become
            // explicit values after a round trip; Port is cast to the ushort used by the XML
            // model.
            return new XmlDriver()
            {
                DriverIdentifier = driverConfigurationInfo.Identifier,
                Name = driverConfigurationInfo.Name,
                Type = driverConfigurationInfo.Type,
                Snapshots = driverConfigurationInfo.Snapshots.Select(Get).ToArray(),
                Device = new XmlDriverExtention()
                {
                    IpAddress = siemensOperateSl7DriverConfigurationInfo.Host,
                    Port = (ushort) siemensOperateSl7DriverConfigurationInfo.Port,
                    HasNoCommonData = siemensOperateSl7DriverConfigurationInfo.HasNoCommonData,
                    SiemensS7 = new XmlSiemensS7DriverExtention()
                    {
                        NckTsapSrc = siemensOperateSl7DriverConfigurationInfo.NckTsapSrc,
                        NckTsapDst = siemensOperateSl7DriverConfigurationInfo.NckTsapDst,
                        BlockTsapSrc = siemensOperateSl7DriverConfigurationInfo.BlockTsapSrc,
                        BlockTsapDst = siemensOperateSl7DriverConfigurationInfo.BlockTsapDst,
                        UseToolCatalogue = siemensOperateSl7DriverConfigurationInfo.UseToolCatalogue
                    }
                }
            };
        }
    }
}
