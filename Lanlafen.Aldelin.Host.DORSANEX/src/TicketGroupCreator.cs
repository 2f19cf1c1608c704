/*
 * Fills TicketGroup fields from reference-book record fields by name (Name, Index and Icon) and
 * ignores any other name.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TicketGroupCreator : ReferenceBookCreator<TicketGroup>
  {
    public TicketGroupCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }

    protected override void FillField(TicketGroup referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
    {
      switch (model.Name)
      {
        case nameof(TicketGroup.Name):
          if (isEntityNewCreated)
          {
            LocalizationManager.ExecuteForSupportedLanguages(() => { referenceBookEntity.Name = model.Value.ToString(); });
          }
          else
          {
            referenceBookEntity.Name = model.Value.ToString();
          }
          break;
        case nameof(TicketGroup.Index):
          // Index keeps its old value when the text is not an integer: "12" sets 12 and "twelve"
          // changes nothing. A null Value throws at ToString.
          if (int.TryParse(model.Value.ToString(), out int index))
          {
            referenceBookEntity.Index = index;
          }
          break;
        case nameof(TicketGroup.Icon):
          // Icon accepts a null Value and stores null.
          referenceBookEntity.Icon = model.Value?.ToString();
          break;
      }
    }
  }
}
