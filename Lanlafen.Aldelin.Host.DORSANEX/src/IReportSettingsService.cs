using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Reports service
  /// </summary>
  public interface IReportSettingsService : IEditRepository<ReportSettingInputModel, ReportSettingModel>
  {
    /// <summary>
    /// Get report setting
    /// </summary>
    /// <returns>ReportSettingModel</returns>
    public ReportSettingModel Get(long id);

    /// <summary>
    /// Get report with new options
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="reportOptionsModel">Options model</param>
    /// <returns>ReportSettingModel</returns>
    public ReportSettingModel GetWithOptions(long id, ReportOptionsModel reportOptionsModel);

    /// <summary>
    /// GetGrid Grid for all widget reports
    /// </summary>
    /// <returns>IEnumerable of ReportSettingViewModel</returns>
    public GridRequestResult<ReportSettingModel> GetGrid(string widgetName, GridRequestOptions gridRequestOptions);
  }
}
