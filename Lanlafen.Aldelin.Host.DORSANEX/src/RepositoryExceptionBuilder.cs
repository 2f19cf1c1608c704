/*
 * Builds repository exceptions whose message is a translated resource text filled with the field's
 * caption and the entity type's caption.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class RepositoryExceptionBuilder : IRepositoryExceptionBuilder
    {
        private readonly ILocalizationService localizationService;
        private readonly ITitleService titleService;

        public RepositoryException BuildRequired<T>(string fieldTitle)
        {
            // A required-field error is an ordinary Build call with a fixed resource key.
            return Build<T>(fieldTitle, "requiredFieldXIsEmpty");
        }

        public RepositoryException Build<T>(string fieldTitle, string resourceKey)
        {
            var translatedFieldTitle = titleService.GetCaption(typeof(T), fieldTitle);

            return new RepositoryException(
                localizationService.Translate(resourceKey, translatedFieldTitle, titleService.GetCaption(typeof(T))));
        }

        public RepositoryExceptionBuilder(ILocalizationService localizationService, ITitleService titleService)
        {
            this.localizationService = localizationService;
            this.titleService = titleService;
        }
    }
}
