/*
 * Declares device lookups. Parent devices without channels come from either a Device or a
 * DeviceModel. Channel numbers come by driver Guid or owner id, and channel names and the default
 * channel by owner id. Device arrays come by device or by equipment id.
 */
using System;
using System.Collections.Generic;

using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDeviceDataService
    {
        DeviceModel[] GetAllParentDevicesWithoutChannels(Device device);

        DeviceModel[] GetAllParentDevicesWithoutChannels(DeviceModel device);

        IEnumerable<int> GetChannels(Guid driverIdentifier);

        IEnumerable<int> GetChannels(long ownerId);

        Dictionary<int, string> GetChannelsWithNames(long ownerId);

        int GetDefaultChannel(long ownerId);

        DeviceModel[] GetDevices(DeviceModel device);

        DeviceModel[] GetEquipmentDevices(long equipmentId);

        DeviceModel[] GetListOfDevices(Device device);
    }
}
