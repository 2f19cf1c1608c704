/*
 * Creates and updates Tool entities. Name and description are copied, ToolTypeId is always
 * resolved by id, and a null ToolLocationId leaves the tool without a location.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolFactory : EntityFactoryBase<Tool, Dto.Tool>
	{
		protected override Tool ConstructEntity(Dto.Tool dto)
		{
			return new Tool(Session);
		}

		protected override void InternalUpdate(Tool entity, Dto.Tool dto, bool isCreation)
		{
			entity.Name = dto.Name;
			entity.Description = dto.Description;
			entity.ToolType = Session.Query.Single<ToolType>(dto.ToolTypeId);
			// The DTO's ToolLocationId feeds the entity's Location, even though the two names
			// differ.
			entity.Location = dto.ToolLocationId == null ? null : Session.Query.Single<ToolLocation>(dto.ToolLocationId.Value);
		}

		public ToolFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
