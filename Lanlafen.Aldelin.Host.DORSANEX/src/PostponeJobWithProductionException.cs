/*
 * Defines a business exception that refuses to postpone a job that has production; its message is
 * localized resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class PostponeJobWithProductionException: BusinessException
    {

        #region Constructors

        public PostponeJobWithProductionException()

            : base(ResourceManager.GetString("cannotPostponeJobWithProduction"))
        {

        }

        #endregion
    }
}
