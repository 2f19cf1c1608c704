/*
 * Builds MagazineRecord entities from DTOs: ConstructEntity makes an empty record on Session, then
 * InternalUpdate copies the place, dates and tool numbers and resolves linked entities by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class MagazineRecordFactory : EntityFactoryBase<MagazineRecord, Dto.MagazineRecord>
    {
        protected override MagazineRecord ConstructEntity(Dto.MagazineRecord dto)
        {
            return new MagazineRecord(Session);
        }

        protected override void InternalUpdate(MagazineRecord entity, Dto.MagazineRecord dto, bool isCreation)
        {
            // The EquipmentToolData link is resolved from its id unconditionally; the mapper reads
            // WorkCenterId back through it.
            entity.EquipmentToolData = Session.Query.Single<EquipmentToolData>(dto.EquipmentToolDataId);
            entity.StartDate = dto.StartDate;
            entity.EndDate = dto.EndDate;
            entity.MagazineNumber = dto.MagazineNumber;
            entity.PlaceNumber = dto.PlaceNumber;
            entity.ToolId = dto.ToolId;
            entity.ToolNumber = dto.ToolNumber;
            // Tool instance and tool type are optional: a null id sets the link to null without a
            // query.
            entity.ToolInstance = dto.ToolInstanceId == null ? null : Session.Query.Single<Tool>(dto.ToolInstanceId.Value);
            entity.ToolType = dto.ToolTypeId == null ? null : Session.Query.Single<ToolType>(dto.ToolTypeId.Value);
        }

        /// <inheritdoc />
        public MagazineRecordFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
