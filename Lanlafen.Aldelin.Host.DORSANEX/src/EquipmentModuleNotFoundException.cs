/*
 * Defines a not-found exception for a missing equipment module, using the localized
 * "equipmentModuleNotFound" resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class EquipmentModuleNotFoundException: BusinessObjectNotFoundException
    {

        #region Constructors

        public EquipmentModuleNotFoundException()
            : base(ResourceManager.GetString("equipmentModuleNotFound"))
        {

        }

        #endregion
    }
}
