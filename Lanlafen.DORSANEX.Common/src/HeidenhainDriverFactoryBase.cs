/*
 * Converts Heidenhain snapshot definitions in both directions between the XML form (XmlSnapshot)
 * and the runtime configuration objects, for the driver factories that derive from this class.
 * Get(XmlSnapshot) switches on the snapshot type, creates the matching data or function
 * configuration and hands it to a typed Fill overload. Get(SnapshotConfigurationBaseInfo) does the
 * reverse through Fill(XmlSnapshot, ...). Only the HeidenhainData and HeidenhainFunction types are
 * handled, and read timeouts are raised to at least ten seconds on the way in.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public abstract class HeidenhainDriverFactoryBase: CommonDriverFactoryBase
{
    /// <summary>
    /// Returns null for any snapshot type other than the two Heidenhain ones, so callers that map a
    /// whole list can get null elements.
    /// </summary>
    protected SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
    {
        SnapshotConfigurationBaseInfo snapshotConfigurationInfo = null;

        switch (xmlSnapshot.Type)
        {
            case DorsanexSnapshotType.HeidenhainData:
                var heidenhainDataSnapshotConfigurationInfo = new HeidenhainDataSnapshotConfigurationInfo();
                Fill(heidenhainDataSnapshotConfigurationInfo, xmlSnapshot);
                snapshotConfigurationInfo = heidenhainDataSnapshotConfigurationInfo;
                break;
            case DorsanexSnapshotType.HeidenhainFunction:
                var heidenhainFunctionSnapshotConfigurationInfo = new HeidenhainFunctionSnapshotConfigurationInfo();
                Fill(heidenhainFunctionSnapshotConfigurationInfo, xmlSnapshot);
                snapshotConfigurationInfo = heidenhainFunctionSnapshotConfigurationInfo;
                break;
        }

        return snapshotConfigurationInfo;
    }

    private void Fill(HeidenhainDataSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
    {
        snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
        snapshotConfigurationInfo.Name = xmlSnapshot.Name;
        snapshotConfigurationInfo.Group = xmlSnapshot.Group;
        snapshotConfigurationInfo.Type = DorsanexSnapshotType.HeidenhainData;
        snapshotConfigurationInfo.ReadPeriod = (TimeSpan)xmlSnapshot.Configuration.ReadPeriod;
        // Clamps the timeout to a ten-second minimum: a configured 3 s becomes 10 s, while 15 s is
        // kept as is.
        snapshotConfigurationInfo.ReadTimeout =
            (TimeSpan)xmlSnapshot.Configuration.ReadTimeout < TimeSpan.FromSeconds(10)
                ? TimeSpan.FromSeconds(10)
                : xmlSnapshot.Configuration.ReadTimeout;
        // Only item names are carried over, and any Converter set on the XML items is not read.
        snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items
            .Select(x => new SnapshotItemDescriptorInfo() { Name = x.Name })
            .ToArray();
    }

    private void Fill(HeidenhainFunctionSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
    {
        snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
        snapshotConfigurationInfo.Name = xmlSnapshot.Name;
        snapshotConfigurationInfo.Group = xmlSnapshot.Group;
        snapshotConfigurationInfo.Type = DorsanexSnapshotType.HeidenhainFunction;
        snapshotConfigurationInfo.ReadPeriod = (TimeSpan)xmlSnapshot.Configuration.ReadPeriod;
        // Applies the same ten-second minimum as the data snapshot, so a configured 5 s is raised
        // to 10 s.
        snapshotConfigurationInfo.ReadTimeout = (TimeSpan)xmlSnapshot.Configuration.ReadTimeout < TimeSpan.FromSeconds(10)
            ? TimeSpan.FromSeconds(10)
            : xmlSnapshot.Configuration.ReadTimeout;
        // The XML PresetName field holds the function name, and the reverse mapping writes
        // FunctionName back into it.
        snapshotConfigurationInfo.FunctionName = xmlSnapshot.Configuration.PresetName;
        // A missing DependentArguments list yields an empty array rather than null, so the reverse
        // mapping can always Select over it.
        snapshotConfigurationInfo.DependentArguments = new DependentArgumentConfigurationInfo[xmlSnapshot.Configuration.DependentArguments?.Length ?? 0];
        if (xmlSnapshot.Configuration.DependentArguments != null)
        {
            for (var i = 0; i < xmlSnapshot.Configuration.DependentArguments.Length; i++)
            {
                // Constant arguments get their value converted by CastConstantValue using the
                // declared ValueType, and their SnapshotIdentifier is set to Guid.Empty.
                // Non-constant arguments keep their source snapshot identifier and a null
                // ConstantValue. SnapshotItemName is copied in both cases.
                snapshotConfigurationInfo.DependentArguments[i] = new DependentArgumentConfigurationInfo()
                {
                    DependentArgumentName = xmlSnapshot.Configuration.DependentArguments[i].Name,
                    IsConstant = xmlSnapshot.Configuration.DependentArguments[i].IsConstant,
                    ConstantValue = xmlSnapshot.Configuration.DependentArguments[i].IsConstant
                        ? CastConstantValue(xmlSnapshot.Configuration.DependentArguments[i].ConstantValue, xmlSnapshot.Configuration.DependentArguments[i].ValueType)
                        : null,
                    SnapshotIdentifier = xmlSnapshot.Configuration.DependentArguments[i].IsConstant ? Guid.Empty : xmlSnapshot.Configuration.DependentArguments[i].SnapshotIdentifier,
                    SnapshotItemName = xmlSnapshot.Configuration.DependentArguments[i].SnapshotItemName
                };
            }
        }
    }

    /// <summary>
    /// Null input gives null output instead of an exception.
    /// </summary>
    protected XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
    {
        if (snapshotConfigurationInfo == null) return null;

        var xmlSnapshot = new XmlSnapshot();
        Fill(xmlSnapshot, snapshotConfigurationInfo);
        return xmlSnapshot;
    }

    /// <summary>
    /// The common header fields are copied for every type, but Configuration is set only for the
    /// two Heidenhain types. Any other type leaves Configuration as the XmlSnapshot constructor
    /// left it.
    /// </summary>
    private void Fill(XmlSnapshot xml, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
    {
        xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
        xml.Name = snapshotConfigurationInfo.Name;
        xml.Group = snapshotConfigurationInfo.Group;
        xml.Type = snapshotConfigurationInfo.Type;
        switch (snapshotConfigurationInfo.Type)
        {
            case DorsanexSnapshotType.HeidenhainData:
                // The cast relies on Type matching the runtime class. An object typed
                // HeidenhainData but of another class throws InvalidCastException.
                var heidenhainDataSnapshotConfigurationInfo = (HeidenhainDataSnapshotConfigurationInfo)snapshotConfigurationInfo;
                xml.Configuration = new XmlSnapshotExtention
                {
                    ReadPeriod = heidenhainDataSnapshotConfigurationInfo.ReadPeriod,
                    ReadTimeout = heidenhainDataSnapshotConfigurationInfo.ReadTimeout,
                    Items = heidenhainDataSnapshotConfigurationInfo.Items
                        .Select(i => new XmlSnapshotItemDescriptor { Name = i.Name, Converter = SnapshotItemConverterType.NotDefined })
                        .ToArray()
                };
                break;
            case DorsanexSnapshotType.HeidenhainFunction:
                var heidenhainFunctionSnapshotConfigurationInfo = (HeidenhainFunctionSnapshotConfigurationInfo)snapshotConfigurationInfo;
                xml.Configuration = new XmlSnapshotExtention
                {
                    ReadPeriod = heidenhainFunctionSnapshotConfigurationInfo.ReadPeriod,
                    ReadTimeout = heidenhainFunctionSnapshotConfigurationInfo.ReadTimeout,
                    PresetName = heidenhainFunctionSnapshotConfigurationInfo.FunctionName,
                    DependentArguments = heidenhainFunctionSnapshotConfigurationInfo.DependentArguments
                        .Select(arg => Get(arg))
                        .ToArray()
                };
                break;
        }
    }
}
