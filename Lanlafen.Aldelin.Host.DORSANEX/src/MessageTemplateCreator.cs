/*
 * Copies submitted field values onto a MessageTemplate entity, choosing the target property by
 * field name. The base creator validates the request, then calls FillField for each field that the
 * extra field service does not take, and says whether the entity was just created. Text fields are
 * written for all supported languages on creation and only once on update. PreferredTransport is
 * parsed into the transport enum.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Messenger.Client.Models;
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Derives from ReferenceBookCreator rather than OrderedReferenceBookCreator, so message
    /// templates have no SortOrder handling and no automatic slot placement.
    /// </summary>
    public class MessageTemplateCreator : ReferenceBookCreator<MessageTemplate>
    {
        /// <summary>
        /// Text fields of a new record are written once for each supported language so that every
        /// localization starts with the same value; an edit only changes the current language.
        /// </summary>
        protected override void FillField(MessageTemplate referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            // Field names must equal the property names exactly, since each case uses nameof. The
            // switch has no default branch, so an unmatched name is ignored without error.
            switch (model.Name)
            {
                case nameof(MessageTemplate.Name):
                    if (isEntityNewCreated)
                    {
                        LocalizationManager.ExecuteForSupportedLanguages(() =>
                        {
                            // Name is read without a null check, so a null value throws here.
                            referenceBookEntity.Name = model.Value.ToString();
                        });
                    }
                    else
                    {
                        referenceBookEntity.Name = model.Value.ToString();
                    }
                    break;
                case nameof(MessageTemplate.Description):
                    if (isEntityNewCreated)
                    {
                        // Unlike Name, a null Description is accepted and stored as null in every
                        // language on creation.
                        LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Description = model.Value?.ToString(); });
                    }
                    else
                    {
                        referenceBookEntity.Description = model.Value?.ToString();
                    }
                    break;
                case nameof(MessageTemplate.Subject):
                    if (isEntityNewCreated)
                    {
                        // Subject and Body follow the same rule as Description, so a missing value
                        // clears the text.
                        LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Subject = model.Value?.ToString(); });
                    }
                    else
                    {
                        referenceBookEntity.Subject = model.Value?.ToString();
                    }
                    break;
                case nameof(MessageTemplate.Body):
                    if (isEntityNewCreated)
                    {
                        LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Body = model.Value?.ToString(); });
                    }
                    else
                    {
                        referenceBookEntity.Body = model.Value?.ToString();
                    }
                    break;
                case nameof(MessageTemplate.PreferredTransport):
                    // A missing transport falls back to Unknown (none preferred); an unknown name makes Enum.Parse
                    // throw.
                    referenceBookEntity.PreferredTransport = model.Value != null
                        ? (MessageTransportType)Enum.Parse(typeof(MessageTransportType), model.Value.ToString())
                        : MessageTransportType.Unknown;
                    break;

            }
        }

        /// <summary>
        /// The service is passed to the base creator, which offers it every field name that is not
        /// a property of MessageTemplate before FillField sees it.
        /// </summary>
        public MessageTemplateCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
