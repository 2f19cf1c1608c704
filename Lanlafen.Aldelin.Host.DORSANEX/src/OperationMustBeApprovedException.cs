/*
 * Defines a business exception whose message is fixed Russian text saying the operation must be
 * confirmed; no resource lookup is made.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class OperationMustBeApprovedException: BusinessException
    {

        #region Constructors

        public OperationMustBeApprovedException()
            : base("Операция должна быть подтверждена.")
        {
        }

        #endregion
    }
}
