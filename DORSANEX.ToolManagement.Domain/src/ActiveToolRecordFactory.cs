/*
 * Turns an ActiveToolRecord DTO into an entity: ConstructEntity creates an empty record bound to
 * Session, and InternalUpdate copies the DTO fields onto it.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ActiveToolRecordFactory : EntityFactoryBase<ActiveToolRecord, Dto.ActiveToolRecord>
    {
        protected override ActiveToolRecord ConstructEntity(Dto.ActiveToolRecord dto)
        {
            return new ActiveToolRecord(Session);
        }

        protected override void InternalUpdate(ActiveToolRecord entity, Dto.ActiveToolRecord dto, bool isCreation)
        {
            // The DTO calls this value WorkCenterId.
            entity.EquipmentId = dto.WorkCenterId;
            entity.ChannelNumber = dto.ChannelNumber;
            entity.StartDate = dto.StartDate;
            entity.EndDate = dto.EndDate;
            entity.ToolNumber = dto.ToolNumber;
            entity.ToolId = dto.ToolId;
            // A null ToolInstanceId clears ToolInstance without a query; otherwise the Tool with
            // that id is loaded through the same Session.
            entity.ToolInstance = dto.ToolInstanceId == null ? null : Session.Query.Single<Tool>(dto.ToolInstanceId.Value);
        }

        /// <inheritdoc />
        public ActiveToolRecordFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
