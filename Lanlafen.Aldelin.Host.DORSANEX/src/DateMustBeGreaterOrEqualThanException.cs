/*
 * Defines a business exception stating the minimum allowed date.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class DateMustBeGreaterOrEqualThanException: BusinessException
    {

        #region Constructors

        /// <summary>
        /// The date is formatted as day.month.year with hours and minutes on a 24-hour clock, so
        /// the offset and seconds are dropped from the message.
        /// </summary>
        public DateMustBeGreaterOrEqualThanException(DateTimeOffset minDate)
            : base(ResourceManager.GetString("dateMustBeGreaterOrEqualThanException", minDate.ToString("dd.MM.yyyy HH:mm")))
        {

        }

        #endregion
    }
}
