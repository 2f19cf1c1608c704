namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;

    /// <summary>
    /// Исключение, генерируемое при обращении к драйверу подключения оборудования по его индентификатору, если в базе не найдено соответствие ключа и типа драйвера
    /// </summary>
    public class DORSANEXEquipmentDriverNotSpecifiedException: BusinessException
    {

        #region Constructors

        /// <summary>
        /// Raised when no driver key and type match is found. The text is fixed English, and the
        /// overload with a name puts it in quotes.
        /// </summary>
        public DORSANEXEquipmentDriverNotSpecifiedException()
            : base("Driver for equipment not specified") { }

        public DORSANEXEquipmentDriverNotSpecifiedException(string equipmentName)
            : base("Driver for equipment '" + equipmentName + "' not specified") { }

        #endregion
    }
}
