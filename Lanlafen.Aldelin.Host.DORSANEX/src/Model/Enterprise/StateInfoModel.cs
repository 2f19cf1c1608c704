namespace Lanlafen.Aldelin.Host.DORSANEX.Model.Enterprise
{
    /// <summary>
    /// Описатель текущего состояния сущности
    /// </summary>
    public class StateInfoModel
    {
        /// <summary>
        /// Код текущего состояния
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// Имя устройства
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Идентификатор устройства
        /// </summary>
        public long DeviceId { get; set; }

        /// <summary>
        /// Номер устройства
        /// </summary>
        public int DeviceNumber { get; set; }

        /// <summary>
        /// Fills every field in one call; no argument is checked.
        /// </summary>
        public StateInfoModel(string stateName, string deviceName, long deviceId, int deviceNumber)
        {
            StateName = stateName;
            DeviceName = deviceName;
            DeviceId = deviceId;
            DeviceNumber = deviceNumber;
        }
    }
}
