/*
 * Creates ValueMetadata entities in the factory's session. It copies the contract's general flag,
 * sort index, color, description and format onto them.
 */
namespace DORSANEX.Kpi.Mappers
{
  using Core.DO.Context;
  using Core.DO.Repository;
  using Entities;

  public class ValueMetadataFactory : EntityFactoryBase<ValueMetadata, Contracts.ValueMetadata>
  {
    protected override ValueMetadata ConstructEntity(Contracts.ValueMetadata dto)
    {
      return new ValueMetadata(this.Session);
    }

    protected override void InternalUpdate(ValueMetadata entity, Contracts.ValueMetadata dto, bool isCreation)
    {
      entity.IsGeneral = dto.IsGeneral;
      entity.SortIndex = dto.SortIndex;
      entity.Color = dto.Color;
      entity.Description = dto.Description;
      // A missing format defaults to "F2", the .NET numeric format for two decimal places.
      entity.Format = dto.Format ?? "F2";
    }

    public ValueMetadataFactory(IDatabaseContext databaseContext) : base(databaseContext)
    {
    }
  }
}
