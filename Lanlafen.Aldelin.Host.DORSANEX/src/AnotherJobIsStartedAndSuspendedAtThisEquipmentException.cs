/*
 * Defines a business exception raised when another job is started and suspended at this equipment;
 * its message is the localized resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class AnotherJobIsStartedAndSuspendedAtThisEquipmentException: BusinessException
    {

        #region Constructors

        public AnotherJobIsStartedAndSuspendedAtThisEquipmentException()
            : base(ResourceManager.GetString("anotherJobIsStartedAndSuspendedAtThisEquipmentException"))
        {
        }

        #endregion
    }
}
