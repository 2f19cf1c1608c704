/*
 * Fills a TicketNotification from reference-book record fields by name. It sets a localized name,
 * replaces the sets of ticket filters and users, resolves four message templates as single
 * entities and parses the ticket stage from text. Unlisted names are ignored.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TicketNotificationCreator : ReferenceBookCreator<TicketNotification>
  {
    public TicketNotificationCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }

    protected override void FillField(TicketNotification referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
    {
      switch (model.Name)
      {
        case nameof(TicketNotification.Name):
          if (isEntityNewCreated)
          {
            LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Name = model.Value.ToString(); });
          }
          else
          {
            referenceBookEntity.Name = model.Value.ToString();
          }

          break;
        case nameof(TicketNotification.TicketFilters):
          var ticketFilters = GetEntitySetValues<TicketFilter>(model.FieldTypeModel);
          // Ticket filters, and users below, are replaced wholesale: the existing set is cleared
          // before the resolved values are added.
          referenceBookEntity.TicketFilters.Clear();
          referenceBookEntity.TicketFilters.AddRange(ticketFilters);
          break;
        case nameof(TicketNotification.SmsTemplate):
          // GetEntityValue resolves each channel's template separately, so the SMS, email, web and
          // Telegram templates can differ and can be set one at a time.
          referenceBookEntity.SmsTemplate = GetEntityValue<MessageTemplate>(model.FieldTypeModel);
          break;
        case nameof(TicketNotification.EmailTemplate):
          referenceBookEntity.EmailTemplate = GetEntityValue<MessageTemplate>(model.FieldTypeModel);
          break;
        case nameof(TicketNotification.WebNotificationTemplate):
          referenceBookEntity.WebNotificationTemplate = GetEntityValue<MessageTemplate>(model.FieldTypeModel);
          break;
        case nameof(TicketNotification.TelegramTemplate):
          referenceBookEntity.TelegramTemplate = GetEntityValue<MessageTemplate>(model.FieldTypeModel);
          break;
        case nameof(TicketNotification.Users):
          var users = GetEntitySetValues<DorsanexUser>(model.FieldTypeModel);
          referenceBookEntity.Users.Clear();
          referenceBookEntity.Users.AddRange(users);
          break;
        case nameof(TicketNotification.TicketStage):
          // A null Value clears the stage. Any other value is parsed with Enum.Parse, which is
          // case-sensitive, also accepts numeric text and throws ArgumentException for an unknown
          // name.
          referenceBookEntity.TicketStage = model.Value == null ? null : (TicketStageType)Enum.Parse(typeof(TicketStageType), model.Value.ToString());
          break;
      }
    }
  }
}
