/*
 * Builds ToolEdgeParams entities from DTOs: ConstructEntity creates an empty entity on Session,
 * and InternalUpdate links the required MagazineRecord and optional preset by id and copies edge
 * number, edge type, timestamp and parameters.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolEdgeParamsFactory : EntityFactoryBase<ToolEdgeParams, Dto.ToolEdgeParams>
    {
        protected override ToolEdgeParams ConstructEntity(Dto.ToolEdgeParams toolEdgeParams)
        {
            return new ToolEdgeParams(Session);
        }

        protected override void InternalUpdate(ToolEdgeParams entity, Dto.ToolEdgeParams dto, bool isCreation)
        {
            entity.MagazineRecord = Session.Query.Single<MagazineRecord>(dto.MagazineRecordId);
            entity.EdgeNumber = dto.EdgeNumber;
            entity.EdgeType = dto.EdgeType;
            entity.Timestamp = dto.Timestamp;
            // A null preset id leaves ToolEdgeParametersPreset null without a query; otherwise the
            // preset is loaded through the same Session.
            entity.ToolEdgeParametersPreset = dto.ToolEdgeParametersPresetId == null ? null : Session.Query.Single<ToolEdgeParametersPreset>(dto.ToolEdgeParametersPresetId.Value);
            entity.Parameters = dto.Parameters;
        }

        /// <inheritdoc />
        public ToolEdgeParamsFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
