/*
 * Maps device numbers to device names for one device class; adding a device whose number already
 * exists replaces its name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;


public class SignalDeviceInfo
{
    public Dictionary<int, string> NameByNumbers { get; private set; }

    public SignalDeviceInfo()
    {
        this.NameByNumbers = new Dictionary<int, string>();
    }

    public void Add(Device device)
    {
        this.NameByNumbers[device.Identifier] = device.Name;
    }
}
