/*
 * Defines exceptions for missing rights to equipment. The overloads format one resource key with a
 * name, an id, or no value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// The not-found base class means code catching BusinessObjectNotFoundException also handles
    /// these.
    /// </summary>
    public class HasNoRightsForEquipment: BusinessObjectNotFoundException
    {

        #region Constructors

        public HasNoRightsForEquipment(string name)
            : base(ResourceManager.GetString("hasNoRightsForEquipmentX", name))
        {

        }

        public HasNoRightsForEquipment(long id)
            : base(ResourceManager.GetString("hasNoRightsForEquipmentX", id))
        {

        }

        public HasNoRightsForEquipment()
            : base(ResourceManager.GetString("hasNoRightsForEquipmentX"))
        {

        }

        #endregion
    }
}
