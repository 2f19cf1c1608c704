using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>API контроллер для работы с шаблонами отчетов</summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ReportTemplatesController : Controller
    {
        /// <summary>Репозиторий шаблонов отчётов</summary>
        private readonly IRepository<ReportTemplateLocalizedInfoDto> repository;

        /// <summary>
        /// The report service, the build coordinator and the generated-reports store are injected
        /// here, and their fields are declared next to the actions that use them.
        /// </summary>
        public ReportTemplatesController(
            IRepository<ReportTemplateLocalizedInfoDto> repository,
            ReportService reportService,
            ReportBuildCoordinator reportsBuilderCoordinator,
            GeneratedReportsStore generatedReportsStore)
        {
            this.repository = repository;
            this.reportService = reportService;
            this.reportsBuilderCoordinator = reportsBuilderCoordinator;
            this.generatedReportsStore = generatedReportsStore;
        }

        /// <summary>Получение пагинированного списка шаблонов отчетов</summary>
        /// <param name="gridOptions">Модель пагинации выборки</param>
        /// <returns>Пагинированный список шаблонов отчетов</returns>
        [HttpPost]
        public GridRequestResult<ReportTemplateLocalizedInfoDto> Grid([FromBody] GridRequestOptions gridOptions)
        {
            // The whole template repository is paged and filtered by the grid options, and the
            // identity projection returns the template items unchanged.
            return repository.Get().ToGridRequestResult(gridOptions, (ReportTemplateLocalizedInfoDto v) => v);
        }

        private readonly ReportService reportService;

        /// <summary>Запуск создания отчета</summary>
        /// <param name="reportTemplateId">Идентификатор шаблона отчета</param>
        /// <param name="data">Данные, необходимые для построения отчета</param>
        /// <param name="userProvider">Поставщик текущего пользователя</param>
        /// <returns>Уникальный идентификатор создаваемого отчета</returns>
        [HttpPost("{reportTemplateId}/build")]
        public Guid Build(Guid reportTemplateId,
            [FromBody] ReportUrlDataModel data,
            [FromServices] ICurrentUserProvider userProvider)
        {
            var userId = userProvider.GetCurrentUserId();
            // The build is tied to the current user, and the returned Guid is the key that the
            // wait, cancel, get and log actions expect.
            return reportService.RunReport(reportTemplateId, data, userId);
        }

        private readonly ReportBuildCoordinator reportsBuilderCoordinator;

        /// <summary>Ждёт готовности отчёта с генерированным GUID</summary>
        /// <param name="generatedReportGuid">Уникальный идентификатор создаваемого отчета</param>
        /// <param name="lastMessageRow">Последняя строка записи лога (по умолчанию - большое значение int32)</param>
        /// <param name="cancellationToken">Токен</param>
        /// <returns>Статус и, возможно, последняя запись лога, если не была переданы</returns>
        [HttpGet("{generatedReportGuid}/wait")]
        public async Task<PendingFileStatus> Wait(Guid generatedReportGuid,
            [FromQuery] int lastMessageRow = int.MaxValue,
            CancellationToken cancellationToken = default)
        {
            // With the default int.MaxValue the coordinator treats all log rows as already seen.
            // The request's cancellation token ends the wait early when the client disconnects.
            return await reportsBuilderCoordinator.WaitForFileAsync(generatedReportGuid, lastMessageRow, cancellationToken);
        }

        /// <summary>Отменяет генерацию отчёта</summary>
        /// <param name="generatedReportGuid">Уникальный идентификатор создаваемого отчета</param>
        [HttpPost("{generatedReportGuid}/cancel")]
        public void Cancel(Guid generatedReportGuid)
        {
            // Cancellation goes through the same coordinator that tracks waits, so a pending Wait
            // on this Guid is expected to observe it.
            reportsBuilderCoordinator.CancelReport(generatedReportGuid);
        }

        private readonly GeneratedReportsStore generatedReportsStore;

        /// <summary>Возвращает файл построенного отчёта</summary>
        /// <param name="generatedReportGuid">Уникальный идентификатор построенного отчета</param>
        [HttpGet("{generatedReportGuid}/get"), ProducesResponseType(typeof(byte[]), 200)]
        public ActionResult Get(Guid generatedReportGuid)
        {
            // A missing report raises a plain Exception with a localized message, not a 404, so
            // the client sees a server error.
            var result = generatedReportsStore.GetReport(generatedReportGuid) ??
                throw new Exception(ResourceManager.GetString("reportNotFound"));
            // A stored entry may exist without a body, for instance when the build has not
            // produced a file, and that case gets its own message.
            if (result.FileBody == null)
            {
                throw new Exception(ResourceManager.GetString("reportHasNoContent"));
            }
            // The MIME type comes from the stored file name's extension, and the same name is used
            // as the download name.
            return new FileContentResult(result.FileBody, MimeTypeHelper.Get(Path.GetExtension(result.FileName))) { FileDownloadName = result.FileName };
        }

        /// <summary>Возвращает файл лога построения отчёта</summary>
        /// <param name="generatedReportGuid">Уникальный идентификатор построенного отчета</param>
        [HttpGet("{generatedReportGuid}/log"), ProducesResponseType(typeof(byte[]), 200)]
        public ActionResult Log(Guid generatedReportGuid)
        {
            // The log lookup mirrors Get with its own messages, so a report may be present while
            // its log is not, or the reverse.
            var result = generatedReportsStore.GetLog(generatedReportGuid) ??
                throw new Exception(ResourceManager.GetString("reportLogNotFound"));
            if (result.FileBody == null)
            {
                throw new Exception(ResourceManager.GetString("reportLogHasNoContent"));
            }
            return new FileContentResult(result.FileBody, MimeTypeHelper.Get(Path.GetExtension(result.FileName))) { FileDownloadName = result.FileName };
        }

        /// <summary>Возвращает список интерфейсов, которые обрабатывает отчёт</summary>
        /// <param name="templateId">Идентификатор шаблона отчёта</param>
        /// <returns>Массив имён типов с полной информацией о типе</returns>
        [HttpGet("{templateId}/reportOptions")]
        public async Task<object[]> GetReportOptions(Guid templateId)
        {
            // Each option is wrapped in an anonymous object with a single property named o, so the
            // JSON holds objects with an "o" field, not bare values.
            return (await reportService.GetReportOptionsAsync(templateId)).Select(o => (object)new { o }).ToArray();
        }
    }
}
