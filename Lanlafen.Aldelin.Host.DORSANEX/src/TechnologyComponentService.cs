using Lanlafen.Aldelin.Host.DORSANEX.Technologies.Component;
using System;
using System.Linq;
using AutoMapper.QueryableExtensions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Service for managing <see cref="TechnologyComponent"/>.
/// </summary>
public class TechnologyComponentService : ITechnologyComponentService
{
  private readonly ITechnologyComponentMapper mapper;

  /// <summary>
  /// Gets a entity or view model by specified Id.
  /// </summary>
  /// <typeparam name="T">Entity or view type</typeparam>
  /// <param name="id">Technology component Id.</param>
  /// <returns>Required technology component entity or view model.</returns>
  /// <exception cref="InvalidOperationException">Technology component not found.</exception>
  public T Get<T>(long id)
  {
    // SingleOrDefault gives null for an unknown id, which is reported as an
    // InvalidOperationException instead of an empty result.
    var component = Query.All<TechnologyComponent>().SingleOrDefault(cc => cc.Id == id);
    if (component is null)
    {
      throw new InvalidOperationException("Technology component not found");
    }

    return mapper.Map<T>(component);
  }

  /// <summary>
  /// Gets query with technology components, specified by entity or view model.
  /// </summary>
  /// <typeparam name="T">Entity or view model.</typeparam>
  /// <returns>Query with component technologies.</returns>
  public IQueryable<T> Get<T>()
  {
    // The projection is applied to the query itself, so the mapping to T is part of the query and
    // nothing runs until the caller enumerates it.
    return Query
      .All<TechnologyComponent>()
      .ProjectTo<T>(mapper.GetMapConfiguration());
  }

  /// <summary>
  /// Gets query with technology components, assigned to specified technology operation.
  /// </summary>
  /// <typeparam name="T">Entity or view model.</typeparam>
  /// <param name="technologyOperationId">Owned technology operation for which components should bne queried.</param>
  /// <returns>Query with component technologies, assigned to specified technology operation.</returns>
  public IQueryable<T> GetByOperation<T>(long technologyOperationId)
  {
    // Filtering goes through the owning operation's id; an unknown operation id gives an empty
    // query, not an exception.
    return Query
      .All<TechnologyComponent>()
      .Where(cc => cc.Operation.Id == technologyOperationId)
      .ProjectTo<T>(mapper.GetMapConfiguration());
  }

  /// <summary>
  /// Create technology component, assigned to specified operation.
  /// </summary>
  /// <typeparam name="T">Result view model.</typeparam>
  /// <param name="model">Model, defined params ffor new technology component.</param>
  /// <returns>Created component technology.</returns>
  /// <exception cref="InvalidOperationException">Owned operation not found.</exception>
  public T Create<T>(TechnologyComponentEditModel model)
  {
    // The owning operation is checked first, so a request where both ids are unknown reports the
    // missing operation.
    var operation = Query.All<TechnologyOperation>().SingleOrDefault(op => op.Id == model.OperationId);
    if (operation is null)
    {
      throw new InvalidOperationException("Owned operation not found");
    }

    var component = Query.All<ReferenceBookOfProducts>().SingleOrDefault(pv => pv.Id == model.ComponentProductId);
    if (component is null)
    {
      throw new InvalidOperationException("Component product not found");
    }

    // The new component is attached to the operation through its constructor, the same way the
    // cloner creates component copies.
    var result = new TechnologyComponent(operation, component, model.Quantity, model.SupplyingType);
    return mapper.Map<T>(result);
  }

  /// <summary>
  /// Updates the specified technology component.
  /// </summary>
  /// <typeparam name="T">Result view model.</typeparam>
  /// <param name="model">Model, defined params for technology component.</param>
  /// <returns>Changed component technology.</returns>
  /// <exception cref="InvalidOperationException">
  /// Technology component not found.
  /// or
  /// Component product not found.
  /// </exception>
  public T Update<T>(TechnologyComponentEditModel model)
  {
    // The owning operation in the model is not read here; an update never moves a component to
    // another operation.
    var component = Query.All<TechnologyComponent>().SingleOrDefault(cc => cc.Id == model.Id);
    if (component is null)
    {
      throw new InvalidOperationException("Technology component not found");
    }

    var productComponent = Query.All<ReferenceBookOfProducts>().SingleOrDefault(pv => pv.Id == model.ComponentProductId);
    if (productComponent is null)
    {
      throw new InvalidOperationException("Component product not found");
    }

    // Product, quantity and supplying type are assigned only after both lookups succeed, so a
    // missing product leaves the component unchanged.
    component.Component = productComponent;
    component.Quantity = model.Quantity;
    component.SupplyingType = model.SupplyingType;

    return mapper.Map<T>(component);
  }

  /// <summary>
  /// Removes the specified technology component.
  /// </summary>
  /// <param name="id">Technology component Id.</param>
  /// <exception cref="InvalidOperationException">Technology component not found.</exception>
  public void Remove(long id)
  {
    var component = Query.All<TechnologyComponent>().SingleOrDefault(cc => cc.Id == id);
    if (component is null)
    {
      throw new InvalidOperationException("Technology component not found");
    }

    // An unknown id throws instead of being treated as already removed.
    component.Remove();
  }

  public TechnologyComponentService(ITechnologyComponentMapper mapper)
  {
    this.mapper = mapper;
  }
}
