/*
 * Fills a TicketType from reference-book record fields by name (name, color, icon, ticket source
 * and index) and ignores any other name.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TicketTypeCreator : ReferenceBookCreator<TicketType>
  {
    public TicketTypeCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }

    protected override void FillField(TicketType referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
    {
      switch (model.Name)
      {
        case nameof(TicketType.Name):
          if (isEntityNewCreated)
          {
            LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Name = model.Value.ToString(); });
          }
          else
          {
            referenceBookEntity.Name = model.Value.ToString();
          }

          break;
        case nameof(TicketType.Color):
          // Color and Icon accept a null Value and store null, while Name and Index need a
          // non-null Value because ToString is called on it.
          referenceBookEntity.Color = model.Value?.ToString();
          break;
        case nameof(TicketType.Icon):
          referenceBookEntity.Icon = model.Value?.ToString();
          break;
        case nameof(TicketType.TicketSource):
          referenceBookEntity.TicketSource = GetEntityValue<TicketSource>(model.FieldTypeModel);
          break;
        case nameof(TicketType.Index):
          // Text that is not an integer leaves Index unchanged, so "3" sets 3 while an empty
          // string keeps the old index.
          if (int.TryParse(model.Value.ToString(), out int index))
          {
            referenceBookEntity.Index = index;
          }
          break;
      }
    }
  }
}
