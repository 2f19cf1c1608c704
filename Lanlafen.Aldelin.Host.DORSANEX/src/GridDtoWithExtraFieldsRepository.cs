/*
 * Serves filtered grid pages and plain lists for an entity type, mapping entities to view DTOs and
 * attaching each row's extra-field values. GetGrid turns the request options into a filter model
 * and applies it to the entity query. It loads the rows, maps them in memory and, if asked, counts
 * every matching row. FillExtraFields then gives each row a dictionary of extra-field values keyed
 * by field name.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Notification;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class GridDtoWithExtraFieldsRepository<TEntity, TViewDto, TInputDto> : RepositoryBase<TEntity, TViewDto, TInputDto>, IGridDtoRepository<TViewDto, TInputDto> 
    where TViewDto : IIdContainer, IExtraFieldsModel
    where TInputDto : IIdContainer
    where TEntity : Entity, IIdContainer
{
    private readonly IExtraFieldsService extraFieldsService;

    public GridRequestResult<TViewDto> GetGrid(GridRequestOptions gridRequestOptions,
        Func<string, string> renamer = null, Func<Enum, string> localizer = null)
    {
        var query = dbContext.Session.Query.All<TEntity>();

        // With null options the filter model is null too, and no total count is computed below.
        var gridRequestModel = gridRequestOptions?.ToFilterOptions(typeof(TEntity), renamer);
        
        // The rows are loaded with ToArray before mapping, so the mapper's projection runs in
        // memory over the loaded rows, not in the database.
        var entities = query
            .Options(gridRequestModel, localization: localizer)
            .ToArray()
            .AsQueryable();

        var viewResult = entityMapper
            .MapQuery(entities)
            .ToArray();
        
        // This counts with the filter alone and not with the other options applied above, so the
        // count can exceed the number of rows returned.
        var count = gridRequestOptions?.RequireTotalCount is true ? query.Where(gridRequestModel.Filter).Count() : (int?)null;

        viewResult.FillExtraFields<TEntity, TViewDto>(extraFieldsService);
        
        return new GridRequestResult<TViewDto>
        {
            Data = viewResult,
            TotalCount = count,
        };
    }

    public List<TViewDto> GetList()
    {
        return entityMapper.MapQuery(dbContext.Session.Query.All<TEntity>().ToArray().AsQueryable()).ToList();
    }

    public GridDtoWithExtraFieldsRepository(IDatabaseContext dbContext, IEntityFactory<TEntity, TInputDto> entityFactory, IMapperBase<TEntity, TViewDto> entityMapper, IExtraFieldsService extraFieldsService, INotificationService<TViewDto> notificationService) : base(dbContext, entityFactory, entityMapper, notificationService)
    {
        this.extraFieldsService = extraFieldsService;
    }
}

public static class GridResultExtensions
{
    public static void FillExtraFields<TObject, TOutObject>(this IEnumerable<TOutObject> results, IExtraFieldsService extraFieldsService)
        where TObject : Entity
        where TOutObject : IIdContainer, IExtraFieldsModel
    {
        var extraColumns = extraFieldsService.GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<TObject>()).ToArray();

        foreach (var result in results)
        {
            // Makes one value lookup per row and column; for example, 20 rows with 3 extra columns
            // make 60 GetExtraFieldValue calls. A repeated field name makes ToDictionary throw.
            result.ExtraFields = extraColumns.ToDictionary(extraColumn => extraColumn.Item1.Name,
                extraColumn => extraFieldsService.GetExtraFieldValue<TObject>(result.Id, extraColumn.Item1.Name));
        }
    }
}
