using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Provides methods for managing relation between programs and machines.
  /// </summary>
  public interface IProgramModuleHistoryService
  {
    /// <summary>
    /// Gets historical data about subprogram files and their text, uploaded on when, using requested equipment
    /// </summary>
    /// <param name="filter">The filter.</param>
    GridRequestResult<HistoryItemModel> GetGrid(HistoryGridFilter filter);
  }
}
