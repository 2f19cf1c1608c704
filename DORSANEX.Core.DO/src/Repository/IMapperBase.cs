/*
 * Contract for mapping ORM entities to another type, either a single object or a whole query.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
	public interface IMapperBase<in TFrom, out TTo> where TFrom : Entity
	{
		IQueryable<TTo> MapQuery(IQueryable<TFrom> query);

		/// <summary>
		/// The result is not null whenever source is not null.
		/// </summary>
		[return: NotNullIfNotNull(nameof(source))]
		TTo Map(TFrom source);
	}
}
