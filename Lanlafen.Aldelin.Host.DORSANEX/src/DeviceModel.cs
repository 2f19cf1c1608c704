/*
 * Holds a read-only snapshot of a Device's Id, Identifier, Class and Name, because the private
 * setters are assigned only in the constructor.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель устройства
    /// </summary>
    public class DeviceModel
    {
        public long Id { get; private set; }
        /// <summary>
        /// This is a separate int number, distinct from the long Id; it is copied unchanged.
        /// </summary>
        public int Identifier { get; private set; }
        public DriverDeviceClass Class { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Конструктор модели устройства
        /// </summary>
        /// <param name="device"></param>
        public DeviceModel(Device device)
        {
            Id = device.Id;
            Identifier = device.Identifier;
            Class = device.Class;
            Name = device.Name;
        }
    }
}
