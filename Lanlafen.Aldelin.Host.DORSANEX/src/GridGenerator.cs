/*
 * Abstract bases that turn an entity query into grid results. Subclasses supply the query and the
 * mapping from entity to model. The base hands both to GridRequestProcessor, together with the
 * request options and the Rename hook, to produce records or a count. The three-argument variant
 * first converts the request's untyped Parameters into TParameters and passes them to the query.
 * GetRecords and GetTotalCount each call GetData, so the query is built separately for each of
 * them.
 */
using DORSANEX.Core.Grid;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class GridGenerator<TEntity, TModel> : IGridGenerator
  {
    /// <summary>
    /// Mapping for model
    /// </summary>
    protected abstract TModel BuildModel(TEntity entity);

    /// <summary>
    /// Данные таблицы
    /// </summary>
    protected abstract IQueryable<TEntity> GetData();

    /// <summary>
    /// Rename fields for advanced sorting
    /// </summary>
    protected virtual string Rename(string fieldName)
    {
      return fieldName;
    }

    public virtual object GetRecords(GridRequestOptionsWithParameters gridOptions)
    {
      return GridRequestProcessor.ToGridRequestResult<TEntity, TModel>(GetData(), gridOptions, BuildModel, Rename);
    }

    public int GetTotalCount(GridRequestOptionsWithParameters gridOptions)
    {
      return GridRequestProcessor.GetCount<TEntity>(GetData(), gridOptions, Rename);
    }
  }


  /// <summary>
  /// Предоставляет данные для таблицы
  /// </summary>
  /// <typeparam name="TEntity">Тип сущности данных</typeparam>
  /// <typeparam name="TModel">Тип модели отображения</typeparam>
  public abstract class GridGenerator<TEntity, TModel, TParameters> : IGridGenerator
  {
    /// <summary>
    /// Mapping for model
    /// </summary>
    protected abstract TModel BuildModel(TEntity entity);

    protected abstract IQueryable<TEntity> GetData(TParameters parameters);

    /// <summary>
    /// Rename fields for advanced sorting
    /// </summary>
    protected virtual string Rename(string fieldName)
    {
      return fieldName;
    }

    private TParameters GetParameters(object parameters)
    {
      switch (parameters)
      {
        case JObject jParameters:
          return jParameters.ToObject<TParameters>();
        default:
          // A JObject is deserialized with ToObject. Any other value goes through
          // Convert.ChangeType, so the string "42" becomes 42 for a long TParameters. A null value
          // throws InvalidCastException when TParameters is a value type such as long, and a value
          // that cannot be converted also throws.
          return (TParameters) Convert.ChangeType(parameters, typeof(TParameters));
      }
    }

    public object GetRecords(GridRequestOptionsWithParameters gridOptions)
    {
      var parameters = GetParameters(gridOptions.Parameters);
      return GridRequestProcessor.ToGridRequestResult<TEntity, TModel>(GetData(parameters), gridOptions, BuildModel, Rename);
    }

    public int GetTotalCount(GridRequestOptionsWithParameters gridOptions)
    {
      var parameters = GetParameters(gridOptions.Parameters);
      return GridRequestProcessor.GetCount<TEntity>(GetData(parameters), gridOptions, Rename);
    }
  }
}
