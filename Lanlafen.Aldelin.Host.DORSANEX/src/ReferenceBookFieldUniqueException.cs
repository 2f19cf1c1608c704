/*
 * Represents a uniqueness violation on a reference-book field. Build turns the field and the type
 * T into their captions and translates them into the message.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Localization;
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookFieldUniqueException : BusinessException
    {
        public ReferenceBookFieldUniqueException(string message) : base(message)
        {
        }

        public static ReferenceBookFieldUniqueException Build<T>(ILocalizationService localizer, ITitleService titleService, string fieldTitle) where T: ReferenceBookBase
        {
            // Two captions are needed, the field's caption on T and T's own caption, and both are
            // passed to the translation.
            var fieldName = titleService.GetCaption(typeof(T), fieldTitle);

            return new ReferenceBookFieldUniqueException(localizer.Translate("FieldXOfReferenceBookYMustBeUnique",
                fieldName, titleService.GetCaption(typeof(T))));
        }
    }
}
