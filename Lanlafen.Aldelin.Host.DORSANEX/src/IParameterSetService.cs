using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Provides common manipulation with named parameter set
  /// </summary>
  public interface IParameterSetService
  {
    /// <summary>
    /// Gets id of ParameterSet
    /// </summary>
    /// <param name="id">ParameterSetId</param>
    /// <returns>ParameterSetViewModel</returns>
    public ParameterSetBaseModel Get(long id);

    /// <summary>
    /// Gets list of all subsets
    /// </summary>
    public ParameterSetBaseModel[] GetList();

    /// <summary>
    /// Creates ParameterSet
    /// </summary>
    /// <param name="model">InputData model</param>
    /// <returns>ParameterSetViewModel</returns>
    public ParameterSetBaseModel Create(ParameterSetBaseModel model);

    /// <summary>
    /// Updates ParameterSet
    /// </summary>
    /// <param name="model">InputData model</param>
    /// <returns>ParameterSetViewModel</returns>
    public ParameterSetBaseModel Update(ParameterSetBaseModel model);

    /// <summary>
    /// Clone ParameterSet
    /// </summary>
    /// <param name="id">ParameterSetId</param>
    /// <returns>ParameterSetViewModel</returns>
    public ParameterSetBaseModel Clone(long id);

    /// <summary>
    /// Deletes ParameterSet with all parameters included
    /// </summary>
    /// <param name="id">ParameterSetId</param>
    public void Delete(long id);

    /// <summary>
    /// BulkDelete ParameterSets with all parameters included
    /// </summary>
    /// <param name="ids">ParameterSetsIds</param>
    public void BulkDelete(long[] ids);

    /// <summary>
    /// Gets grid
    /// </summary>
    /// <param name="options">Grid options</param>
    public GridRequestResult<ParameterSetGridModel> GetGrid(GridRequestOptions options);

    /// <summary>
    /// Gets parameters which currently belong to or can be linked with a ParameterSet
    /// </summary>
    /// <param name="id">ParameterSetId</param>
    /// <returns>Range of IdName models</returns>
    public IdNameModel[] GetParameters(long id);

    /// <summary>
    /// Gets work centers which are currently linked to a ParameterSet
    /// </summary>
    /// <param name="id">ParameterSetId</param>
    public IdNameModel[] GetLinkedWorkCenters(long id);
  }
}
