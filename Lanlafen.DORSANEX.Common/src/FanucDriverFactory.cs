/*
 * Loading builds a new FanucDriverConfigurationInfo from an XmlDriver: driver fields are copied,
 * enum names are parsed, and each snapshot passes through the private Get(XmlSnapshot) and then
 * the public snapshot Fill. Saving does the reverse through Get(DriverConfigurationInfo) and the
 * private Fill overloads. Dependent arguments are passed to base.Get for each entry. The two
 * directions share no state, and every call creates fresh objects, so calls can come in any order.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Maps Fanuc driver settings between the stored XML form and FanucDriverConfigurationInfo, in both
/// directions.
/// </summary>
internal class FanucDriverFactory : CommonDriverFactoryBase
{
	public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
	{
		FanucDriverConfigurationInfo driverConfigurationInfo = new FanucDriverConfigurationInfo();
		Fill(driverConfigurationInfo, xmlDriver);
		return driverConfigurationInfo;
	}

	private void Fill(FanucDriverConfigurationInfo driverConfigurationInfo, XmlDriver xmlDriver)
	{
		driverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
		driverConfigurationInfo.Name = xmlDriver.Name;
		driverConfigurationInfo.Type = DorsanexDriverType.Fanuc;
		// The method group resolves to the private Get(XmlSnapshot) overload because the elements
		// are XmlSnapshot; an empty snapshot list gives an empty array.
		driverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select(Get).ToArray();
		// Host and Port come from the shared Device block, but every line after them dereferences
		// Device.Fanuc, so a missing Fanuc block fails with a NullReferenceException.
		driverConfigurationInfo.Host = xmlDriver.Device.IpAddress;
		driverConfigurationInfo.Port = xmlDriver.Device.Port;
		driverConfigurationInfo.Timeout = xmlDriver.Device.Fanuc.Timeout;
		driverConfigurationInfo.ProgramLoadTimeout = xmlDriver.Device.Fanuc.ProgramLoadTimeout;
		driverConfigurationInfo.DownloadRestTimeout = xmlDriver.Device.Fanuc.DownloadRestTimeout;
		driverConfigurationInfo.DownloadBufferSize = xmlDriver.Device.Fanuc.DownloadBufferSize;
		// CncType and Model are stored as enum names; Enum.Parse throws on a null, empty or
		// unknown name, so both must always be present.
		driverConfigurationInfo.CncType = (FanucCncType)Enum.Parse(typeof(FanucCncType), xmlDriver.Device.Fanuc.CncType);
		driverConfigurationInfo.Model = (FanucModel)Enum.Parse(typeof(FanucModel), xmlDriver.Device.Fanuc.Model);
		// MtType alone is optional: a missing or empty value maps to FanucMtType.None instead of
		// failing.
		driverConfigurationInfo.MtType = (string.IsNullOrEmpty(xmlDriver.Device.Fanuc.MtType) ? FanucMtType.None : ((FanucMtType)Enum.Parse(typeof(FanucMtType), xmlDriver.Device.Fanuc.MtType)));
		// A missing Renishaw block gives 0 for all three rows, which is what the save side writes
		// back as an explicit block.
		driverConfigurationInfo.RenishawSerialNumberRow = xmlDriver.Device.Fanuc.Renishaw?.SerialNumberRow ?? 0;
		driverConfigurationInfo.RenishawStartRow = xmlDriver.Device.Fanuc.Renishaw?.StartRow ?? 0;
		driverConfigurationInfo.RenishawEndRow = xmlDriver.Device.Fanuc.Renishaw?.EndRow ?? 0;
	}

	private SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
	{
		FanucSnapshotConfigurationInfo snapshotConfigurationInfo = new FanucSnapshotConfigurationInfo();
		Fill(snapshotConfigurationInfo, xmlSnapshot);
		return snapshotConfigurationInfo;
	}

	/// <summary>
	/// Public so a caller can fill an existing snapshot object, and used internally by the private
	/// Get(XmlSnapshot) for each snapshot of a driver being loaded.
	/// </summary>
	public void Fill(FanucSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
	{
		snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
		snapshotConfigurationInfo.Name = xmlSnapshot.Name;
		snapshotConfigurationInfo.Group = xmlSnapshot.Group;
		snapshotConfigurationInfo.Type = DorsanexSnapshotType.Fanuc;
		if (xmlSnapshot.Configuration == null)
		{
			// Loading fails with a named exception when the snapshot has no configuration block.
			throw new NullReferenceException("xmlSnapshot.Configuration");
		}
		// Unlike the Dornier mapping, ReadTimeout is copied as a TimeSpan here, so no rounding to
		// milliseconds happens.
		snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
		snapshotConfigurationInfo.ReadTimeout = xmlSnapshot.Configuration.ReadTimeout;
		snapshotConfigurationInfo.FunctionName = xmlSnapshot.Configuration.PresetName;
		// A missing dependent-argument list becomes an empty array, so consumers never see null
		// here.
		snapshotConfigurationInfo.DependentArguments = new DependentArgumentConfigurationInfo[xmlSnapshot.Configuration.DependentArguments?.Length ?? 0];
		// The bound re-evaluates the same null-safe length used to size the array, so a null list
		// skips the loop and the indexing below never runs past the array.
		for (int i = 0; i < (xmlSnapshot.Configuration.DependentArguments?.Length ?? 0); i++)
		{
			// The argument either holds a constant or points to another snapshot's item. For a
			// constant, CastConstantValue converts the stored value using ValueType and the
			// snapshot link is cleared to Guid.Empty. For a link, ConstantValue is null and the
			// stored identifier is kept. SnapshotItemName is copied in both cases.
			snapshotConfigurationInfo.DependentArguments[i] = new DependentArgumentConfigurationInfo
			{
				DependentArgumentName = xmlSnapshot.Configuration.DependentArguments[i].Name,
				IsConstant = xmlSnapshot.Configuration.DependentArguments[i].IsConstant,
				ConstantValue = (xmlSnapshot.Configuration.DependentArguments[i].IsConstant ? CastConstantValue(xmlSnapshot.Configuration.DependentArguments[i].ConstantValue, xmlSnapshot.Configuration.DependentArguments[i].ValueType) : null),
				SnapshotIdentifier = (xmlSnapshot.Configuration.DependentArguments[i].IsConstant ? Guid.Empty : xmlSnapshot.Configuration.DependentArguments[i].SnapshotIdentifier),
				SnapshotItemName = xmlSnapshot.Configuration.DependentArguments[i].SnapshotItemName
			};
		}
	}

	/// <summary>
	/// A null configuration maps to null; a configuration of another driver family makes the cast
	/// throw InvalidCastException.
	/// </summary>
	public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
	{
		if (driverConfigurationInfo == null)
		{
			return null;
		}
		XmlDriver result = new XmlDriver();
		Fill(result, (FanucDriverConfigurationInfo)driverConfigurationInfo);
		return result;
	}

	private void Fill(XmlDriver xmlDriver, FanucDriverConfigurationInfo driverConfigurationInfo)
	{
		xmlDriver.DriverIdentifier = driverConfigurationInfo.Identifier;
		xmlDriver.Name = driverConfigurationInfo.Name;
		xmlDriver.Type = driverConfigurationInfo.Type;
		xmlDriver.Snapshots = driverConfigurationInfo.Snapshots.Select((SnapshotConfigurationBaseInfo s) => Get(s)).ToArray();
		// The save side always writes a Renishaw block, even when all three rows are 0. Enum
		// values are written with ToString, so the names round-trip through Enum.Parse on load,
		// and MtType None is written as "None" and read back as None.
		xmlDriver.Device = new XmlDriverExtention
		{
			IpAddress = driverConfigurationInfo.Host,
			Port = driverConfigurationInfo.Port,
			Fanuc = new XmlFanucDriverExtention
			{
				Timeout = driverConfigurationInfo.Timeout,
				ProgramLoadTimeout = driverConfigurationInfo.ProgramLoadTimeout,
				DownloadRestTimeout = driverConfigurationInfo.DownloadRestTimeout,
				DownloadBufferSize = driverConfigurationInfo.DownloadBufferSize,
				CncType = driverConfigurationInfo.CncType.ToString(),
				Model = driverConfigurationInfo.Model.ToString(),
				MtType = driverConfigurationInfo.MtType.ToString(),
				Renishaw = new XmlFanucRenishaw
				{
					SerialNumberRow = driverConfigurationInfo.RenishawSerialNumberRow,
					StartRow = driverConfigurationInfo.RenishawStartRow,
					EndRow = driverConfigurationInfo.RenishawEndRow
				}
			}
		};
	}

	/// <summary>
	/// A null snapshot entry stays null in the XML array; any snapshot that is not a
	/// FanucSnapshotConfigurationInfo makes the cast throw.
	/// </summary>
	private XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
	{
		if (snapshotConfigurationInfo == null)
		{
			return null;
		}
		XmlSnapshot result = new XmlSnapshot();
		Fill(result, (FanucSnapshotConfigurationInfo)snapshotConfigurationInfo);
		return result;
	}

	private void Fill(XmlSnapshot xml, FanucSnapshotConfigurationInfo snapshotConfigurationInfo)
	{
		xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
		xml.Name = snapshotConfigurationInfo.Name;
		xml.Group = snapshotConfigurationInfo.Group;
		xml.Type = snapshotConfigurationInfo.Type;
		// Select needs a non-null DependentArguments array; snapshots produced by the load side
		// always have one, because a missing list is turned into an empty array there.
		xml.Configuration = new XmlSnapshotExtention
		{
			ReadPeriod = snapshotConfigurationInfo.ReadPeriod,
			ReadTimeout = snapshotConfigurationInfo.ReadTimeout,
			PresetName = snapshotConfigurationInfo.FunctionName,
			DependentArguments = snapshotConfigurationInfo.DependentArguments.Select((DependentArgumentConfigurationInfo arg) => base.Get(arg)).ToArray()
		};
	}
}
