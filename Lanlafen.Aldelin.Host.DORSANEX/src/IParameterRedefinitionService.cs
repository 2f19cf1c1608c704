using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Parameters together with their redefinitions inside parameter sets.
  /// </summary>
  public interface IParameterRedefinitionService
  {
    /// <summary>
    /// The context selects which parameter set's redefinitions are returned with the parameter.
    /// </summary>
    public ParameterWithRedefinitionsViewModel Get(long id, ParameterSetContext context);

    /// <summary>
    /// Redefines parameter in subset
    /// </summary>
    /// <param name="model">InputData</param>
    /// <returns>ParameterViewModel</returns>
    public ParameterWithRedefinitionsViewModel Redefine(ParameterWithRedefinitionsInputModel model);

    /// <summary>
    /// Gets grid
    /// </summary>
    /// <param name="parameterSetId">SubsetId</param>
    /// <param name="options">Grid options</param>
    public GridRequestResult<ParameterWithRedefinitionsGridModel> GetGrid(long parameterSetId, ParameterRedefinitionGridRequestOptions options);
  }
}
