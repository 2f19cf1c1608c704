using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

/// <summary>
/// Provides base journal service functionality for retrieving journal data based on filter criteria and options.
/// </summary>
/// <typeparam name="TEntity">The type of entity used in the journal.</typeparam>
/// <typeparam name="TViewModel">The type of view model used in the journal.</typeparam>
public abstract class BaseJournalService<TEntity, TViewModel>(
  IDatabaseContext dbContext,
  IMapperBase<TEntity, TViewModel> entityMapper,
  IEquipmentDataService equipmentDataService)
  : IBaseJournalService<TViewModel>
    where TEntity : Entity, IIdContainer
    where TViewModel : IIdContainer
{
  protected readonly IDatabaseContext dbContext = dbContext;
  protected readonly IMapperBase<TEntity, TViewModel> entityMapper = entityMapper;
  protected readonly IEquipmentDataService equipmentDataService = equipmentDataService;

  /// <summary>
  /// Retrieves journal data based on the specified filter criteria.
  /// </summary>
  /// <param name="filter">The filter criteria for retrieving journal data.</param>
  /// <returns>The journal data as a GridRequestResult object.</returns>
  public abstract GridRequestResult<TViewModel> GetJournalData(JournalFilter filter);

  /// <summary>
  /// Retrieves an IQueryable object that represents the queryable (IQueryable) collection of TEntity objects.
  /// </summary>
  /// <returns>
  /// An IQueryable object that represents the queryable (IQueryable) collection of TEntity objects.
  /// </returns>
  protected IQueryable<TEntity> GetQueryable()
    => dbContext.Session.Query.All<TEntity>();

  /// <summary>
  /// Retrieves queryable data from the specified queryable source based on the specified filter.
  /// </summary>
  /// <param name="queryable">The queryable source to retrieve data from.</param>
  /// <param name="filter">The filter to apply on the query.</param>
  /// <returns>A tuple containing an array of queryable view models and the total count of items in the queryable source.</returns>
  protected (TViewModel[], int?) GetData(
    IQueryable<TEntity> queryable,
    JournalFilter filter)
  {
    // The mapper turns the entity query into a view-model query, so grid filters and sorting are
    // written against view-model property names and run in the database.
    var entityQueryable = entityMapper.MapQuery(queryable);
    // When no grid options are given, gridFilter is null. The count branch is skipped in that
    // case, since RequireTotalCount cannot be true without grid options.
    var gridFilter = filter.GridOptions?.ToFilterOptions(typeof(TViewModel));
    // The total counts only the filtered rows before paging is applied, so it gives the full match
    // count rather than the page size. It stays null unless the grid asks for it.
    var total = filter.GridOptions?.RequireTotalCount == true
      ? entityQueryable.Where(gridFilter.Filter).Count()
      : default(int?);
    // Options applies the filter, sort and paging together. ToArray executes the query once for
    // the current page.
    return (entityQueryable.Options(gridFilter).ToArray(), total);
  }

  /// <summary>
  /// Retrieves a dictionary of work centers based on the specified workCenterIds.
  /// </summary>
  /// <param name="workCenterIds">An array of work center IDs.</param>
  /// <returns>A dictionary of work centers, where the key is the work center ID and the value is the EquipmentThinModel object.</returns>
  protected Dictionary<long, EquipmentThinModel> GetWorkCenters(long[] workCenterIds)
  {
    // A null or empty id list means no work-center restriction, so every available equipment is
    // loaded instead.
    var workCenters = workCenterIds != null && workCenterIds.Any()
      ? equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
      : equipmentDataService.GetAvailableEquipments<EquipmentThinModel>();
    // ToDictionary throws if the equipment service returns the same Id twice.
    return workCenters.ToDictionary(x => x.Id);
  }
}
