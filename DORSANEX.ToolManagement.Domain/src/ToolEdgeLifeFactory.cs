/*
 * Fills ToolEdgeLife entities from DTOs: ConstructEntity makes an empty entry on Session, and
 * InternalUpdate links it to its MagazineRecord and copies the edge number, timestamp, monitoring
 * type and the pre-warning, remaining and desired values.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolEdgeLifeFactory : EntityFactoryBase<ToolEdgeLife, Dto.ToolEdgeLife>
    {
        protected override ToolEdgeLife ConstructEntity(Dto.ToolEdgeLife dto)
        {
            return new ToolEdgeLife(Session);
        }

        protected override void InternalUpdate(ToolEdgeLife entity, Dto.ToolEdgeLife dto, bool isCreation)
        {
            // The MagazineRecord is resolved from its id on every update, with no null branch.
            entity.MagazineRecord = Session.Query.Single<MagazineRecord>(dto.MagazineRecordId);
            entity.EdgeNumber = dto.EdgeNumber;
            entity.Timestamp = dto.Timestamp;
            entity.MonitoringType = dto.MonitoringType;
            entity.PreWarning = dto.PreWarning;
            entity.Remaining = dto.Remaining;
            entity.Desired = dto.Desired;
        }

        /// <inheritdoc />
        public ToolEdgeLifeFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
