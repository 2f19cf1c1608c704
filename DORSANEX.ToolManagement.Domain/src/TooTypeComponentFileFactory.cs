/*
 * Builds and updates TooTypeComponentFile entities from Dto.ToolTypeComponentFile. It copies Order
 * and resolves the file storage and owning component by their ids.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class TooTypeComponentFileFactory : EntityFactoryBase<TooTypeComponentFile, Dto.ToolTypeComponentFile>
    {
        protected override TooTypeComponentFile ConstructEntity(Dto.ToolTypeComponentFile dto)
        {
            return new TooTypeComponentFile(Session);
        }

        protected override void InternalUpdate(TooTypeComponentFile entity, Dto.ToolTypeComponentFile dto, bool isCreation)
        {
            entity.Order = dto.Order;
            // The DTO carries only ids, so the linked entities are looked up in the current
            // session. The mapper writes these ids back out.
            entity.FileStorage = Session.Query.Single<FileStorage>(dto.FileStorageId);
            entity.Owner = Session.Query.Single<ToolTypeComponent>(dto.ToolTypeComponentId);
        }

        public TooTypeComponentFileFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
