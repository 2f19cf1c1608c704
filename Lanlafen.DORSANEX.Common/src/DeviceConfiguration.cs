/*
 * Pairs a main channel number with the root of the device configuration tree, both fixed at
 * construction.
 */
namespace Lanlafen.DORSANEX.Common
{
    public class DeviceConfiguration
    {
        public int MainChannel { get; }
        public IDeviceConfigurationBase RootDevice { get; }

        public DeviceConfiguration(int mainChannel, IDeviceConfigurationBase rootDevice)
        {
            MainChannel = mainChannel;
            RootDevice = rootDevice;
        }
    }
}
