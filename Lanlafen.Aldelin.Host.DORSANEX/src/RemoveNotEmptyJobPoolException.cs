/*
 * Defines a business exception that refuses to remove a job pool still holding jobs, using
 * localized text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class RemoveNotEmptyJobPoolException: BusinessException
    {

        #region Constructors

        public RemoveNotEmptyJobPoolException()
            : base(ResourceManager.GetString("cantRemoveNotEmptyJobPool"))
        {

        }

        #endregion
    }
}
