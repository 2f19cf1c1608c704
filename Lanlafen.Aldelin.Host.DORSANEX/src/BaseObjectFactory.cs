/*
 * Generic base for factories that turn an XML source object into an ORM entity of type TEntity and
 * return it mapped to TResult. The lookup helpers build a reflection-based `Name` equality
 * predicate and query through Query. The existence helpers wrap those lookups and throw
 * InvalidOperationException. Create, CreateOrUpdate, Update and Remove locate the entity by the
 * name that the subclass's GetName returns. They then call Fill, which runs the subclass's
 * InnerFill followed by the extra fields, and map the result with the injected mapper.
 * UpdateEntitySet brings a related EntitySet in line with a list of source keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class BaseObjectFactory<TEntity, TSource, TResult>
      : IReferenceBookFactory<TSource, TResult>
    where TEntity : Entity, IDPADomainObject, new()
    where TResult : XmlTaskResultBase
    where TSource : ExtraFieldContainerXml
  {
    #region private methods

    /// <summary>
    /// Builds `x =&gt; name == x.Name` as an expression tree rather than a delegate, so that Query
    /// can translate the name filter into the database query.
    /// </summary>
    private Expression<Func<T, bool>> GetNameEqualityExpression<T>(string name) where T:class, IEntity
    {
      var nameProperty = typeof(T).GetProperty("Name");
      // Checking first gives a message naming the type, before Expression.Property would fail on
      // the missing member.
      if (nameProperty == null)
      {
        throw new InvalidOperationException($"Type '{typeof(T).Name}' have not property 'Name'");
      }
      
      var c = Expression.Constant(name);
      var parameter = Expression.Parameter(typeof(T));
      var member = Expression.Property(parameter, "Name");
    
      return Expression.Lambda<Func<T, bool>>(Expression.Equal(c, member), parameter);
    }

    #endregion

    #region entity helper methods


    /// <summary>
    /// Получить запись по индивидуальному имени
    /// </summary>
    /// <typeparam name="T">Тип записи</typeparam>
    /// <param name="name">Имя записи</param>
    /// <param name="additionalExpression">Дополнительное условие выборки</param>
    public T GetFirstOrDefault<T>(string name, Expression<Func<T, bool>> additionalExpression = null) where T : class, IEntity
    {
      // When an extra condition is given, it is applied as a Where before the name predicate, so a
      // record must satisfy both. The method returns null when nothing matches.
      var nameEx = GetNameEqualityExpression<T>(name);
      var nameQuery = Query.All<T>();
        
      if (additionalExpression != null)
      {
        nameQuery = nameQuery.Where(additionalExpression);
      }

      return nameQuery.FirstOrDefault(nameEx);
    }

    /// <summary>
    /// Получить запись по id или выбросить исключение
    /// </summary>
    public T GetOrThrow<T>(long id) where T : class, IEntity
    {
      var entity = Query.SingleOrDefault<T>(id);
      if (entity == null)
      {
        throw new InvalidOperationException($"Object of type '{typeof(T).Name}' with id '{id}' not found");
      }

      return entity;
    }
    
    
    /// <summary>
    /// Получить запись по имени или выбросить исключение
    /// </summary>
    public T GetOrThrow<T>(string name) where T : class, IEntity
    {
      var nameEx = GetNameEqualityExpression<T>(name);
      var entity = Query.All<T>().FirstOrDefault(nameEx);
      if (entity == null)
      {
        throw new InvalidOperationException($"Object of type '{typeof(T).Name}' with name '{name}' not found");
      }

      return entity;
    }
    
    /// <summary>
    /// Получить запись по ключу
    /// </summary>
    public T GetOrThrow<T>(string id, Func<T, string> idExpr) where T : class, IEntity
    {
      // idExpr is a compiled delegate, not an expression, so it cannot be translated. AsEnumerable
      // makes the filter run in memory over the entities of T that the query returns.
      var entity = Lanlafen.Orm.Query.All<T>().AsEnumerable().FirstOrDefault(x => idExpr(x) == id);
      if (entity == null)
      {
        throw new InvalidOperationException($"Object of type '{typeof(T).Name}' with name '{id}' not found");
      }

      return entity;
    }

    /// <summary>
    /// Возвращает, существует ли объект с заданным Id
    /// </summary>
    public bool Exists<T>(long id) where T : class, IEntity
    {
      return Query.SingleOrDefault<T>(id) != null;
    }

    /// <summary>
    /// Возвращает, существует ли объект с заданным именем
    /// </summary>
    public bool Exists<T>(string name) where T : class, IEntity
    {
      var nameEx = GetNameEqualityExpression<T>(name);
      // Uses the translatable name predicate with Any, so no entity is loaded just to test
      // existence.
      return Query.All<T>().Any(nameEx);
    }

    /// <summary>
    /// Проверяет наличие записи по id, если запись существует - выбрасывает exception
    /// </summary>
    public void ThrowIfExists<T>(long id) where T : class, IEntity
    {
      if (Exists<T>(id))
      {
        throw new InvalidOperationException(
          $"Object of type '{typeof(T).Name}' with id '{id}' already exists");
      }
    }

    /// <summary>
    /// Проверяет наличие записи по имени, если запись существует - выбрасывает exception
    /// </summary>
    public void ThrowIfExists<T>(string name) where T : class, IEntity
    {
      if (Exists<T>(name))
      {
        throw new InvalidOperationException(
          $"Object of type '{typeof(T).Name}' with name '{name}' already exists");
      }
    }

    /// <summary>
    /// Проверяет наличие записи по id, если записи не существует - выбрасывает exception
    /// </summary>
    public void ThrowIfNotxists<T >(long id) where T : class, IEntity
    {
      if (!Exists<T>(id))
      {
        throw new InvalidOperationException(
          $"Object of type '{typeof(T).Name}' with id '{id}' not found");
      }
    }

    /// <summary>
    /// Проверяет наличие записи по имени, если записи не существует - выбрасывает exception
    /// </summary>
    public void ThrowIfNotExists<T >(string name) where T : class, IEntity
    {
      if (!Exists<T>(name))
      {
        throw new InvalidOperationException(
          $"Object of type '{typeof(T).Name}' with name '{name}' not found");
      }
    }

    #endregion

    protected BaseObjectFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService)
    {
      this.mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
      this.extraFieldsService = extraFieldsService ?? throw new ArgumentNullException(nameof(extraFieldsService));
    }
   

    protected readonly IXmlTaskMapper mapper;
    protected readonly IExtraFieldsService extraFieldsService;

    /// <summary>
    /// Вернуть имя объекта
    /// </summary>
    protected abstract string GetName(TSource xml);

    #region заполнение сущности

    /// <summary>
    /// Внутренний метод заполнения сущности
    /// </summary>
    protected abstract void InnerFill(TEntity destination, TSource source);

    /// <summary>
    /// Запись дополнительных полей в сущность
    /// </summary>
    protected void FillExtraFields(TEntity destination, XmlExtraField[] extraFields)
    {
      // A null entity or a null extra-field array is skipped silently instead of throwing.
      if (destination == null)
      {
        return;
      }

      if (extraFields == null)
      {
        return;
      }

      // Turns the fields into a name-to-value map, for example [A=1, B=2] becomes {A:1, B:2}.
      // ToDictionary throws on two fields with the same Name.
      extraFieldsService.FillExtraFields(destination, extraFields.ToDictionary(f => f.Name, f => f.Value));
    }

    /// <summary>
    /// Заполнить сущность данными из xml
    /// </summary>
    protected void Fill(TEntity entity, TSource source)
    {
      // The subclass fills the entity first and the extra fields are written after it, so this
      // order decides which values are written last.
      InnerFill(entity, source);
      FillExtraFields(entity, source.ExtraFields);
    }

    #endregion

    #region реализация IReferenceBookFactory

    /// <inheritdoc />
    public virtual TResult Create(TSource source)
    {
      // Rejects a duplicate name before any new entity is constructed.
      ThrowIfExists<TEntity>(GetName(source));

      var entity = new TEntity();
      Fill(entity, source);

      return mapper.Map<TResult>(entity);
    }

    /// <inheritdoc />
    public virtual TResult CreateOrUpdate(TSource source)
    {
      // No duplicate check is needed here: an existing entity with the name is reused, and a new
      // one is created only when none is found.
      var entity = GetFirstOrDefault<TEntity>(GetName(source));
      if (entity == null)
      {
        entity = new TEntity();
      }

      Fill(entity, source);
      return mapper.Map<TResult>(entity);
    }

    /// <inheritdoc />
    public virtual TResult Update(string name, TSource source)
    {
      var entity = GetOrThrow<TEntity>(name);
      // The collision check runs only when the name changes. For example, renaming "A" to "B"
      // throws if "B" already exists, while keeping "A" skips the check because the match would be
      // this entity itself.
      if (name != GetName(source))
      {
        ThrowIfExists<TEntity>(GetName(source));
      }

      Fill(entity, source);
      return mapper.Map<TResult>(entity);
    }

    /// <inheritdoc />
    public virtual void Remove(string name)
    {
      var entity = GetOrThrow<TEntity>(name);
      entity.Remove();
    }

    #endregion

    #region работа с EntitySet

    /// <summary>
    /// Keys both sides and reconciles them. For example, a destination holding {a, b} and sources
    /// {b, c} loses a and gains c, while b is left untouched.
    /// </summary>
    protected void UpdateEntitySet<TSetSource, TSetEntity>(TSetSource[] sources,
      Func<TSetSource, string> sourceIdSelector, EntitySet<TSetEntity> destination,
      Func<TSetEntity, string> destinationIdSelector)
      where TSetSource : class
      where TSetEntity : Entity
    {
      // The HashSet collapses duplicate source keys, so each new key is added once.
      var sourceNames = new HashSet<string>(sources.Select(sourceIdSelector));

      // This is a snapshot taken before any removal. ToDictionary throws if two members of the set
      // share a key.
      var existingEntities =
        destination.AsEnumerable().ToDictionary(x => destinationIdSelector(x));

      var newNames = sourceNames.Where(x => !existingEntities.ContainsKey(x));

      // The loop enumerates the snapshot, not the EntitySet, so removing from destination inside
      // the loop does not change what is being enumerated.
      foreach (var er in existingEntities)
      {
        if (!sourceNames.Contains(er.Key))
        {
          destination.Remove(er.Value);
        }
      }

      // newNames is evaluated lazily at this point. GetOrThrow throws on the first key with no
      // matching entity, after the removals above have already been made.
      destination.AddRange(newNames.Select(x => GetOrThrow<TSetEntity>(x, destinationIdSelector)));
    }

    #endregion
  }
}
