/*
 * Groups devices by their Class into one SignalDeviceInfo per class, and keeps a default channel
 * number that is fixed at construction.
 */
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalDeviceInfos
{
    public Dictionary<DriverDeviceClass, SignalDeviceInfo> ClassInfos { get; private set; }
    public int DefaultChannel { get; private set; }

    public SignalDeviceInfos(int defaultChannel)
    {
        ClassInfos = new Dictionary<DriverDeviceClass, SignalDeviceInfo>();
        DefaultChannel = defaultChannel;
    }

    public void Add(Device device)
    {
        // A null device is ignored without error.
        if (device == null)
            return;

        //Обновляем информацию о доступных измерениях.
        if (!ClassInfos.ContainsKey(device.Class))
            ClassInfos[device.Class] = new SignalDeviceInfo();

        // The first device of a class creates the entry for that class, and later devices are
        // added to that same entry.
        ClassInfos[device.Class].Add(device);
    }
}
