/*
 * Builds RepositoryException instances whose message is the translated text for a resource key,
 * one space, then the field title; the type argument does not affect the message. BuildRequired
 * fixes the key to "requiredFieldIsEmpty".
 */
using DORSANEX.Core.Localization;

namespace DORSANEX.Core.DO.Repository
{
    public class CoreRepositoryExceptionBuilder : IRepositoryExceptionBuilder
    {
        private readonly ILocalizationService<LocalizationResources> localization;

        public RepositoryException BuildRequired<T>(string fieldTitle)
        {
            return this.Build<T>(fieldTitle, "requiredFieldIsEmpty");
        }
        public RepositoryException Build<T>(string fieldTitle, string resourceKey)
        {
            return new RepositoryException(localization.Translate(resourceKey) + " " + fieldTitle);
        }

        public CoreRepositoryExceptionBuilder(ILocalizationService<LocalizationResources> localization)
        {
            this.localization = localization;
        }
    }
}
