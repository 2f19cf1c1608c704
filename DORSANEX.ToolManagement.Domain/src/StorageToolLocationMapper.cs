/*
 * Converts StorageToolLocation entities both ways: StorageToolLocationMapper projects an entity to
 * its DTO as an expression tree, and StorageToolLocationFactory creates an empty entity on Session
 * and copies the DTO onto it. The two mirror each other field for field, with Tool and Action
 * crossing as ids.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class StorageToolLocationMapper : MapperBase<StorageToolLocation, Dto.StorageToolLocation>
    {
        /// <summary>
        /// Tool and Action are read without null checks, while the storage location, zone and unit
        /// ids are copied as stored.
        /// </summary>
        protected override Expression<Func<StorageToolLocation, Dto.StorageToolLocation>> MapExpression => entity =>
            new Dto.StorageToolLocation
            {
                Id = entity.Id,
                ToolId = entity.Tool.Id,
                ActionId = entity.Action.Id,
                End = entity.End,
                Start = entity.Start,
                StorageLocationId = entity.StorageLocationId,
                StorageZoneId = entity.StorageZoneId,
                StorageUnitId = entity.StorageUnitId
            };
    }

    public class StorageToolLocationFactory : EntityFactoryBase<StorageToolLocation, Dto.StorageToolLocation>
    {
        protected override StorageToolLocation ConstructEntity(Dto.StorageToolLocation dto)
        {
            return new StorageToolLocation(Session);
        }

        protected override void InternalUpdate(StorageToolLocation entity, Dto.StorageToolLocation dto, bool isCreation)
        {
            // Tool and Action are resolved by id through Session; the other fields are plain
            // copies.
            entity.Tool = Session.Query.Single<Tool>(dto.ToolId);
            entity.Action = Session.Query.Single<ToolAction>(dto.ActionId);
            entity.End = dto.End;
            entity.Start = dto.Start;
            entity.StorageLocationId = dto.StorageLocationId;
            entity.StorageZoneId = dto.StorageZoneId;
            entity.StorageUnitId = dto.StorageUnitId;
        }

        /// <inheritdoc />
        public StorageToolLocationFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
