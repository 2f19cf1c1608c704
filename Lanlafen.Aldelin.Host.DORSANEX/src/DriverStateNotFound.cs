/*
 * Defines a not-found exception for a driver state on a specific device.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.DORSANEX.Contracts;
    using Lanlafen.Aldelin.Host.Base;
    using Lanlafen.Aldelin.Host.Security;

    public class DriverStateNotFound: BusinessObjectNotFoundException
    {
        /// <summary>
        /// The state name, the device class display name, the device number and a preformatted list
        /// of possible devices fill four placeholders, in that order.
        /// </summary>
        public DriverStateNotFound(string stateName, DriverDeviceClass deviceClass, int deviceNumber, string possibleDevices)
            : base(ResourceManager.GetString("driverStateODeviceXNumberYNotFoundWithPossibleDevicesZ", stateName, deviceClass.GetName(), deviceNumber, possibleDevices))
        {

        }
    }
}
