/*
 * Holds one work center's id, default channel and device names grouped by device class.
 * RuleSuitabilityChecker resolves a name by class and then by device number, and compares the
 * default channel for "Default" rules.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using global::Lanlafen.DORSANEX.Contracts;

public class SignalDeviceInfoCollection
{
    public long WorkCenterId { get; private set; }
    public int DefaultChannel { get; private set; }
    public Dictionary<DriverDeviceClass, SignalDeviceInfo> ItemByClass { get; private set; }

    public SignalDeviceInfoCollection(long workCenterId, int defaultChannel)
    {
        this.WorkCenterId = workCenterId;
        this.DefaultChannel = defaultChannel;
        this.ItemByClass = new Dictionary<DriverDeviceClass, SignalDeviceInfo>();
    }

    public void Add(Device? device)
    {
        if (device == null)
        {
            return;
        }

        // The first device of a class creates that class's map; null devices are ignored.
        if (!this.ItemByClass.TryGetValue(device.Class, out var deviceInfo))
        {
            deviceInfo = new SignalDeviceInfo();
            this.ItemByClass[device.Class] = deviceInfo;
        }
        deviceInfo.Add(device);
    }
}
