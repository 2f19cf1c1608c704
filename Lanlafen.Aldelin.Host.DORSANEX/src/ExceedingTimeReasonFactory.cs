/*
 * Creates and updates overtime reason reference book entities for ReferenceBookEntityFactory. It
 * supplies a blank entity, validation of Name, Color and SortOrder, and the copying of fields. The
 * injected sort order getter is used only when a creation arrives without a SortOrder.
 */
using System.Text.RegularExpressions;

using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExceedingTimeReasonFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookReasonsOfOvertime, TDto>
    where TDto : IIdContainer, IExceedingTimeReasonInputModel, IExtraFieldsModel
  {
    private readonly ISortOrderGetter sortOrderGetter;
    /// <summary>
    /// Accepts exactly a '#' followed by six hex digits in either case. For example, #1A2b3C
    /// passes, while #FFF and 1A2B3C fail.
    /// </summary>
    private readonly Regex colorRegex = new("^#[0-9a-fA-F]{6}$");

    protected override ReferenceBookReasonsOfOvertime ConstructEntity(TDto dto) => new();

    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
      ValidateRequired(() => string.IsNullOrEmpty(dto.Color), "Color");
      // Comes after the required check and reports a malformed colour under the
      // incorrectColorFormat key.
      Validate(() => !colorRegex.IsMatch(dto.Color), "Color", "incorrectColorFormat");
      ValidateRequired(() => !dto.SortOrder.HasValue, "SortOrder");
    }

    protected override void InternalUpdate(ReferenceBookReasonsOfOvertime entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
      entity.Code = dto.Code;
      entity.Color = dto.Color;
      entity.IsAdditionalTime = dto.IsAdditionalTime;
      // A provided SortOrder overwrites the entity value on both update and creation. When it is
      // missing, an update keeps the current value.
      if (dto.SortOrder.HasValue)
        entity.SortOrder = dto.SortOrder.Value;

      if (isCreation)
      {
        if (!dto.SortOrder.HasValue)
          entity.SortOrder = sortOrderGetter.GetNextSortOrder<ReferenceBookReasonsOfOvertime>();
      }
    }

    public ExceedingTimeReasonFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder, ISortOrderGetter sortOrderGetter)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
      this.sortOrderGetter = sortOrderGetter;
    }
  }
}
