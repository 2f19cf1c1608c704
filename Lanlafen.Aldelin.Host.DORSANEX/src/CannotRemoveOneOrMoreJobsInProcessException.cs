/*
 * Defines a business exception for a removal that includes jobs still in process; its message is
 * fixed localized resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class CannotRemoveOneOrMoreJobsInProcessException: BusinessException
    {

        #region Constructors

        public CannotRemoveOneOrMoreJobsInProcessException()
            : base(ResourceManager.GetString("cannotRemoveOneOrMoreJobsInProcess"))
        {

        }

        #endregion
    }
}
