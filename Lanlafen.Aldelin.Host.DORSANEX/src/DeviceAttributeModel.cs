namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель атрибута устройств
    /// </summary>
    public class DeviceAttributeModel
    {
        /// <summary>
        /// Наименование атрибута
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Значение атрибута
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Конструктор модели атрибута устройства
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public DeviceAttributeModel(string name, string value)
        {
            // Both values are stored as given, including null.
            Name = name;
            Value = value;
        }
        /// <summary>
        /// Конструктор модели атрибута устройства
        /// </summary>
        /// <param name="deviceAttribute"></param>
        public DeviceAttributeModel(DeviceAttribute deviceAttribute)
        {
            // A null attribute throws NullReferenceException; no null check is made here.
            Name = deviceAttribute.Name;
            Value = deviceAttribute.Value;
        }
    }
}
