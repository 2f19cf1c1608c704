/*
 * Creates and updates ToolGeneratedId entities. Each one ties a generated Value and an IsDefault
 * flag to one Tool and one ToolIdGenerator, both loaded by id through Session.Query.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolGeneratedIdFactory : EntityFactoryBase<ToolGeneratedId, Dto.ToolGeneratedId>
	{
		protected override ToolGeneratedId ConstructEntity(Dto.ToolGeneratedId dto)
		{
			return new ToolGeneratedId(Session);
		}

		protected override void InternalUpdate(ToolGeneratedId entity, Dto.ToolGeneratedId dto, bool isCreation)
		{
			entity.Tool = Session.Query.Single<Tool>(dto.ToolId);
			entity.Generator = Session.Query.Single<ToolIdGenerator>(dto.ToolIdGeneratorId);
			entity.Value = dto.Value;
			// IsDefault is copied as given, and no other generated id of the same tool is touched
			// here.
			entity.IsDefault = dto.IsDefault;
		}

		public ToolGeneratedIdFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
