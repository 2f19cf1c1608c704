/*
 * Shared snapshot conversion for Siemens Operate style driver factories, used by derived factories
 * that handle the driver-level fields themselves. Each direction goes through a Get that creates
 * the target object and a Fill that copies the common fields and then the type-specific
 * configuration. SiemensOperate and OkumaMtconnect snapshots both use
 * SiemensOperateSnapshotConfigurationInfo, and the Type value is copied across, so the two stay
 * distinct after a round trip.
 */
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public abstract class SiemensOperateDriverFactoryBase : CommonDriverFactoryBase
    {
        protected SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
        {
            SnapshotConfigurationBaseInfo configurationBaseInfo = null;
            // Any other snapshot type falls through and yields null rather than an exception, so
            // callers can receive null entries.
            switch (xmlSnapshot.Type)
            {
                case DorsanexSnapshotType.SiemensOperate:
                case DorsanexSnapshotType.OkumaMtconnect:
                    var operateConfigurationBaseInfo = new SiemensOperateSnapshotConfigurationInfo();

                    Fill(operateConfigurationBaseInfo, xmlSnapshot);

                    configurationBaseInfo = operateConfigurationBaseInfo;
                    break;
            }

            return configurationBaseInfo;
        }

        private void Fill(SiemensOperateSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
        {
            snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
            snapshotConfigurationInfo.Name = xmlSnapshot.Name;
            snapshotConfigurationInfo.Group = xmlSnapshot.Group;
            snapshotConfigurationInfo.Type = xmlSnapshot.Type;
            snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
            snapshotConfigurationInfo.ReadType = xmlSnapshot.Configuration.ReadType;
            // A missing Items list reads as an empty array, so a snapshot with no item elements
            // yields zero descriptors rather than null; Configuration itself must be non-null.
            snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items?.Select(Get).Cast<SnapshotItemDescriptorInfo>().ToArray()
                ?? new SnapshotItemDescriptorInfo[0];
        }

        private SiemensOperateSnapshotItemDescriptorInfo Get(XmlSnapshotItemDescriptor xmlSnapshotItemDescriptor)
        {
            var item = xmlSnapshotItemDescriptor.Item;
            return new SiemensOperateSnapshotItemDescriptorInfo()
            {
                Name = xmlSnapshotItemDescriptor.Name,
                Item = item
            };
        }

        protected XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            // Null entries pass through as null, in line with the null returned for unsupported
            // types on reading.
            if (snapshotConfigurationInfo == null)
                return null;

            var xmlSnapshot = new XmlSnapshot();

            Fill(xmlSnapshot, snapshotConfigurationInfo);

            return xmlSnapshot;
        }

        private void Fill(XmlSnapshot xml, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
        {
            xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
            xml.Name = snapshotConfigurationInfo.Name;
            xml.Group = snapshotConfigurationInfo.Group;
            xml.Type = snapshotConfigurationInfo.Type;

            // For other snapshot types only the four common fields are set, and Configuration is
            // left unassigned.
            switch (snapshotConfigurationInfo.Type)
            {
                case DorsanexSnapshotType.SiemensOperate:
                case DorsanexSnapshotType.OkumaMtconnect:
                {
                    var siemensOperateSnapshotConfigurationInfo =
                        (SiemensOperateSnapshotConfigurationInfo) snapshotConfigurationInfo;

                    // Here Items must be non-null, unlike on reading, and every entry must be a
                    // SiemensOperateSnapshotItemDescriptorInfo or Cast throws.
                    xml.Configuration = new XmlSnapshotExtention()
                    {
                        ReadPeriod = siemensOperateSnapshotConfigurationInfo.ReadPeriod,
                        ReadType = siemensOperateSnapshotConfigurationInfo.ReadType,
                        Items = siemensOperateSnapshotConfigurationInfo.Items
                            .Cast<SiemensOperateSnapshotItemDescriptorInfo>().Select(i => GetXml(i)).ToArray()
                    };
                    break;
                }
            }
        }

        private XmlSnapshotItemDescriptor GetXml(SiemensOperateSnapshotItemDescriptorInfo snapshotItemDescriptorInfo)
        {
            return new XmlSnapshotItemDescriptor()
            {
                Name = snapshotItemDescriptorInfo.Name,
                Item = snapshotItemDescriptorInfo.Item
            };
        }
    }
}
