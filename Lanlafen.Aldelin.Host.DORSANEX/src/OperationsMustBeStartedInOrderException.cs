/*
 * Defines a business exception with fixed Russian text saying a job cannot be started out of
 * order; the text is not localized.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class OperationsMustBeStartedInOrderException: BusinessException
    {

        #region Constructors

        public OperationsMustBeStartedInOrderException()
            : base("Невозможно запустить задание не по порядку.")
        {
        }

        #endregion
    }
}
