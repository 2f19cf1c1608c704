/*
 * Defines a business exception that requires an open personal shift before an action on a job,
 * using localized text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class PersonalShiftMustBeOpenedException : BusinessException
    {
        #region Constructors

        public PersonalShiftMustBeOpenedException()
            : base(ResourceManager.GetString("personalShiftMustBeOpenedToPerformActionOnJob"))
        {

        }

        #endregion
    }
}
