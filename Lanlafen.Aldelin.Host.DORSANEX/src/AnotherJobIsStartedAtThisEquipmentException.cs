/*
 * Defines a business exception for equipment that already has another started job; its message
 * comes from the "anotherJobIsStartedAtThisEquipment" resource.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class AnotherJobIsStartedAtThisEquipmentException: BusinessException
    {

        #region Constructors

        public AnotherJobIsStartedAtThisEquipmentException()
            : base(ResourceManager.GetString("anotherJobIsStartedAtThisEquipment"))
        {
        }

        #endregion
    }
}
