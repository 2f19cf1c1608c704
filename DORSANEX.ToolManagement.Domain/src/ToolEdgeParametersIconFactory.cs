/*
 * Creates and updates icon entities that link a ToolEdgeParametersPreset to a FileStorage record.
 * Both ids are always looked up through Session.Query, with no null branch.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeParametersIconFactory : EntityFactoryBase<ToolEdgeParametersIcon, Dto.ToolEdgeParametersIcon>
	{
		protected override ToolEdgeParametersIcon ConstructEntity(Dto.ToolEdgeParametersIcon dto)
		{
			return new ToolEdgeParametersIcon(Session);
		}

		protected override void InternalUpdate(ToolEdgeParametersIcon entity, Dto.ToolEdgeParametersIcon dto, bool isCreation)
		{
			entity.Owner = Session.Query.Single<ToolEdgeParametersPreset>(dto.ToolEdgeParametersPresetId);
			// No file is created here; the FileStorage row with FileStorageId has to exist
			// already.
			entity.FileStorage = Session.Query.Single<FileStorage>(dto.FileStorageId);
		}

		public ToolEdgeParametersIconFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
