/*
 * Base class for factories that create, update, upsert and remove ORM entities from XML source
 * objects, keyed by each entity's Name property. Create, CreateOrUpdate and Update get the key
 * from GetName(source) and look the entity up by name. They then call Fill, which runs the
 * subclass's InnerFill and then applies the source's extra fields, and they return the entity
 * mapped to TResult through the mapper. Name lookups use a predicate built at runtime, so a type
 * without a Name property fails only when a lookup runs. UpdateEntitySet syncs an entity set with
 * a list of source ids.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using global::DORSANEX.Core.ImportExport;
using Lanlafen.Orm;

public abstract class BaseObjectXmlFactory<TEntity, TSource, TResult> : IReferenceBookXmlFactory<
  TSource,
  TResult
>
  where TEntity : Entity, IDPADomainObject, new()
  where TResult : XmlTaskResultBase
  where TSource : ExtraFieldContainerXml
{
  #region Fields
  /// <summary>
  /// Turns each filled entity into the TResult returned by Create, CreateOrUpdate and Update.
  /// </summary>
  protected readonly IXmlTaskMapper mapper;
  /// <summary>
  /// Receives the source's extra fields as a name-to-value dictionary in FillExtraFields.
  /// </summary>
  protected readonly IExtraFieldsService extraFieldsService;
  #endregion

  protected BaseObjectXmlFactory(IXmlTaskMapper mapper, IExtraFieldsService extraFieldsService)
  {
    // Both dependencies are required up front, so the constructor throws on null instead of a
    // later call failing.
    this.mapper = mapper ?? throw new ArgumentNullException("mapper");
    this.extraFieldsService = extraFieldsService ?? throw new ArgumentNullException("extraFieldsService");
  }

  /// <summary>
  /// The key used for lookups, for duplicate checks and for the rename check in Update.
  /// </summary>
  protected abstract string GetName(TSource xml);
  /// <summary>
  /// Copies the subclass-specific values; Fill calls it before extra fields are applied.
  /// </summary>
  protected abstract void InnerFill(TEntity destination, TSource source);

  private Expression<Func<T, bool>> GetNameEqualityExpression<T>(string name)
    where T : class, IEntity
  {
    // GetProperty sees only public properties, so this fails before a query is built rather than
    // during translation.
    if (typeof(T).GetProperty("Name") == null)
    {
      throw new InvalidOperationException($"Type '{typeof(T).Name}' have not property 'Name'");
    }

    // For name "Lathe" this builds x => "Lathe" == x.Name, which the query provider can translate.
    var constant = Expression.Constant(name);
    var xx = Expression.Parameter(typeof(T));

    var member = Expression.Property(xx, "Name");
    var compare = Expression.Equal(constant, member);
    var lambda = Expression.Lambda<Func<T, bool>>(compare, xx);

    return lambda;
  }

  public T GetFirstOrDefault<T>(
    string name,
    Expression<Func<T, bool>> additionalExpression = null
  )
    where T : class, IEntity
  {
    var equalExpr = GetNameEqualityExpression<T>(name);
    var source = Query.All<T>();

    if (additionalExpression != null)
    {
      // The extra filter narrows the query before the name match is applied.
      source = source.Where(additionalExpression);
    }

    // Returns null when nothing matches, which CreateOrUpdate uses to decide whether to construct
    // a new entity.
    return source.FirstOrDefault(equalExpr);
  }

  public T GetOrThrow<T>(long id)
    where T : class, IEntity
  {
    var result = Query.SingleOrDefault<T>(id);

    if (result == null)
    {
      throw new InvalidOperationException(
        $"Object of type '{typeof(T).Name}' with id '{id}' not found"
      );
    }

    return result;
  }

  public T GetOrThrow<T>(string name)
    where T : class, IEntity
  {
    var equalExpr = GetNameEqualityExpression<T>(name);
    var result = Query.All<T>().FirstOrDefault(equalExpr);

    if (result == null)
    {
      throw new InvalidOperationException(
        $"Object of type '{typeof(T).Name}' with name '{name}' not found"
      );
    }

    return result;
  }

  public T GetOrThrow<T>(string id, Func<T, string> idExpr)
    where T : class, IEntity
  {
    // idExpr is a compiled delegate rather than an expression, so AsEnumerable loads every T and
    // matches in memory.
    var result = Query.All<T>().AsEnumerable().FirstOrDefault(x => idExpr(x) == id);

    if (result == null)
    {
      throw new InvalidOperationException(
        $"Object of type '{typeof(T).Name}' with name '{id}' not found"
      );
    }

    return result;
  }

  public bool Exists<T>(long id)
    where T : class, IEntity
  {
    return Query.SingleOrDefault<T>(id) != null;
  }

  public bool Exists<T>(string name)
    where T : class, IEntity
  {
    var equalExpr = GetNameEqualityExpression<T>(name);
    // Any stays in the query, so existence is checked without loading the entity.
    return Query.All<T>().Any(equalExpr);
  }

  public void ThrowIfExists<T>(long id)
    where T : class, IEntity
  {
    if (Exists<T>(id))
    {
      throw new InvalidOperationException(
        $"Object of type '{typeof(T).Name}' with id '{id}' already exists"
      );
    }
  }

  public void ThrowIfExists<T>(string name)
    where T : class, IEntity
  {
    if (Exists<T>(name))
    {
      throw new InvalidOperationException(
        $"Object of type '{typeof(T).Name}' with name '{name}' already exists"
      );
    }
  }

  public void ThrowIfNotxists<T>(long id)
    where T : class, IEntity
  {
    if (!Exists<T>(id))
    {
      throw new InvalidOperationException(
        $"Object of type '{typeof(T).Name}' with id '{id}' not found"
      );
    }
  }

  public void ThrowIfNotExists<T>(string name)
    where T : class, IEntity
  {
    if (!Exists<T>(name))
    {
      throw new InvalidOperationException(
        $"Object of type '{typeof(T).Name}' with name '{name}' not found"
      );
    }
  }

  protected void FillExtraFields(TEntity destination, XmlExtraField[] extraFields)
  {
    if (destination == null)
    {
      return;
    }

    if (extraFields == null)
    {
      return;
    }

    // ToDictionary throws ArgumentException if two extra fields share a name.
    var extraFieldsDictionary = extraFields.ToDictionary(f => f.Name, f => f.Value);
    extraFieldsService.FillExtraFields(destination, extraFieldsDictionary);
  }

  protected void Fill(TEntity entity, TSource source)
  {
    // InnerFill runs before the extra fields.
    InnerFill(entity, source);
    FillExtraFields(entity, source.ExtraFields);
  }

  // ReSharper disable once VirtualMemberNeverOverridden.Global
  public virtual TResult Create(TSource source)
  {
    // The name is checked before an entity is constructed, so a duplicate name creates nothing.
    ThrowIfExists<TEntity>(GetName(source));

    var entity = new TEntity();
    Fill(entity, source);

    return mapper.Map<TResult>(entity);
  }

  // ReSharper disable once VirtualMemberNeverOverridden.Global
  public virtual TResult CreateOrUpdate(TSource source)
  {
    // Unlike Create, an existing name is not an error: the found entity is refilled in place.
    var entity = GetFirstOrDefault<TEntity>(GetName(source));

    if (entity == null)
    {
      entity = new TEntity();
    }

    Fill(entity, source);

    return mapper.Map<TResult>(entity);
  }

  // ReSharper disable once VirtualMemberNeverOverridden.Global
  public virtual TResult Update(string name, TSource source)
  {
    var entity = GetOrThrow<TEntity>(name);

    // The new name is checked only when it changes, because an unchanged name would match the
    // entity being updated.
    if (name != GetName(source))
    {
      ThrowIfExists<TEntity>(GetName(source));
    }

    Fill(entity, source);

    return mapper.Map<TResult>(entity);
  }

  // ReSharper disable once VirtualMemberNeverOverridden.Global
  public virtual void Remove(string name)
  {
    var entity = GetOrThrow<TEntity>(name);
    entity.Remove();
  }

  protected void UpdateEntitySet<TSetSource, TSetEntity>(
    TSetSource[] sources,
    Func<TSetSource, string> sourceIdSelector,
    EntitySet<TSetEntity> destination,
    Func<TSetEntity, string> destinationIdSelector
  )
    where TSetSource : class
    where TSetEntity : Entity
  {
    // The HashSet drops repeated source ids; ToDictionary throws if two destination entities share
    // an id.
    var sourceIds = new HashSet<string>(sources.Select(sourceIdSelector));
    var destinationEntities = destination.AsEnumerable();

    var existingEntities = destinationEntities.ToDictionary(x => destinationIdSelector(x));

    var newIds = sourceIds.Where(x => !existingEntities.ContainsKey(x));
    // Example: destination ids {A, B} and source ids {B, C}. A is removed, C is looked up and
    // added, and B is left untouched.
    var deletedEntities = from x in existingEntities where !sourceIds.Contains(x.Key) select x;

    // The query enumerates the dictionary rather than the set, so removing from destination inside
    // the loop is allowed.
    foreach (var deleted in deletedEntities)
    {
      destination.Remove(deleted.Value);
    }

    // Each new id is resolved by scanning all TSetEntity in memory; an id with no match throws and
    // stops the add.
    destination.AddRange(newIds.Select(x => this.GetOrThrow<TSetEntity>(x, destinationIdSelector)));
  }
}
