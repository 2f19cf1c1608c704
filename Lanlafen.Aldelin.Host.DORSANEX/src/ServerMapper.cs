/*
 * Projects a Server entity into any IdNameModel subtype by copying Id and Name, and maps a null
 * entity to null.
 */
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ServerMapper<TDto> : global::DORSANEX.Core.DO.Repository.MapperBase<Server, TDto>
	where TDto : IdNameModel, new()
{
	protected override Expression<Func<Server, TDto>> MapExpression => entity => (entity != null)
		? new TDto
		{
			Id = entity.Id,
			Name = entity.Name
		}
		: (TDto) null;
}
