/*
 * Read-only grid access that projects entities to view DTOs first and then applies grid filtering
 * to the projected query; subclasses can narrow the starting entity query by overriding GetQuery.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Mapping;
using System;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    public class ReadOnlyGridRepository<TEntity, TViewDto> : ReadRepository<TEntity, TViewDto>, IReadOnlyGridRepository<TViewDto>
        where TEntity : Entity, IIdContainer
        where TViewDto : IIdContainer
    {
        public ReadOnlyGridRepository(IDatabaseContext dbContext, IMapperBase<TEntity, TViewDto> entityMapper)
            : base(dbContext, entityMapper)
        {
        }

        public GridRequestResult<TViewDto> GetGrid<TOptions>(TOptions gridRequestOptions, Func<string, string> renamer = null, Func<Enum, string> localizer = null)
            where TOptions : GridRequestOptions
        {
            var query = entityMapper.MapQuery(this.GetQuery(gridRequestOptions));
            // Filter options are built against the view DTO type, whereas GridDtoRepository builds
            // them against the entity type, so field names here refer to DTO properties.
            var filterOptions = gridRequestOptions?.ToFilterOptions(typeof(TViewDto), renamer);
            var finalQuery = query.Options(filterOptions, localizer);

            var viewDtos = finalQuery.ToArray();
            // Counts the projected query with only the filter applied; null options, or
            // RequireTotalCount other than true, leave TotalCount null.
            var totalCount = gridRequestOptions is not null && gridRequestOptions.RequireTotalCount is true
                ? query.Where(filterOptions.Filter).Count()
                : null as int?;

            return new GridRequestResult<TViewDto>
            {
                Data = viewDtos,
                TotalCount = totalCount
            };
        }

        /// <summary>
        /// Hook that receives the grid options; the default ignores them and returns every entity
        /// of the type.
        /// </summary>
        protected virtual IQueryable<TEntity> GetQuery<TOptions>(TOptions gridRequestOptions)
            where TOptions : GridRequestOptions
        {
            return dbContext.Session.Query.All<TEntity>();
        }
    }
}
