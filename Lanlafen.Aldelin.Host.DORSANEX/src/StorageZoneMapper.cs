/*
 * Projects a StorageZone entity into an IdNameModel-derived DTO holding its Id and Name, and maps
 * a null entity to null.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StorageZoneMapper<TDto> : MapperBase<StorageZone, TDto>
	where TDto : IdNameModel, new()
{
	protected override Expression<Func<StorageZone, TDto>> MapExpression => entity => (entity != null)
		? new TDto
		{
			Id = entity.Id,
			Name = entity.Name
		}
		: (TDto) null;
}
