/*
 * Creates and updates product-type reference-book entities through the ReferenceBookEntityFactory
 * hooks: a blank entity from ConstructEntity, a required name from Validate, and the name set by
 * InternalUpdate inside SetLocalizableFields.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProductTypeFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfProductType, TDto>
    where TDto: IIdContainer, IProductTypeInputModel, IExtraFieldsModel
  {
    /// <inheritdoc />
    protected override ReferenceBookOfProductType ConstructEntity(TDto dto) =>
      new ReferenceBookOfProductType();

    /// <inheritdoc />
    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    /// <inheritdoc />
    protected override void InternalUpdate(ReferenceBookOfProductType entity, TDto dto, bool isCreation)
    {
      // The assignment is handed over as a delegate along with isCreation, so whether and when it
      // runs is decided by SetLocalizableFields.
      SetLocalizableFields(() =>
      {
        entity.Name = dto.Name;
      }, isCreation);
    }

    /// <inheritdoc />
    public ProductTypeFactory(
      IDatabaseContext databaseContext,
      IExtraFieldsService extraFieldsService,
      IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
