/*
 * Defines not-found exceptions for equipment. Each of the three overloads picks a different
 * resource key.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class EquipmentNotFoundException: BusinessObjectNotFoundException
    {
        #region Constructors

        /// <summary>
        /// Uses the "equipmentXNotFound" key with the equipment name.
        /// </summary>
        public EquipmentNotFoundException(string name)
            : base(ResourceManager.GetString("equipmentXNotFound", name))
        {

        }

        /// <summary>
        /// Uses the separate "equipmentIdXNotFound" key with the numeric id.
        /// </summary>
        public EquipmentNotFoundException(long id)
            : base(ResourceManager.GetString("equipmentIdXNotFound", id))
        {

        }

        public EquipmentNotFoundException()
            : base(ResourceManager.GetString("equipmentNotFound"))
        {

        }

        #endregion
    }
}
