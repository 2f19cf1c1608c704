/*
 * Keeps the stored Device tree of a setting owner in line with the device tree that its driver
 * reports. The parameterless-tree overload fetches driver info from the owner's server. The tree
 * update then matches existing devices by class and identifier, renames and re-parents them, adds
 * new ones and syncs their attributes by name. Devices left unmatched are deleted together with
 * their indicator data. A null root removes everything, a changed root wipes all devices first,
 * and every completed sync registers a driver-identifier invalidation with the notifier.
 */
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using System;
using System.Linq;
using System.Collections.Generic;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DeviceService: IDeviceService
  {
    private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
    private readonly IIndicatorDataService         indicatorDataService;
    private readonly IStructuralUnitNotifier       structuralUnitNotifier;
    public void RemoveAllDevices(ISettingEventStorageBase owner)
    {
      indicatorDataService.RemoveFor(owner.Id);
      Device[] devices = Query.All<Device>().Where(d => d.Owner == owner).ToArray();
      Session.Current.Remove(devices);
    }

    public void UpdateDevices(ISettingEventStorageBase owner)
    {
      // Without a server or a non-empty driver identifier there is no endpoint to ask, so the call
      // fails before any network access.
      if (owner.Server == null || owner.DriverIdentifier == Guid.Empty)
        throw new DriverNotFound("driverNotFound");
      // The async REST call is blocked on synchronously; MainChannel is assigned only after the
      // tree update returns without throwing.
      DriverInfo driverInfo = dorsanexServerSettingsRestClient.GetDriverInfoAsync(owner.Server.ToDorsanexServerEndpoint(), owner.DriverIdentifier).GetAwaiter().GetResult();
      UpdateDevices(owner, driverInfo.Root);
      owner.MainChannel = driverInfo.MainChannel;
    }

    public void UpdateDevices(ISettingEventStorageBase owner, DriverDevice rootDevice)
    {
      if (rootDevice == null)
      {
        RemoveAllDevices(owner);
        return;
      }
      // The root counts as replaced when it is missing or its class or identifier differs; the
      // removal is saved before the new root is created.
      if (owner.RootDevice == null || owner.RootDevice.Class != rootDevice.Class || owner.RootDevice.Identifier != rootDevice.Identifier)
      {
        RemoveAllDevices(owner);
        Session.Current.SaveChanges();
        owner.RootDevice = new Device(owner, rootDevice.Identifier, rootDevice.Name, rootDevice.Class);
      }
      UpdateDeviceInternal(owner, rootDevice);
    }

    private void UpdateDeviceInternal(ISettingEventStorageBase owner, DriverDevice driverDevice)
    {
      // Snapshot of every current device keyed by class and identifier; ToDictionary throws if two
      // stored devices share both.
      Dictionary<DeviceKey, Device> oldDevices = Query.All<Device>().Where(d => d.Owner == owner)
        .ToDictionary(k => new DeviceKey { Class = k.Class, Identifier = k.Identifier }, k => k);
      // The recursion takes each matched device out of the dictionary, so the entries left
      // afterwards are the stale ones.
      UpdateDeviceInternal(owner, oldDevices, driverDevice, null);
      Session.Current.SaveChanges();
      // Indicator data of the stale devices is removed before the devices themselves.
      indicatorDataService.RemoveForDevices(oldDevices.Values.Select(x => x.Id).ToArray());
      Session.Current.Remove(oldDevices.Values);
      NotifyDriverIdentifierInvalidate(owner.DriverIdentifier);
    }

    private void UpdateDeviceInternal(ISettingEventStorageBase owner, Dictionary<DeviceKey, Device> oldDevices, DriverDevice driverDevice, Device parent)
    {
      DeviceKey   deviceKey = new DeviceKey { Class = driverDevice.Class, Identifier = driverDevice.Identifier };
      // A matched device is kept and renamed; an unmatched driver device becomes a new Device with
      // no parent device passed to the constructor.
      if (oldDevices.Remove(deviceKey, out Device oldDevice))
        oldDevice.Name = driverDevice.Name;
      else
        oldDevice = new Device(owner, null, driverDevice.Identifier, driverDevice.Name, driverDevice.Class);
      oldDevice.OwnerDevice = parent;
      List<DeviceAttribute> oldDeviceAttributes = oldDevice.Attributes.ToList();
      if (driverDevice.Attributes != null)
      {
        DeviceAttribute oldAttribute;
        foreach (Lanlafen.DORSANEX.Contracts.DeviceAttribute driverDeviceAttribute in driverDevice.Attributes.ToArray())
        {
          // A null attribute value is stored as an empty string, so null and "" compare equal.
          string newValue = driverDeviceAttribute.Value?.ToString() ?? string.Empty;
          // Stored attribute Name is matched against the driver's Description; SingleOrDefault
          // throws if two stored attributes share a name.
          oldAttribute = oldDeviceAttributes.SingleOrDefault(a => a.Name == driverDeviceAttribute.Description);
          if (oldAttribute != null)
          {
            if (oldAttribute.Value != newValue)
              oldAttribute.Value = newValue;
            // Dropping the match from the list leaves only attributes the driver no longer
            // reports, which are deleted below.
            oldDeviceAttributes.Remove(oldAttribute);
          }
          else
            new DeviceAttribute(oldDevice, driverDeviceAttribute.Description, newValue);
        }
      }
      Session.Current.Remove(oldDeviceAttributes);
      // Children are walked depth-first with the current device as their parent.
      if (driverDevice.Children != null)
        foreach (var d in driverDevice.Children.ToArray())
          UpdateDeviceInternal(owner, oldDevices, d, oldDevice);
    }

    private void NotifyDriverIdentifierInvalidate(Guid driverIdentifier)
    {
      var dto = new DriverIdentifierInvalidateActionDto {
        DriverIdentifier = driverIdentifier
      };
      structuralUnitNotifier.Register(dto);
    }

    public DeviceService(IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, IStructuralUnitNotifier structuralUnitNotifier, IIndicatorDataService indicatorDataService)
    {
      this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
      this.structuralUnitNotifier = structuralUnitNotifier;
      this.indicatorDataService = indicatorDataService;
    }
  }
}
