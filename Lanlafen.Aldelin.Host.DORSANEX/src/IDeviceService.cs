using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис для управления устройствами сдо.
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// Метод предназначен для удаления всех устройств сдо.
        /// </summary>
        /// <param name="owner">
        /// Owner.
        /// </param>
        void RemoveAllDevices(ISettingEventStorageBase owner);

        /// <summary>
        /// Обновление устройств.
        /// </summary>
        /// <param name="owner">Владелец.</param>
        void UpdateDevices(ISettingEventStorageBase owner);

        /// <summary>
        /// Обновление устройств.
        /// </summary>
        /// <param name="owner">Владелец.</param>
        /// <param name="rootDevice">Драйвер.</param>
        void UpdateDevices(ISettingEventStorageBase owner, DriverDevice rootDevice);
    }
}
