using DORSANEX.Core;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>Контроллер настроек отчётов</summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ReportSettingsController : Controller
    {
        /// <summary>Возвращает объект настройки отчёта по идентификатору</summary>
        /// <param name="id">Идентификатор настройки отчёта</param>
        /// <param name="service">Сервис</param>
        /// <returns>Найденная настройка отчёта</returns>
        [HttpGet("{id}/get")]
        public ReportSettingModel Get(long id,
            [FromServices] IReportSettingsService service)
        {
            // Only [Authorize] guards this read, so any signed-in user can fetch any setting by
            // id; the Demand check applies only to the write actions.
            return service.Get(id);
        }

        /// <summary>Создаёт новую настройку отчёта</summary>
        /// <param name="model">Объект, представляющий новую настройку отчёта</param>
        /// <param name="service">Сервис</param>
        /// <returns>Созданная настройка отчёта</returns>
        [HttpPost("create")]
        [Demand(ExcelReportPermission.ManageReportTemplates)]
        public ReportSettingModel Create([FromBody] ReportSettingInputModel model,
            [FromServices] IReportSettingsService service)
        {
            // Create, Update and Delete share one Demand id, so a user allowed to create a setting
            // can also change or remove any setting.
            return service.Add(model);
        }

        /// <summary>Обновляет настройку отчёта по ID</summary>
        /// <param name="model">Объект, представляющий настройку отчёта</param>
        /// <param name="service">Сервис</param>
        /// <returns>Обновлённая настройка отчёта</returns>
        [HttpPost("update")]
        [Demand(ExcelReportPermission.ManageReportTemplates)]
        public ReportSettingModel Update([FromBody] ReportSettingInputModel model,
            [FromServices] IReportSettingsService service)
        {
            // The id of the setting to change comes from the model body rather than the route, so
            // a client must put it in the model.
            return service.Update(model);
        }

        /// <summary>Удаление целевой настройки отчёта</summary>
        /// <param name="id">Идентификатор настройки для удаления</param>
        /// <param name="service">Сервис</param>
        [HttpPost("{id}/delete")]
        [Demand(ExcelReportPermission.ManageReportTemplates)]
        public void Delete(long id,
            [FromServices] IReportSettingsService service)
        {
            // The action returns void, so a successful delete reaches the client as an empty
            // success response.
            service.Delete(id);
        }

        /// <summary>Получение пагинированного списка настроек отчётов на форму</summary>
        /// <param name="widgetName">Имя виджета, для которого запрашиваются настройки отчёта</param>
        /// <param name="gridOptions">Модель пагинации выборки</param>
        /// <param name="service">Сервис</param>
        [HttpPost("getReportSettings/{widgetName}")]
        public GridRequestResult<ReportSettingModel> GetReportSettings(string widgetName,
            [FromBody] GridRequestOptions gridOptions,
            [FromServices] IReportSettingsService service)
        {
            // The widget name from the route limits the grid to settings saved for that widget,
            // and the body carries the paging options.
            return service.GetGrid(widgetName, gridOptions);
        }

        /// <summary>Возвращает объект настройки отчёта по ID и переопределяет параметры отчета</summary>
        /// <param name="reportSettingId">Идентификатор настройки отчёта</param>
        /// <param name="reportOptionsModel">Модель, которая переопределяет параметры отчета</param>
        /// <param name="service">Сервис</param>
        /// <returns>Настройка отчёта</returns>
        [HttpPost("getReportSetting/{reportSettingId}")]
        public ReportSettingModel GetReportSetting(long reportSettingId,
            [FromBody] ReportOptionsModel reportOptionsModel,
            [FromServices] IReportSettingsService service)
        {
            // The body's options are passed with the stored setting to the service, which returns
            // the setting with those report parameters overridden.
            return service.GetWithOptions(reportSettingId, reportOptionsModel);
        }
    }
}
