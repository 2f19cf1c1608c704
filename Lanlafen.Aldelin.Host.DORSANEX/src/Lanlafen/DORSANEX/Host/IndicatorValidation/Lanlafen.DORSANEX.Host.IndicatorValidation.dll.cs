/*
 * Delivers indicator validation results to SignalR clients through a shared in-process Rx subject,
 * and supplies generic repository, mapper and factory layers over a DataObjects session. Reads go
 * from ReadDataObjectsRepository through a MapperBase expression into view DTOs, either per id or
 * as filtered grid pages. Edits go through an entity factory that validates the input DTO and then
 * constructs or updates the entity. A subscription registers a filter on the notification service,
 * and any DTO passed to Register afterwards reaches every client whose indicator id matches. A
 * schedule service computes the delay until the next daily run of a known task type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using DORSANEX.Core;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Host.IndicatorValidation;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation {
  /// <summary>
  /// One subject is shared by all subscribers. Register pushes a DTO to each current subscriber
  /// whose filter accepts it. A plain Subject keeps no history, so a subscriber added later never
  /// sees earlier DTOs.
  /// </summary>
  public class IndicatorValidationNotificationService {
    private readonly Subject<IndicatorValidationDto> indicatorValidationSubject = new Subject<IndicatorValidationDto>();

    /// <summary>
    /// Each subscriber's filter runs for each registered DTO. Disposing the returned handle stops
    /// delivery to that action.
    /// </summary>
    public IDisposable Subscribe(Func<IndicatorValidationDto, bool> filter, Action<IndicatorValidationDto> action)
    {
      return indicatorValidationSubject.Where(filter).Subscribe(action);
    }

    public void Register(IndicatorValidationDto dto)
    {
      indicatorValidationSubject.OnNext(dto);
    }
  }
  /// <summary>
  /// A value type with field-by-field equality over all three members. Two items that differ only
  /// in EnableRealTimeValidation are therefore unequal and hash separately.
  /// </summary>
  public readonly struct WorkCenterCacheItem : IEquatable<WorkCenterCacheItem> {
    private readonly Guid driverIdentifier;
    private readonly long workCenterId;
    private readonly bool enableRealTimeValidation;

    public WorkCenterCacheItem(Guid DriverIdentifier, long WorkCenterId, bool EnableRealTimeValidation)
    {
      driverIdentifier = DriverIdentifier;
      workCenterId = WorkCenterId;
      enableRealTimeValidation = EnableRealTimeValidation;
    }

    public Guid DriverIdentifier { get => driverIdentifier; init => driverIdentifier = value; }
    public long WorkCenterId { get => workCenterId; init => workCenterId = value; }
    public bool EnableRealTimeValidation { get => enableRealTimeValidation; init => enableRealTimeValidation = value; }

    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.Append("WorkCenterCacheItem");
      builder.Append(" { ");
      // PrintMembers always returns true, so output looks like "WorkCenterCacheItem {
      // DriverIdentifier = …, WorkCenterId = 5, EnableRealTimeValidation = True }", with the space
      // before the closing brace.
      if (PrintMembers(builder)) {
        builder.Append(' ');
      }
      builder.Append('}');
      return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
      builder.Append("DriverIdentifier = ");
      builder.Append(DriverIdentifier.ToString());
      builder.Append(", WorkCenterId = ");
      builder.Append(WorkCenterId.ToString());
      builder.Append(", EnableRealTimeValidation = ");
      builder.Append(EnableRealTimeValidation.ToString());
      return true;
    }

    public static bool operator !=(WorkCenterCacheItem left, WorkCenterCacheItem right)
    {
      return !(left == right);
    }

    public static bool operator ==(WorkCenterCacheItem left, WorkCenterCacheItem right)
    {
      return left.Equals(right);
    }

    public override int GetHashCode()
    {
      // Multiplies the running hash by a constant and adds the next field's hash, one field at a
      // time. Overflow wraps in the default unchecked context.
      return (EqualityComparer<Guid>.Default.GetHashCode(driverIdentifier) * -1521134295
          + EqualityComparer<long>.Default.GetHashCode(workCenterId)) * -1521134295
        + EqualityComparer<bool>.Default.GetHashCode(enableRealTimeValidation);
    }

    public override bool Equals(object obj)
    {
      return obj is WorkCenterCacheItem other && Equals(other);
    }

    public bool Equals(WorkCenterCacheItem other)
    {
      return EqualityComparer<Guid>.Default.Equals(driverIdentifier, other.driverIdentifier)
        && EqualityComparer<long>.Default.Equals(workCenterId, other.workCenterId)
        && EqualityComparer<bool>.Default.Equals(enableRealTimeValidation, other.enableRealTimeValidation);
    }

    /// <summary>
    /// Allows positional unpacking such as var (driver, workCenter, enabled) = item.
    /// </summary>
    public void Deconstruct(out Guid DriverIdentifier, out long WorkCenterId, out bool EnableRealTimeValidation)
    {
      DriverIdentifier = this.DriverIdentifier;
      WorkCenterId = this.WorkCenterId;
      EnableRealTimeValidation = this.EnableRealTimeValidation;
    }
  }
  /// <summary>
  /// IndicatorId is the key that subscriptions compare against when they decide which client
  /// receives a notification.
  /// </summary>
  public class IndicatorValidationDto {
    public long IndicatorId { get; set; }
    public ThresholdItem Threshold { get; set; }
  }
}
namespace Lanlafen.Aldelin.Host.DORSANEX {
  /// <summary>
  /// Reads load entities through ReadEntityRepository and convert them with EntityMapper. Add
  /// builds a new entity through the factory and returns its Id. Update loads the existing entity
  /// by dto.Id and lets the factory apply the DTO to it.
  /// </summary>
  public class EntityRepositoryBase<TEntity, TViewDto, TInputDto> : IReadEntityRepository<TViewDto>, IEditEntityRepository<TInputDto> where TEntity : IEntity, IIdContainer where TViewDto : IIdContainer where TInputDto : IIdContainer {
    protected readonly IEntityFactory<TEntity, TInputDto> EntityFactory;
    protected readonly IReadEntityRepository<TEntity> ReadEntityRepository;
    protected readonly IMapperBase<TEntity, TViewDto> EntityMapper;

    public EntityRepositoryBase(IEntityFactory<TEntity, TInputDto> entityFactory, IReadEntityRepository<TEntity> readEntityRepository, IMapperBase<TEntity, TViewDto> entityMapper)
    {
      EntityFactory = entityFactory;
      ReadEntityRepository = readEntityRepository;
      EntityMapper = entityMapper;
    }

    public virtual TViewDto Get(long id)
    {
      return EntityMapper.Map(ReadEntityRepository.Get(id));
    }

    public virtual IQueryable<TViewDto> Get()
    {
      return EntityMapper.MapQuery(ReadEntityRepository.Get());
    }

    /// <summary>
    /// Yields default(TViewDto) when nothing is found, because Map returns default for a null
    /// source instead of calling the compiled mapping.
    /// </summary>
    public virtual TViewDto TryGet(long id)
    {
      return EntityMapper.Map(ReadEntityRepository.TryGet(id));
    }

    public virtual long Add(TInputDto dto)
    {
      if (dto == null) {
        throw new ArgumentNullException(nameof(dto));
      }
      return EntityFactory.Build(dto).Id;
    }

    public virtual long Update(TInputDto dto)
    {
      if (dto == null) {
        throw new ArgumentNullException(nameof(dto));
      }
      // Uses Get rather than TryGet, so a missing id fails here before the factory validates or
      // touches anything.
      var entity = ReadEntityRepository.Get(dto.Id);
      EntityFactory.Update(entity, dto);
      return entity.Id;
    }

    public virtual void Delete(long id)
    {
      // Loads the entity first, so an unknown id fails in Get rather than in Remove.
      ReadEntityRepository.Get(id).Remove();
    }
  }
  public interface IReadEntityRepository<out TEntity> {
    IQueryable<TEntity> Get();
    TEntity Get(long id);
    TEntity TryGet(long id);
  }
  public interface IEditEntityRepository<in TEntity> {
    void Delete(long id);
    long Add(TEntity entity);
    long Update(TEntity entity);
  }
  /// <summary>
  /// Build runs Validate, then ConstructEntity, then InternalUpdate with isCreation true. Update
  /// runs Validate, then InternalUpdate with isCreation false. Validation comes first, so a
  /// throwing Validate stops before any entity is constructed or changed.
  /// </summary>
  public abstract class EntityFactoryBase<TEntity, TDto> : IEntityFactory<TEntity, TDto>, IDataObjectsEntityFactory<TEntity, TDto> where TEntity : Entity, IIdContainer where TDto : IIdContainer {
    private readonly IDatabaseContext databaseContext;

    protected EntityFactoryBase(IDatabaseContext databaseContext)
    {
      this.databaseContext = databaseContext;
    }

    protected abstract TEntity ConstructEntity(TDto dto);
    /// <summary>
    /// isCreation lets a subclass set fields only when the entity is first built, and leave them
    /// alone on later updates.
    /// </summary>
    protected abstract void InternalUpdate(TEntity entity, TDto dto, bool isCreation);
    /// <summary>
    /// Reads the session from the context on every access instead of caching it.
    /// </summary>
    protected Session Session => databaseContext.Session;

    public virtual TEntity Build(TDto dto)
    {
      Validate(dto);
      var entity = ConstructEntity(dto);
      InternalUpdate(entity, dto, true);
      return entity;
    }

    public virtual void Update(TEntity entity, TDto dto)
    {
      Validate(dto);
      InternalUpdate(entity, dto, false);
    }

    protected virtual void Validate(TDto dto)
    {
    }
  }
  public interface IEntityFactory<TEntity, TDto> : IDataObjectsEntityFactory<TEntity, TDto> where TEntity : IEntity, IIdContainer where TDto : IIdContainer {
    void Update(TEntity entity, TDto dto);
  }
  /// <summary>
  /// One expression serves both paths. It is compiled once for in-memory Map calls, and passed
  /// uncompiled to Select so a query provider can translate it. The base constructor reads the
  /// abstract MapExpression before a derived constructor body runs, so an override must not rely on
  /// fields set there.
  /// </summary>
  public abstract class MapperBase<TFrom, TTo> : IMapperBase<TFrom, TTo> {
    private readonly System.Func<TFrom, TTo> mapFunc;

    protected MapperBase()
    {
      mapFunc = MapExpression.Compile();
    }

    protected abstract Expression<Func<TFrom, TTo>> MapExpression { get; }

    public virtual IQueryable<TTo> MapQuery(IQueryable<TFrom> query)
    {
      return query.Select(MapExpression);
    }

    public virtual TTo Map(TFrom source)
    {
      // A null source returns default without calling the compiled delegate. For a non-nullable
      // value-type TFrom the check is always true.
      if (source != null) {
        return mapFunc(source);
      }
      return default;
    }
  }
  public interface IMapperBase<in TFrom, out TTo> {
    IQueryable<TTo> MapQuery(IQueryable<TFrom> query);
    TTo Map(TFrom source);
  }
  /// <summary>
  /// Get(id) and TryGet(id) share the same SingleOrDefault lookup. Get turns a null result into
  /// EntityNotFoundException, while TryGet returns the null.
  /// </summary>
  public sealed class ReadDataObjectsRepository<TEntity> : IReadEntityRepository<TEntity> where TEntity : Entity {
    private readonly IDatabaseContext context;

    public ReadDataObjectsRepository(IDatabaseContext context)
    {
      this.context = context;
    }

    public IQueryable<TEntity> Get()
    {
      return context.Session.Query.All<TEntity>();
    }

    public TEntity Get(long id)
    {
      var entity = context.Session.Query.SingleOrDefault<TEntity>(id);
      if (entity == null) {
        throw new EntityNotFoundException<TEntity>(id);
      }
      return entity;
    }

    public TEntity TryGet(long id)
    {
      return context.Session.Query.SingleOrDefault<TEntity>(id);
    }
  }
  /// <summary>
  /// The read-only counterpart of EntityRepositoryBase. It maps entities from the inner repository
  /// without any factory.
  /// </summary>
  public class ReadEntityRepository<TEntity, TViewDto> : IReadEntityRepository<TViewDto> where TEntity : IEntity where TViewDto : IIdContainer {
    protected readonly IReadEntityRepository<TEntity> EntityRepository;
    protected readonly IMapperBase<TEntity, TViewDto> EntityMapper;

    public ReadEntityRepository(IReadEntityRepository<TEntity> entityRepository, IMapperBase<TEntity, TViewDto> entityMapper)
    {
      EntityRepository = entityRepository;
      EntityMapper = entityMapper;
    }

    public virtual TViewDto Get(long id)
    {
      return EntityMapper.Map(EntityRepository.Get(id));
    }

    public virtual IQueryable<TViewDto> Get()
    {
      return EntityMapper.MapQuery(EntityRepository.Get());
    }

    public virtual TViewDto TryGet(long id)
    {
      return EntityMapper.Map(EntityRepository.TryGet(id));
    }
  }
  public class GridDtoRepository<TEntity, TViewDto, TInputDto> : EntityRepositoryBase<TEntity, TViewDto, TInputDto>, IGridDtoRepository<TViewDto, TInputDto>, IReadEntityRepository<TViewDto>, IEditEntityRepository<TInputDto> where TEntity : Entity, IIdContainer where TViewDto : IIdContainer where TInputDto : IIdContainer {
    public GridDtoRepository(IEntityFactory<TEntity, TInputDto> entityFactory, IReadEntityRepository<TEntity> readEntityRepository, IMapperBase<TEntity, TViewDto> entityMapper)
      : base(entityFactory, readEntityRepository, entityMapper)
    {
    }

    /// <summary>
    /// The filter options are built against the entity type, with renamer translating field names.
    /// The filtered entities are materialized with ToArray, so the mapping afterwards runs in
    /// memory over the array rather than being translated into the database query.
    /// </summary>
    public GridRequestResult<TViewDto> GetGrid(GridRequestOptions gridRequestOptions, System.Func<string, string> renamer = null, System.Func<string, string> localizer = null)
    {
      var query = ReadEntityRepository.Get();
      var filterOptions = gridRequestOptions?.ToFilterOptions(typeof(TEntity), renamer);
      var entities = DynamicLinqService.Options(query, filterOptions, localizer).ToArray();
      var data = EntityMapper.MapQuery(entities.AsQueryable()).ToArray();
      // The total is counted only when RequireTotalCount is true. It applies just the filter to
      // the unpaged entity query. A null gridRequestOptions gives null filter options and a null
      // TotalCount.
      int? totalCount = gridRequestOptions != null && gridRequestOptions.RequireTotalCount.GetValueOrDefault()
        ? DynamicLinqService.Where(query, filterOptions.Filter).Count()
        : null;
      return new GridRequestResult<TViewDto> { Data = data, TotalCount = totalCount };
    }

    public List<TViewDto> GetList()
    {
      // Loads every entity into memory before mapping, so the whole table is read.
      return EntityMapper.MapQuery(ReadEntityRepository.Get().ToArray().AsQueryable()).ToList();
    }

    /// <summary>
    /// Reads the view back by the returned id, so the result reflects the stored entity rather than
    /// echoing the input DTO.
    /// </summary>
    public TViewDto AddReturnModel(TInputDto dto)
    {
      return Get(Add(dto));
    }

    public TViewDto UpdateReturnModel(TInputDto dto)
    {
      return Get(Update(dto));
    }
  }
  public interface IGridDtoRepository<TViewDto, in TInputDto> : IReadEntityRepository<TViewDto>, IEditEntityRepository<TInputDto> {
    GridRequestResult<TViewDto> GetGrid(GridRequestOptions gridRequestOptions, System.Func<string, string> renamer = null, System.Func<string, string> localizer = null);
    List<TViewDto> GetList();
    TViewDto AddReturnModel(TInputDto dto);
    TViewDto UpdateReturnModel(TInputDto dto);
  }
  /// <summary>
  /// Unlike GridDtoRepository, this class maps to view DTOs first and builds filter options against
  /// TViewDto. Grid field names therefore refer to DTO properties, and filtering runs over the
  /// mapped query.
  /// </summary>
  public class ReadOnlyGridRepository<TEntity, TViewDto> : ReadEntityRepository<TEntity, TViewDto>, IReadOnlyGridRepository<TViewDto>, IReadEntityRepository<TViewDto> where TEntity : Entity where TViewDto : IIdContainer {
    public ReadOnlyGridRepository(IReadEntityRepository<TEntity> readEntityRepository, IMapperBase<TEntity, TViewDto> entityMapper)
      : base(readEntityRepository, entityMapper)
    {
    }

    /// <summary>
    /// An override can narrow the base query using the grid options before mapping and filtering.
    /// </summary>
    protected virtual IQueryable<TEntity> GetQuery<TOptions>(TOptions gridRequestOptions) where TOptions : GridRequestOptions
    {
      return EntityRepository.Get();
    }

    public GridRequestResult<TViewDto> GetGrid<TOptions>(TOptions gridRequestOptions, System.Func<string, string> renamer = null, System.Func<string, string> localizer = null) where TOptions : GridRequestOptions
    {
      var query = EntityMapper.MapQuery(GetQuery(gridRequestOptions));
      var filterOptions = gridRequestOptions?.ToFilterOptions(typeof(TViewDto), renamer);
      // ToArray materializes the filtered page. The optional count below reruns only the filter
      // over the mapped query.
      var data = DynamicLinqService.Options(query, filterOptions, localizer).ToArray();
      int? totalCount = gridRequestOptions != null && gridRequestOptions.RequireTotalCount.GetValueOrDefault()
        ? DynamicLinqService.Where(query, filterOptions.Filter).Count()
        : null;
      return new GridRequestResult<TViewDto> { Data = data, TotalCount = totalCount };
    }
  }
  public interface IReadOnlyGridRepository<TViewDto> : IReadEntityRepository<TViewDto> {
    GridRequestResult<TViewDto> GetGrid<TOptions>(TOptions gridRequestOptions, System.Func<string, string> renamer = null, System.Func<string, string> localizer = null) where TOptions : GridRequestOptions;
  }
  public class RepositoryException : BusinessException {
    public RepositoryException(string message)
      : base(message)
    {
    }
  }
  public interface IRepositoryExceptionBuilder {
    RepositoryException BuildRequired<T>(string fieldTitle);
    RepositoryException Build<T>(string fieldTitle, string resourceKey);
  }
  /// <summary>
  /// The predicate returns true when the value is invalid. For example,
  /// ValidateRequired&lt;T&gt;(() =&gt; string.IsNullOrEmpty(dto.Name), "Name") throws the
  /// builder's exception whenever Name is empty and returns normally otherwise.
  /// </summary>
  public static class ExceptionBuilderExtensions {
    public static void ValidateRequired<TEntity>(this IRepositoryExceptionBuilder exceptionBuilder, System.Func<bool> throwIfFunc, string fieldTitle)
    {
      if (throwIfFunc()) {
        throw exceptionBuilder.BuildRequired<TEntity>(fieldTitle);
      }
    }

    public static void Validate<TEntity>(this IRepositoryExceptionBuilder exceptionBuilder, System.Func<bool> throwIfFunc, string fieldTitle, string resourceKey)
    {
      if (throwIfFunc()) {
        throw exceptionBuilder.Build<TEntity>(fieldTitle, resourceKey);
      }
    }
  }
  /// <summary>
  /// Exposes the validation helpers to subclasses, with TEntity fixed as the type argument passed
  /// to the exception builder.
  /// </summary>
  public abstract class ValidateEntityFactory<TEntity, TDto> : EntityFactoryBase<TEntity, TDto> where TEntity : Entity, IIdContainer where TDto : IIdContainer {
    private readonly IRepositoryExceptionBuilder exceptionBuilder;

    protected ValidateEntityFactory(IDatabaseContext databaseContext, IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext)
    {
      this.exceptionBuilder = exceptionBuilder;
    }

    protected void ValidateRequired(System.Func<bool> throwIfFunc, string fieldTitle)
    {
      exceptionBuilder.ValidateRequired<TEntity>(throwIfFunc, fieldTitle);
    }

    protected void Validate(System.Func<bool> throwIfFunc, string fieldTitle, string resourceKey)
    {
      exceptionBuilder.Validate<TEntity>(throwIfFunc, fieldTitle, resourceKey);
    }

    /// <summary>
    /// When isForAllLocalizations is true, LocalizationManager runs the action for its supported
    /// languages. Otherwise the action runs once.
    /// </summary>
    protected void SetLocalizableFields(System.Action fieldMapperAction, bool isForAllLocalizations)
    {
      if (isForAllLocalizations) {
        LocalizationManager.ExecuteForSupportedLanguages(fieldMapperAction);
        return;
      }
      fieldMapperAction();
    }
  }
}
namespace Lanlafen.Aldelin.Host.DORSANEX {
  public class TaskScheduleService : RuntimeBase {
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly ILogger<TaskScheduleService> logger;
    /// <summary>
    /// Times of day are read in the offset of the provider's current local time. A task type
    /// missing from this map makes TryGetDueTime fail.
    /// </summary>
    private readonly Dictionary<Type, TimeSpan> dailyTaskRunTimes = new Dictionary<Type, TimeSpan> {
      { typeof(ClearDeletedUserEntitiesTask), new TimeSpan(2, 0, 0) },
      { typeof(ClearIndicatorsTask), new TimeSpan(2, 30, 0) },
      { typeof(ClearJournalsTask), new TimeSpan(3, 0, 0) },
    };

    public TaskScheduleService(IDateTimeOffsetProvider dateTimeOffsetProvider, ILogger<TaskScheduleService> logger)
      : base(logger)
    {
      this.dateTimeOffsetProvider = dateTimeOffsetProvider;
      this.logger = logger;
    }

    /// <summary>
    /// Starts from today's midnight in the current offset plus the run time, and steps forward a
    /// day while that moment is not after now. An equal moment counts as passed. With now at 01:00
    /// and a 02:00 target the result is 1 hour. At 02:30 it is 23 hours 30 minutes.
    /// </summary>
    private TimeSpan GetDailyTaskDueTime(TimeSpan dayTimeToRun)
    {
      var now = dateTimeOffsetProvider.Now;
      var nextRun = new DateTimeOffset(now.Year, now.Month, now.Day, 0, 0, 0, now.Offset).Add(dayTimeToRun);
      while (nextRun.ToUniversalTime() <= dateTimeOffsetProvider.UtcNow) {
        nextRun = nextRun.AddDays(1);
      }
      var dueTime = nextRun.ToUniversalTime().Subtract(dateTimeOffsetProvider.UtcNow);
      // UtcNow is read again after the loop, so time that passed in between could push the
      // difference below zero. The clamp makes the delay zero in that case.
      if (dueTime < TimeSpan.Zero) {
        dueTime = TimeSpan.Zero;
      }
      return dueTime;
    }

    /// <summary>
    /// An unregistered task type throws inside the try block. The error is logged, dueTime becomes
    /// null and the method returns false, so callers never see the exception.
    /// </summary>
    public bool TryGetDueTime<T>(out TimeSpan? dueTime) where T : IScheduledTask
    {
      try {
        if (!dailyTaskRunTimes.TryGetValue(typeof(T), out var dayTimeToRun)) {
          throw new Exception("Failed to identify " + typeof(T).FullName + " task due time");
        }
        dueTime = GetDailyTaskDueTime(dayTimeToRun);
        return true;
      }
      catch (Exception exception) {
        logger.LogError(exception, string.Empty);
        dueTime = null;
        return false;
      }
    }
  }
  public class IndicatorValidationSubscriptionParams : SignalRSubscriptionParams {
    public required long IndicatorId { get; set; }

    /// <summary>
    /// Only IndicatorId takes part in equality and hashing, so two requests for the same indicator
    /// compare equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj is IndicatorValidationSubscriptionParams other && IndicatorId == other.IndicatorId;
    }

    public override int GetHashCode()
    {
      return HashCode.Combine(IndicatorId);
    }
  }
  public sealed class IndicatorValidationSubscription : SignalRSubscription<IndicatorValidationSubscriptionParams> {
    private IDisposable subscription;
    private readonly IndicatorValidationNotificationService indicatorValidationNotificationService;

    public IndicatorValidationSubscription(IndicatorValidationNotificationService indicatorValidationNotificationService, ISignalRClient client, IndicatorValidationSubscriptionParams request)
      : base(client, request)
    {
      this.indicatorValidationNotificationService = indicatorValidationNotificationService;
    }

    public override void Subscribe()
    {
      // Each DTO registered for this client's indicator is forwarded to the client. The handle is
      // stored so Dispose can end delivery.
      subscription = indicatorValidationNotificationService.Subscribe(
        dto => dto.IndicatorId == Request.IndicatorId,
        dto => Client.IndicatorValidationStatusChanged(dto));
    }

    public override void Dispose()
    {
      // The null-conditional call makes Dispose harmless before Subscribe has run.
      subscription?.Dispose();
    }
  }
}
