using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Сервис работы с устройствами </summary>
    public interface IChannelDeviceService
    {
        /// <summary>  Сбор данных об устройстве для указанного канала драйвера. </summary>
        ChannelDeviceDto GetChannelDeviceInfo(Guid driverId, int chanelNumber);

        /// <summary> Задает информацию об устройстве для канала драйвера. </summary>
        void SetChannelDeviceInfo(ChannelDeviceDto dto, string userSid);
    }
}
