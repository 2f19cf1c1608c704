/*
 * Extends RepositoryBase with grid requests and a materialized list. Grid options are applied to
 * the entity query, the entities are loaded, and only then are they mapped to view DTOs in memory.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Notification;
using DORSANEX.Core.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Repository
{
    public class GridDtoRepository<TEntity, TViewDto, TInputDto> : RepositoryBase<TEntity, TViewDto, TInputDto>, IGridDtoRepository<TViewDto, TInputDto>
        where TEntity : Entity, IIdContainer
        where TViewDto : IIdContainer
        where TInputDto : IIdContainer
    {
        public GridDtoRepository(IDatabaseContext dbContext, IEntityFactory<TEntity, TInputDto> entityFactory, IMapperBase<TEntity, TViewDto> entityMapper, INotificationService<TViewDto> notificationService)
            : base(dbContext, entityFactory, entityMapper, notificationService)
        {
        }

        public GridRequestResult<TViewDto> GetGrid(GridRequestOptions gridRequestOptions, Func<string, string> renamer = null, Func<Enum, string> localizer = null)
        {
            IQueryable<TEntity> query = this.dbContext.Session.Query.All<TEntity>();

            // Filter options are built against the entity type, so renamer must turn grid field
            // names into entity property names; with null gridRequestOptions, filterOptions stays
            // null.
            var filterOptions = gridRequestOptions?.ToFilterOptions(typeof(TEntity), renamer);

            var finalQuery = query.Options(filterOptions, localizer);

            var entities = finalQuery.ToArray();

            // Mapping runs over the already loaded array through AsQueryable, so the mapper's
            // expression executes in memory, not in the database.
            var viewDtos = entityMapper.MapQuery(entities.AsQueryable()).ToArray();
            // The total is counted on the base query with only filterOptions.Filter applied, not
            // the rest of what Options applies; without RequireTotalCount set to true it stays
            // null.
            var totalCount = gridRequestOptions is not null && gridRequestOptions.RequireTotalCount is true
                ? query.Where(filterOptions.Filter).Count()
                : null as int?;

            return new GridRequestResult<TViewDto>
            {
                Data = viewDtos,
                TotalCount = totalCount
            };
        }

        public List<TViewDto> GetList()
        {
            return this.Get().ToList();
        }
    }
}
