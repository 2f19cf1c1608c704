/*
 * Creates and updates items owned by a ToolIdGeneratorCompositeParameter. InternalUpdate copies
 * BSUClassCode and BSUPropertyCode on every call.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolIdGeneratorCompositeParameterItemFactory : EntityFactoryBase<ToolIdGeneratorCompositeParameterItem, Dto.ToolIdGeneratorCompositeParameterItem>
	{
		protected override ToolIdGeneratorCompositeParameterItem ConstructEntity(Dto.ToolIdGeneratorCompositeParameterItem dto)
		{
			return new ToolIdGeneratorCompositeParameterItem(Session);
		}

		protected override void InternalUpdate(ToolIdGeneratorCompositeParameterItem entity, Dto.ToolIdGeneratorCompositeParameterItem dto, bool isCreation)
		{
			entity.BSUClassCode = dto.BSUClassCode;
			entity.BSUPropertyCode = dto.BSUPropertyCode;
			// Owner is set only when isCreation is true; later updates ignore dto.OwnerId, so this
			// factory cannot move an item to another owner.
			if (isCreation)
				entity.Owner = Session.Query.Single<ToolIdGeneratorCompositeParameter>(dto.OwnerId);
		}

		public ToolIdGeneratorCompositeParameterItemFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
