/*
 * Serves as a base for read-only access to entities of type T, exposing them as TResult through
 * the injected mapper. Get() projects the whole entity set within the query, while the by-id
 * lookups load one entity and map it in memory.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ReadonlyServiceBase<T, TResult>
		where T : Entity
	{
		protected readonly ICommonProfileMapper mapper;

		protected T GetEntity(long id)
		{
			// A missing id throws EntityNotFoundException rather than returning null.
			var entity = Query.SingleOrDefault<T>(id);
			if (entity==null)
				throw new EntityNotFoundException<T>(id);
			return entity;
		}
		
		public IQueryable<TResult> Get()
		{
			return Query.All<T>().ProjectTo<TResult>(mapper.ConfigurationProvider);
		}

		public TResult Get(long id)
		{
			var entity = GetEntity(id);
			return mapper.Map<TResult>(entity);
		}
		
		public bool TryGet(long id,[NotNullWhen(true)] out TResult result)
		{
			var entity = Query.SingleOrDefault<T>(id);
			// Unlike Get(id), a missing entity gives false and a default result instead of an
			// exception.
			result = entity == null ? default : mapper.Map<TResult>(entity);
			return entity!=null;
		}

		public ReadonlyServiceBase(ICommonProfileMapper mapper)
		{
			this.mapper = mapper;
		}
	}
}
