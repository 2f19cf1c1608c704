using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Вспомогательный класс, содержащий функции для работы с драйвером.
    /// </summary>
    public static class DriverInfoHelper
    {
        /// <summary>
        /// Возвращает список номеров устройств, которые соответствуют указанному
        /// классу.
        /// </summary>
        /// <param name="driverInfo">Обрабатываемый экземпляр <see cref="DriverInfo"/>.</param>
        /// <param name="deviceClass">Значение <see cref="DriverDeviceClass"/>, определяющее класс устройства.</param>
        /// <returns>Номера устройств.</returns>
        public static IList<int> GetDeviceNumbers(DriverInfo driverInfo, DriverDeviceClass deviceClass)
        {
            // Results go into one shared list during the walk, so numbers come out in depth-first,
            // parent-before-children order.
            var deviceNumbers = new List<int>();
            RecursiveSearchNumbers(driverInfo.Root, deviceClass, deviceNumbers);
            return deviceNumbers;
        }

        private static void RecursiveSearchNumbers(DriverDevice driverDevice, DriverDeviceClass deviceClass, ICollection<int> deviceNumbers)
        {
            // A null root or null child ends that branch quietly, so a driver with no root yields
            // an empty list.
            if (driverDevice == null)
            {
                return;
            }

            // A matching device is recorded and its children are still searched, so nested devices
            // of the same class are all returned.
            if (driverDevice.Class == deviceClass)
            {
                deviceNumbers.Add(driverDevice.Identifier);
            }

            // Null Children means a leaf; an empty collection ends the same way.
            if (driverDevice.Children == null)
            {
                return;
            }

            foreach (var child in driverDevice.Children)
            {
                RecursiveSearchNumbers(child, deviceClass, deviceNumbers);
            }
        }
    }
}
