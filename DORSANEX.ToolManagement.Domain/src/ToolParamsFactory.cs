/*
 * Builds ToolParams entities from DTOs: ConstructEntity makes an empty entity on Session, and
 * InternalUpdate links it to the MagazineRecord given by id and copies Timestamp and State.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolParamsFactory : EntityFactoryBase<ToolParams, Dto.ToolParams>
    {
        protected override ToolParams ConstructEntity(Dto.ToolParams dto)
        {
            return new ToolParams(Session);
        }

        protected override void InternalUpdate(ToolParams entity, Dto.ToolParams dto, bool isCreation)
        {
            // The MagazineRecord is resolved by id with no null branch.
            entity.MagazineRecord = Session.Query.Single<MagazineRecord>(dto.MagazineRecordId);
            entity.Timestamp = dto.Timestamp;
            entity.State = dto.State;
        }

        /// <inheritdoc />
        public ToolParamsFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
