/*
 * Fills a TicketSource from reference-book record fields by name: the name, localized when the
 * entity is new, and its single TicketGroup resolved through GetEntityValue. Other names are
 * ignored.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TicketSourceCreator : ReferenceBookCreator<TicketSource>
  {
    public TicketSourceCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }

    protected override void FillField(TicketSource referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
    {
      switch (model.Name)
      {
        case nameof(TicketSource.Name):
          if (isEntityNewCreated)
          {
            LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Name = model.Value.ToString(); });
          }
          else
          {
            referenceBookEntity.Name = model.Value.ToString();
          }

          break;
        case nameof(TicketSource.TicketGroup):
          // The group is a single reference and is overwritten by whatever GetEntityValue resolves
          // from the field's type model.
          referenceBookEntity.TicketGroup = GetEntityValue<TicketGroup>(model.FieldTypeModel);
          break;
      }
    }
  }
}
