using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Provides common manipulation with parameters
  /// </summary>
  public interface IParameterService
  {
    /// <summary>
    /// Gets id of parameter
    /// </summary>
    /// <param name="id">ParameterId</param>
    /// <returns>ParameterViewModel</returns>
    public ParameterViewModel Get(long id);

    /// <summary>
    /// Gets list of all parameters
    /// </summary>
    public ParameterViewModel[] GetList();

    /// <summary>
    /// Creates parameter
    /// </summary>
    /// <param name="model">InputData model</param>
    /// <returns>ParameterViewModel</returns>
    public ParameterViewModel Create(ParameterInputModel model);

    /// <summary>
    /// Updates parameter
    /// </summary>
    /// <param name="model">InputData model</param>
    /// <returns>ParameterViewModel</returns>
    public ParameterViewModel Update(ParameterInputModel model);

    /// <summary>
    /// Clones parameter
    /// </summary>
    /// <param name="id">ParameterId</param>
    /// <returns>ParameterViewModel</returns>
    public ParameterViewModel Clone(long id);

    /// <summary>
    /// Deletes parameter
    /// </summary>
    /// <param name="id">ParameterId</param>
    public void Delete(long id);

    /// <summary>
    /// Deletes a bunch of parameters
    /// </summary>
    /// <param name="ids">ParameterIds</param>
    public void BulkDelete(long[] ids);

    /// <summary>
    /// Gets grid
    /// </summary>
    /// <param name="parameterSetId">SubsetId</param>
    /// <param name="options">Grid options</param>
    public GridRequestResult<ParameterGridModel> GetGrid(long parameterSetId, GridRequestOptions options);
  }
}
