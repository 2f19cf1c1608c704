/*
 * Converts Dornier driver settings in both directions between the XML form (XmlDriver,
 * XmlSnapshot) and the configuration-info objects. Reading builds a DornierDriverConfigurationInfo
 * and turns each XML snapshot into a DornierSnapshotConfigurationInfo through the private Get/Fill
 * pair. Writing runs the same path in reverse and builds new XML extension objects for the device
 * and each snapshot. The read timeout is a TimeSpan in XML and whole milliseconds in the info
 * objects. Type fields are set to Dornier when reading and copied as they are when writing.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public class DornierDriverFactory : CommonDriverFactoryBase
{
	public override DriverConfigurationInfo Get(XmlDriver xmlDriver)
	{
		DornierDriverConfigurationInfo driverConfigurationInfo = new DornierDriverConfigurationInfo();
		// Fill is public, so a caller can fill an existing or derived info object; Get only
		// supplies a new one.
		Fill(driverConfigurationInfo, xmlDriver);
		return driverConfigurationInfo;
	}

	public void Fill(DornierDriverConfigurationInfo driverConfigurationInfo, XmlDriver xmlDriver)
	{
		driverConfigurationInfo.Identifier = xmlDriver.DriverIdentifier;
		driverConfigurationInfo.Name = xmlDriver.Name;
		driverConfigurationInfo.Type = DorsanexDriverType.Dornier;
		// Each snapshot goes through Get(XmlSnapshot), so one snapshot without a Configuration
		// throws and stops the whole driver from loading.
		driverConfigurationInfo.Snapshots = xmlDriver.Snapshots.Select((XmlSnapshot x) => Get(x)).ToArray();
		// Device and its Dornier part are read without null checks, so both must be present in the
		// XML.
		driverConfigurationInfo.IpAddress = xmlDriver.Device.IpAddress;
		driverConfigurationInfo.RequestsPort = xmlDriver.Device.Dornier.RequestsPort;
		driverConfigurationInfo.ResponsesPort = xmlDriver.Device.Dornier.ResponsesPort;
		driverConfigurationInfo.SoftwareVersion = xmlDriver.Device.Dornier.SoftwareVersion;
		driverConfigurationInfo.TrafficTrace = xmlDriver.Device.Dornier.TrafficTrace;
		driverConfigurationInfo.MinDelayBeforeFirstRequest = xmlDriver.Device.Dornier.MinDelayBeforeFirstRequest;
		driverConfigurationInfo.TimeoutsCountLimit = xmlDriver.Device.Dornier.TimeoutsCountLimit;
		driverConfigurationInfo.KeepAlivePeriodMs = xmlDriver.Device.Dornier.KeepAlivePeriodMs;
		driverConfigurationInfo.ResponseTimeoutMs = xmlDriver.Device.Dornier.ResponseTimeoutMs;
	}

	private SnapshotConfigurationBaseInfo Get(XmlSnapshot xmlSnapshot)
	{
		DornierSnapshotConfigurationInfo snapshotConfigurationInfo = new DornierSnapshotConfigurationInfo();
		Fill(snapshotConfigurationInfo, xmlSnapshot);
		return snapshotConfigurationInfo;
	}

	public void Fill(DornierSnapshotConfigurationInfo snapshotConfigurationInfo, XmlSnapshot xmlSnapshot)
	{
		snapshotConfigurationInfo.Identifier = xmlSnapshot.SnapshotIdentifier;
		snapshotConfigurationInfo.Name = xmlSnapshot.Name;
		snapshotConfigurationInfo.Group = xmlSnapshot.Group;
		snapshotConfigurationInfo.Type = DorsanexSnapshotType.Dornier;
		// A missing Configuration is treated as invalid input rather than as an empty snapshot.
		if (xmlSnapshot.Configuration == null)
		{
			throw new InvalidOperationException();
		}
		snapshotConfigurationInfo.ReadPeriod = xmlSnapshot.Configuration.ReadPeriod;
		// The cast truncates toward zero, so a timeout of 1500.9 ms is stored as 1500.
		snapshotConfigurationInfo.ReadTimeoutMs = (int)xmlSnapshot.Configuration.ReadTimeout.TotalMilliseconds;
		// Only each item's Name is carried into the descriptor.
		snapshotConfigurationInfo.Items = xmlSnapshot.Configuration.Items.Select((XmlSnapshotItemDescriptor i) => new DornierSnapshotItemDescriptorInfo
		{
			Name = i.Name
		}).ToArray();
	}

	public override XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo)
	{
		// A null input gives a null result, as the snapshot Get below also does.
		if (driverConfigurationInfo == null)
		{
			return null;
		}
		XmlDriver result = new XmlDriver();
		// The cast throws InvalidCastException unless the object is a
		// DornierDriverConfigurationInfo or derives from it.
		Fill(result, (DornierDriverConfigurationInfo)driverConfigurationInfo);
		return result;
	}

	private void Fill(XmlDriver xmlDriver, DornierDriverConfigurationInfo driverConfigurationInfo)
	{
		xmlDriver.DriverIdentifier = driverConfigurationInfo.Identifier;
		xmlDriver.Name = driverConfigurationInfo.Name;
		// Type is copied from the info object rather than forced to Dornier, so the XML keeps
		// whatever type the object holds.
		xmlDriver.Type = driverConfigurationInfo.Type;
		// Null entries in Snapshots become null elements in the XML array; they are not dropped.
		xmlDriver.Snapshots = driverConfigurationInfo.Snapshots.Select((SnapshotConfigurationBaseInfo s) => Get(s)).ToArray();
		// A new Device object is built each time, so any Device already on xmlDriver is replaced,
		// not merged.
		xmlDriver.Device = new XmlDriverExtention
		{
			IpAddress = driverConfigurationInfo.IpAddress,
			Dornier = new XmlDornierDriverExtension
			{
				RequestsPort = driverConfigurationInfo.RequestsPort,
				ResponsesPort = driverConfigurationInfo.ResponsesPort,
				SoftwareVersion = driverConfigurationInfo.SoftwareVersion,
				TrafficTrace = driverConfigurationInfo.TrafficTrace,
				MinDelayBeforeFirstRequest = driverConfigurationInfo.MinDelayBeforeFirstRequest,
				TimeoutsCountLimit = driverConfigurationInfo.TimeoutsCountLimit,
				KeepAlivePeriodMs = driverConfigurationInfo.KeepAlivePeriodMs,
				ResponseTimeoutMs = driverConfigurationInfo.ResponseTimeoutMs
			}
		};
	}

	private XmlSnapshot Get(SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
	{
		if (snapshotConfigurationInfo == null)
		{
			return null;
		}
		XmlSnapshot result = new XmlSnapshot();
		// This cast follows the same rule as the driver cast and throws for snapshots of any other
		// concrete type.
		Fill(result, (DornierSnapshotConfigurationInfo)snapshotConfigurationInfo);
		return result;
	}

	private void Fill(XmlSnapshot xml, DornierSnapshotConfigurationInfo snapshotConfigurationInfo)
	{
		xml.SnapshotIdentifier = snapshotConfigurationInfo.Identifier;
		xml.Name = snapshotConfigurationInfo.Name;
		xml.Group = snapshotConfigurationInfo.Group;
		xml.Type = snapshotConfigurationInfo.Type;
		// An XML snapshot always gets a Configuration here, so writing it out and reading it back
		// does not hit the null check in the reading Fill.
		xml.Configuration = new XmlSnapshotExtention
		{
			Items = snapshotConfigurationInfo.Items.Select((SnapshotItemDescriptorInfo i) => new XmlSnapshotItemDescriptor
			{
				Name = i.Name
			}).ToArray(),
			ReadPeriod = snapshotConfigurationInfo.ReadPeriod,
			ReadTimeout = TimeSpan.FromMilliseconds(snapshotConfigurationInfo.ReadTimeoutMs)
		};
	}
}
