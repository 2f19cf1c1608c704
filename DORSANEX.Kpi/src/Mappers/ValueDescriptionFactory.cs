/*
 * Builds and updates ValueDescription entities from their contract DTOs by copying the save flag,
 * name and content, and by resolving metadata. Metadata is matched by id against the ValueMetadata
 * stored in the session. When nothing matches, a new entity is built through the injected metadata
 * factory.
 */
namespace DORSANEX.Kpi.Mappers
{
  using System.Linq;
  using Core.DO.Context;
  using Core.DO.Repository;
  using Entities;

  public class ValueDescriptionFactory : EntityFactoryBase<ValueDescription, Contracts.ValueDescription>
  {
    private readonly IEntityFactory<ValueMetadata, Contracts.ValueMetadata> valueMetadataFactory;

    public override void Update(ValueDescription entity, Contracts.ValueDescription dto)
    {
      entity.Save = dto.Save;
      entity.Name = dto.Name;
      entity.Defenition = dto.Content;
      entity.Metadata = this.GetMetadata(dto.Metadata);
    }

    private ValueMetadata GetMetadata(Contracts.ValueMetadata metadata)
    {
      // A null metadata DTO gives a null id. If no stored metadata matches, the new entity is
      // built from ValueMetadata.Empty instead.
      long? metadataId = metadata?.Id;
      var result = this.Session.Query.All<ValueMetadata>().FirstOrDefault(m => m.Id == metadataId);

      if (result == null)
      {
        result = valueMetadataFactory.Build(metadata ?? Contracts.ValueMetadata.Empty);
      }

      return result;
    }

    protected override ValueDescription ConstructEntity(Contracts.ValueDescription dto)
    {
      // The entity is created bound to the factory's session, and no fields from the DTO are set
      // at this point.
      return new ValueDescription(this.Session);
    }

    protected override void InternalUpdate(ValueDescription entity, Contracts.ValueDescription dto, bool isCreation)
    {
      entity.Save = dto.Save;
      entity.Name = dto.Name;
      entity.Defenition = dto.Content;
      entity.Metadata = this.GetMetadata(dto.Metadata);
    }

    public ValueDescriptionFactory(IDatabaseContext databaseContext, IEntityFactory<ValueMetadata, Contracts.ValueMetadata> valueMetadataFactory) : base(databaseContext)
    {
      this.valueMetadataFactory = valueMetadataFactory;
    }
  }
}
