/*
 * Maps a BasicValueDescription contract onto a ValueDescription entity. ConstructEntity creates a
 * bare entity bound to the factory's Session, and InternalUpdate copies the name, content, save
 * flag and polling interval onto it and then attaches metadata. Metadata is resolved by
 * GetMetadata, which reuses a stored ValueMetadata with the contract's id or builds a new one
 * through the injected metadata factory.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Entities;
using System.Linq;

namespace DORSANEX.Kpi.Mappers
{
    public class BasicValueDescriptionFactory : EntityFactoryBase<Entities.ValueDescription, Contracts.BasicValueDescription>
    {
        private readonly IEntityFactory<Entities.ValueMetadata, Contracts.ValueMetadata> metadataFactory;

        /// <summary>
        /// When no stored metadata has the contract's id, a new entity is built from the contract,
        /// or from ValueMetadata.Empty when the contract is null, so the result is never null.
        /// </summary>
        private Entities.ValueMetadata GetMetadata(Contracts.ValueMetadata metadata)
        {
            long? metadataId = metadata?.Id;
            var metadataEntity = Session.Query.All<Entities.ValueMetadata>()
                .FirstOrDefault(m => m.Id == metadataId);
            return metadataEntity ?? metadataFactory.Build(metadata ?? Contracts.ValueMetadata.Empty);
        }

        protected override Entities.ValueDescription ConstructEntity(Contracts.BasicValueDescription dto)
        {
            return new Entities.ValueDescription(Session);
        }

        protected override void InternalUpdate(Entities.ValueDescription entity, Contracts.BasicValueDescription dto, bool isCreation)
        {
            entity.Name = dto.Name;
            entity.Defenition = dto.Content;
            entity.Save = dto.Save;
            entity.PollingInterval = dto.PollingInterval;
            // Each update runs one query for the metadata before it is assigned.
            entity.Metadata = GetMetadata(dto.Metadata);
        }

        public BasicValueDescriptionFactory(IDatabaseContext databaseContext, IEntityFactory<Entities.ValueMetadata, Contracts.ValueMetadata> metadataFactory) : base(databaseContext)
        {
            this.metadataFactory = metadataFactory;
        }
    }
}
