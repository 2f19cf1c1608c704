/*
 * Copies a driver device's name, number and class, keeping the class both as a value and as its
 * name.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverDeviceModel
    {
        public string Name { get; set; }
        public string Class { get; set; }
        public DriverDeviceClass DeviceClass { get; set; }
        public int DeviceNumber { get; set; }
        public DriverDeviceModel(DriverDevice driverDevice)
        {
            Name = driverDevice.Name;
            // GetName gives the text form for display, and DeviceClass below keeps the value for
            // comparison.
            Class = driverDevice.Class.GetName();
            DeviceClass = driverDevice.Class;
            DeviceNumber = driverDevice.Identifier;
        }
    }
}
