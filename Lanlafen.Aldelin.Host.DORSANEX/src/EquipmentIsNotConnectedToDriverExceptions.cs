/*
 * Defines a business exception for equipment that has no driver connection. Both constructors
 * format the same resource key with the equipment's name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class EquipmentIsNotConnectedToDriverExceptions: BusinessException
    {
        #region Constructors

        /// <summary>
        /// Reads equipment.Name, so a null equipment throws before the exception is built.
        /// </summary>
        public EquipmentIsNotConnectedToDriverExceptions(Equipment equipment)
            : base(ResourceManager.GetString("equipment0IsNotConnectedToDriver", equipment.Name)) { }

        public EquipmentIsNotConnectedToDriverExceptions(string equipmentName)
            : base(ResourceManager.GetString("equipment0IsNotConnectedToDriver", equipmentName)) { }

        #endregion
    }
}
