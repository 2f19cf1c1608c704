/*
 * Exposes authorized HTTP endpoints under api/DashboardSetting for listing, paging, counting,
 * saving, removing and loading report settings tied to dashboard widgets. Reads go through the
 * static Query entry point and build a SimpleReportSettingModel from each ExcelReportSetting,
 * using the injected template repositories. Saves either update a found setting in place or hand
 * creation to the template service.
 */
using DORSANEX.Core.Grid;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Settings;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers.Dashboards;

[Authorize]
[Route("api/[controller]")]
public class DashboardSettingController(IPredefinedExcelTemplateService templateService) : Controller
{
    private readonly IPredefinedExcelTemplateService templateService = templateService;

    [HttpGet("getReportTypes")]
    public IEnumerable<SelectItem<long>> GetReportTypes()
    {
        // Lists every ReportType enum value as a select item with a long key, whatever settings
        // are stored.
        return Lanlafen.Aldelin.Host.Base.EnumExtensions.GetAllItems<ReportType>().GetEnumSelectItems();
    }

    [HttpGet("getReportSettings")]
    public SimpleReportSettingModel[] GetAllReportSettings([FromServices] IRepository<ReportTemplateInfo> templateInfoRepository, [FromServices] IRepository<ExcelReportTemplate> excelReportTemplateRepository)
    {
        // Returns the settings of all widgets, unfiltered and unpaged, with each row built using
        // both repositories.
        return Query.All<ExcelReportSetting>().Select(rs => new SimpleReportSettingModel(rs, templateInfoRepository, excelReportTemplateRepository)).ToArray();
    }

    [HttpPost("getReportSettings/{widgetName}")]
    public ActionResult GetReportSettings(string widgetName, [FromBody] GridRequestOptions gridOptions,
        [FromServices] IRepository<ReportTemplateInfo> templateInfoRepository, [FromServices] IRepository<ExcelReportTemplate> excelReportTemplateRepository)
    {
        // Only settings whose WidgetName equals the route value reach ToGridRequestResult, along
        // with the grid options and the per-row projection.
        return new ObjectResult(Query.All<ExcelReportSetting>().Where(reportSetting => reportSetting.WidgetName == widgetName).ToGridRequestResult(gridOptions, reportSetting => new SimpleReportSettingModel(reportSetting, templateInfoRepository, excelReportTemplateRepository)));
    }

    [HttpPost("getReportSettingsTotalCount/{widgetName}")]
    public int GetReportSettingsTotalCount(string widgetName, [FromBody] GridRequestOptions gridOptions)
    {
        // Counts ReportSetting rows for the widget, with the grid options passed on to GetCount.
        return Query.All<ReportSetting>().Where(rs => rs.WidgetName == widgetName).GetCount(gridOptions);
    }

    [HttpPost("saveReportSetting/{widgetName}"), Demand(ExcelReportPermission.ManageReportTemplates)]
    public long SaveReportSetting(string widgetName, [FromBody] ReportSettingModel reportSettingModel, [FromServices] IRepository<ReportTemplateInfo> repository)
    {
        ArgumentNullException.ThrowIfNull(reportSettingModel, nameof(reportSettingModel));
        ArgumentNullException.ThrowIfNull(widgetName, nameof(widgetName));

        // An Id of zero or below, or one with no stored setting, falls through to creation, so the
        // returned Id then belongs to a new setting.
        if (reportSettingModel.Id > 0)
        {
            var reportSetting = Query.SingleOrDefault<ReportSetting>(reportSettingModel.Id);
            if (reportSetting != null)
            {
                var excelReportSetting = reportSetting as ExcelReportSetting;
                // An empty or null output name is replaced by the name of the template whose Guid
                // matches ReportTemplateId. For example, an empty name and a template named Sales
                // give Sales before filtering. First throws when no template matches.
                var outputFileName = FileNameHelper.GetFilteredFileName(
                    string.IsNullOrEmpty(reportSettingModel.ReportOutputFileName)
                        ? repository.Get().First(t => t.Guid == reportSettingModel.ReportTemplateId).Name
                        : reportSettingModel.ReportOutputFileName, ".");

                excelReportSetting.Update(reportSettingModel, outputFileName);

                return reportSettingModel.Id;
            }
        }

        // Creation passes the output file name as received, without the template-name fallback or
        // filtering done on update.
        return templateService.CreateReportSetting(widgetName, reportSettingModel.ReportTemplateId, reportSettingModel.Name, reportSettingModel.ReportOutputFileName).Id;
    }

    [HttpPost("removeReportSetting/{reportSettingId}"), Demand(ExcelReportPermission.ManageReportTemplates)]
    public string RemoveReportSetting(long reportSettingId)
    {
        var reportSetting = Query.Single<ReportSetting>(reportSettingId);

        // Read before Remove so the removed setting's name can still be returned.
        var name = reportSetting.Name;

        reportSetting.Remove();

        return name;
    }

    [HttpPost("getReportSetting/{reportSettingId}")]
    public ReportSettingModel GetReportSetting(long reportSettingId, [FromBody] ReportOptionsModel reportOptionsModel, [FromServices] IReportSettingsService reportSettingsService)
    {
        return reportSettingsService.GetWithOptions(reportSettingId, reportOptionsModel);
    }
}
