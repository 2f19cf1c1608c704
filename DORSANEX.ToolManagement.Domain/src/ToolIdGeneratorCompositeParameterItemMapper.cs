/*
 * Projects an item onto its DTO as an expression tree. OwnerId comes from the current owner, and
 * the factory reads that value only when the item is created.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolIdGeneratorCompositeParameterItemMapper : MapperBase<ToolIdGeneratorCompositeParameterItem, Dto.ToolIdGeneratorCompositeParameterItem>
	{
		protected override Expression<Func<ToolIdGeneratorCompositeParameterItem, Dto.ToolIdGeneratorCompositeParameterItem>> MapExpression => entity => new Dto.ToolIdGeneratorCompositeParameterItem
		{
			Id = entity.Id,
			OwnerId = entity.Owner.Id,
			BSUClassCode = entity.BSUClassCode,
			BSUPropertyCode = entity.BSUPropertyCode,
		};
	}
}
