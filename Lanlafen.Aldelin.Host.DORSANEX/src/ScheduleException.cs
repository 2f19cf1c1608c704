namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using global::DORSANEX.Core.Localization;

    /// <summary>
    /// A schedule or schedule template that can't be used; the message is the localized text of the
    /// key with the given values.
    /// </summary>
    public class ScheduleException : BusinessException
    {
        public ScheduleException(ILocalizationService localization, string key, params object[] parameters)
            : base(localization.Translate(key, parameters))
        {
        }
    }
}
