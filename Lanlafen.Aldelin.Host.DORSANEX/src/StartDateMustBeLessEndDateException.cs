/*
 * Defines a business exception for a period whose start date is not before its end date, using
 * localized text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class StartDateMustBeLessEndDateException : BusinessException
    {
        #region Constructors

        public StartDateMustBeLessEndDateException()
            : base(ResourceManager.GetString("startDateMustBeLessEndDateException"))
        {

        }

        #endregion
    }
}
