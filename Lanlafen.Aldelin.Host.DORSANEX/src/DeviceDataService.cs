/*
 * Builds flat DeviceModel arrays from device trees loaded through Query, either by climbing the
 * owner chain or by descending through children, and lists the channel identifiers and names under
 * an owner. The upward walks collect each ancestor together with its non-channel children. The
 * downward walks are recursive depth-first, with each node before its subtree. A null argument
 * yields an empty array instead of an exception.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DeviceDataService : IDeviceDataService
{
    public DeviceModel[] GetAllParentDevicesWithoutChannels(Device device = null)
    {
        var result = new List<DeviceModel>();
        if (device == null)
            return result.ToArray();

        // The walk starts at the owner, not the device itself, so the device appears only as a
        // non-channel child of its owner. Example: chain A owns B owns D gives B, B's non-channel
        // children (D among them), then A and A's non-channel children (B again).
        var parent = device.OwnerDevice;
        while (parent != null)
        {
            result.Add(new DeviceModel(parent));

            // With sibling controls
            foreach (var child in parent.Children)
                if (child.Class != DriverDeviceClass.Channel)
                    result.Add(new DeviceModel(child));

            parent = parent.OwnerDevice;
        }

        return result.ToArray();
    }

    public DeviceModel[] GetAllParentDevicesWithoutChannels(DeviceModel deviceModel = null)
    {
        var result = new List<DeviceModel>();
        
        if (deviceModel == null)
            return result.ToArray();
        
        // Loads the stored device by the model's id, so the same owner walk as the Device overload
        // can run on it.
        var device = Query.Single<Device>(deviceModel.Id);
        
        var parent = device.OwnerDevice;
        while (parent != null)
        {
            result.Add(new DeviceModel(parent));

            // With sibling controls
            foreach (var child in parent.Children)
                if (child.Class != DriverDeviceClass.Channel)
                    result.Add(new DeviceModel(child));

            parent = parent.OwnerDevice;
        }

        return result.ToArray();
    }

    public IEnumerable<int> GetChannels(Guid driverIdentifier) =>
        Query.All<Equipment>().FirstOrDefault(c => c.DriverIdentifier == driverIdentifier) is { } device
            ? GetChannels(device.Id)
            : [];

    public IEnumerable<int> GetChannels(long ownerId)
    {
        var mainChannel = GetDefaultChannel(ownerId);
        return Query.All<Device>()
            .Where(e => e.Owner.Id == ownerId && e.Class == DriverDeviceClass.Channel)
            .Select(e => e.Identifier)
            .OrderBy(n => n != mainChannel)
            .ThenBy(n => n)
            .ToList();
    }

    public int GetDefaultChannel(long ownerId) => Query.Single<ISettingEventStorageBase>(ownerId).MainChannel;

    public Dictionary<int, string> GetChannelsWithNames(long ownerId) =>
        Query.All<Device>()
            .Where(e => e.Owner.Id == ownerId && e.Class == DriverDeviceClass.Channel)
            .ToDictionary(e => e.Identifier, e => e.Name);

    /// <summary>
    /// Each device is added before the results for its children, which follow in Children order, so
    /// the root is always first.
    /// </summary>
    public DeviceModel[] GetListOfDevices(Device device = null)
    {
        var result = new List<DeviceModel>();
        if (device == null)
            return result.ToArray();

        result.Add(new DeviceModel(device));
        foreach (var child in device.Children)
            result.AddRange(GetListOfDevices(child));

        return result.ToArray();
    }

    public DeviceModel[] GetDevices(DeviceModel device = null)
    {
        var result = new List<DeviceModel>();
        
        if (device == null)
            return result.ToArray();
        
        result.Add(device);

        // Children are found by querying for the owner id rather than through navigation, which
        // means one query for each node visited.
        var children = Query.All<Device>()
            .Where(d => d.OwnerDevice.Id == device.Id)
            .Select(d => new DeviceModel(d))
            .ToArray();

        foreach (var deviceModel in children)
            result.AddRange(GetDevices(deviceModel));
        
        return result.ToArray();
    }

    public DeviceModel[] GetEquipmentDevices(long equipmentId)
    {
        var result = new List<DeviceModel>();

        var equipment = Query.SingleOrDefault<Equipment>(equipmentId);
        // A missing equipment record and a missing root device both lead to an empty array.
        var rootDevice = equipment?.RootDevice == null ? null : new DeviceModel(equipment.RootDevice);
        
        if (rootDevice != null)
            result.AddRange(GetDevices(rootDevice));

        return result.ToArray();
    }
}
