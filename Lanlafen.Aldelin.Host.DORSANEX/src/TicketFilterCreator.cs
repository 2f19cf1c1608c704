/*
 * Copies one reference-book record field into a TicketFilter, chosen by the field's name: the name
 * as text and four entity sets, namely ticket groups, equipment, ticket sources and ticket types.
 * Field names not listed in the switch are ignored.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TicketFilterCreator : ReferenceBookCreator<TicketFilter>
  {
    public TicketFilterCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }

    protected override void FillField(TicketFilter referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
    {
      switch (model.Name)
      {
        case nameof(TicketFilter.Name):
          // A new entity gets its name through LocalizationManager.ExecuteForSupportedLanguages,
          // while an existing one gets a single assignment. Value must be non-null here because
          // ToString is called on it.
          if (isEntityNewCreated)
          {
            LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Name = model.Value.ToString(); });
          }
          else
          {
            referenceBookEntity.Name = model.Value.ToString();
          }

          break;
        case nameof(TicketFilter.TicketGroups):
          var ticketGroups = GetEntitySetValues<TicketGroup>(model.FieldTypeModel);
          // Each set is replaced, not merged: Clear runs before AddRange, so an empty value list
          // leaves the set empty. The three cases below follow the same rule.
          referenceBookEntity.TicketGroups.Clear();
          referenceBookEntity.TicketGroups.AddRange(ticketGroups);
          break;
        case nameof(TicketFilter.Equipment):
          var equipment = GetEntitySetValues<Equipment>(model.FieldTypeModel);
          referenceBookEntity.Equipment.Clear();
          referenceBookEntity.Equipment.AddRange(equipment);
          break;
        case nameof(TicketFilter.TicketSources):
          var ticketSources = GetEntitySetValues<TicketSource>(model.FieldTypeModel);
          referenceBookEntity.TicketSources.Clear();
          referenceBookEntity.TicketSources.AddRange(ticketSources);
          break;
        case nameof(TicketFilter.TicketTypes):
          var ticketTypes = GetEntitySetValues<TicketType>(model.FieldTypeModel);
          referenceBookEntity.TicketTypes.Clear();
          referenceBookEntity.TicketTypes.AddRange(ticketTypes);
          break;
      }
    }
  }
}
