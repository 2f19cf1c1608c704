/*
 * Manages Excel report templates and the reports built from them. A client starts a build with
 * getReportUrl, which returns a Guid, then passes a generated-report Guid to waitForReport to
 * poll, to getReport to download the file, or to cancelReport to stop it. The build coordinator
 * handles waiting and cancelling, and the generated-reports store holds finished files and the
 * per-user and global listings. Template uploads, edits, resets and removals go through the Excel
 * report service and require the template-management permission, while template reads query the
 * database session directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class ExcelReportController : Controller
    {
        private readonly IDatabaseContext dbContext;
        /// <summary>
        /// Tracks builds in progress; used only for waiting and cancelling.
        /// </summary>
        private readonly ReportBuildCoordinator reportsBuilderCoordinator;
        /// <summary>
        /// Source of finished report files and of the report listings.
        /// </summary>
        private readonly GeneratedReportsStore generatedReportsStore;
        private readonly ExcelReportService excelReportService;

        /// <summary>
        /// Starts building a report from the given Excel report template and returns its identifier.
        /// </summary>
        [HttpPost("getReportUrl/{excelReportTemplateId}")]
        public Guid GetReportUrl(long excelReportTemplateId,
            [FromBody] ReportUrlDataModel data,
            [FromServices] ICurrentUserProvider userProvider,
            [FromServices] ReportService reportService,
            [FromServices] IRepository<ExcelReportTemplate> excelReportTemplates)
        {
            // The template only supplies the id of the report to run; the request body and the
            // current user id are passed on unchanged.
            var excelReportTemplate = excelReportTemplates.Get(excelReportTemplateId);
            var userId = userProvider.GetCurrentUserId();
            return reportService.RunReport(excelReportTemplate.ReportId, data, userId);
        }

        /// <summary>
        /// Waits report completion
        /// </summary>
        /// <returns>HTTP 200 if the report is completed.
        /// HTTP 204 (No Content) if the report is still pending.
        /// HTTP 400 (Bad request) if exception occured during report building.
        /// HTTP 404 (Not Found) if report cannot be found.</returns>
        [ProducesResponseType(200)]
        [ProducesResponseType(204)]
        [ProducesResponseType(typeof(string), 400)]
        [ProducesResponseType(404)]
        [HttpGet("waitForReport/{generatedReportGuid}")]
        public async Task<ActionResult> WaitForReport(Guid generatedReportGuid, CancellationToken cancellationToken)
        {
            // The checks run in the order not found, pending, error, success, so a status that is
            // pending and also carries an error message answers 204 rather than 400.
            var status = await reportsBuilderCoordinator.WaitForFileAsync(generatedReportGuid, cancellationToken);
            if (status.IsNotFound)
            {
                return NotFound();
            }
            if (status.IsPending)
            {
                return NoContent();
            }
            if (status.ErrorMessage != null)
            {
                return BadRequest(status.ErrorMessage);
            }
            return Ok();
        }

        [HttpPost("cancelReport/{generatedReportGuid}")]
        public ActionResult CancelReport(Guid generatedReportGuid)
        {
            this.reportsBuilderCoordinator.CancelReport(generatedReportGuid);
            return Ok();
        }

        [ProducesResponseType(typeof(byte[]), 200)]
        [ProducesResponseType(204)]
        [ProducesResponseType(404)]
        [HttpGet("getReport/{generatedReportGuid}")]
        public ActionResult GetReport(Guid generatedReportGuid)
        {
            var reportFile = generatedReportsStore.GetReport(generatedReportGuid);
            if (reportFile == null)
            {
                return NotFound();
            }

            // A known report with no body yet answers 204, the same code waitForReport gives for a
            // pending build, instead of 404.
            if (reportFile.FileBody == null)
            {
                return NoContent();
            }

            // The MIME type is looked up from the extension of the stored file name, for example
            // ".xlsx" for "plan.xlsx", and that name is sent as the download name.
            var fileContentResult = new FileContentResult(reportFile.FileBody, MimeTypeHelper.Get(Path.GetExtension(reportFile.FileName)))
            {
                FileDownloadName = reportFile.FileName
            };

            return fileContentResult;
        }

        [Demand(ExcelReportPermission.ManageReportTemplates)]
        [HttpPost("createExcelReportTemplate/{name}/{description?}")]
        public async Task<ActionResult> CreateExcelReportTemplate(string name, string description)
        {
            var formFiles = Request.Form?.Files;
            // Exactly one uploaded file is required; an upload with no files or with several
            // answers 400.
            if (formFiles == null || formFiles.Count != 1)
                return new BadRequestResult();

            var file = Request.Form.Files[0];
            // The buffer is sized from the uploaded file's length, and ReadExactlyAsync fills all
            // of it, throwing if the stream ends early.
            var data = new byte[file.Length];
            await using (var s = file.OpenReadStream())
            {
                await s.ReadExactlyAsync(data, CancellationToken.None);
            }

            // The name is used as both language values of the localized name.
            var localizationValues = new LanguageValuesModel(name, name);
            // The optional route segment may arrive as the text "null"; that text, a missing value
            // and an empty string all become an empty description.
            description = string.IsNullOrEmpty(description) || description == "null"
                ? ""
                : description;
            await excelReportService.CreateExcelTemplateAsync(localizationValues, description, FileNameHelper.GetFileName(file), data);
            
            // Answers 201 with the template name as the body.
            return new ObjectResult(name) { StatusCode = 201 };
        }

        [HttpGet("downloadExcelReportTemplate/{excelReportTemplateId}")]
        public ActionResult DownloadExcelReportTemplate(long excelReportTemplateId)
        {
            var excelReportTemplate = dbContext.Session.Query.Single<ExcelReportTemplate>(excelReportTemplateId);

            // When override data exists, both the file bytes and the file name come from it,
            // otherwise both come from the template, so content and name always belong together.
            var fileContent = excelReportTemplate.OverrideData == null
                ? excelReportTemplate.File
                : excelReportTemplate.OverrideData.File;
            
            var fileName = excelReportTemplate.OverrideData == null
                ? excelReportTemplate.FileName
                : excelReportTemplate.OverrideData.FileName;

            var fileContentResult = new FileContentResult(fileContent, MimeTypeHelper.Get(Path.GetExtension(fileName)))
            {
                FileDownloadName = fileName
            };

            return fileContentResult;
        }

        [HttpGet("getExcelReportTemplateName/{excelReportTemplateId}")]
        public string GetExcelReportTemplateName(long excelReportTemplateId)
        {
            var excelReportTemplate = dbContext.Session.Query.Single<ExcelReportTemplate>(excelReportTemplateId);
            return excelReportTemplate.Name;
        }

        [HttpGet("getExcelReportTemplate/{excelReportTemplateId}")]
        public ExcelReportTemplateModel GetExcelReportTemplate(long excelReportTemplateId)
        {
            var t = dbContext.Session.Query.Single<ExcelReportTemplate>(excelReportTemplateId);

            // IsOverriden only reports whether override data exists; the name and file name come
            // from the template's GetActual helpers.
            return new ExcelReportTemplateModel
            {
                Id = t.Id,
                Name = t.GetActualName(),
                FileName = t.GetActualFileName(),
                Description = t.Description,
                IsOverriden = t.OverrideData != null
            };
        }

        [HttpPost("excelReportTemplates")]
        public GridRequestResult<ExcelReportTemplateModel> ExcelReportTemplates([FromBody] GridRequestOptions gridOptions)
        {
            // ToArray loads every template and builds the models in memory before AsQueryable, so
            // the grid filtering, sorting and paging run over the in-memory array, not in the
            // database query.
            return dbContext.Session.Query.All<ExcelReportTemplate>()
                .Select(t => new ExcelReportTemplateModel
                {
                    Id = t.Id,
                    Name = t.GetActualName(),
                    FileName = t.GetActualFileName(),
                    Description = t.Description,
                    IsOverriden = t.OverrideData != null
                })
                .ToArray()
                .AsQueryable()
                .ToGridRequestResult(gridOptions);
        }

        [HttpPost("getExcelReportTemplatesUrlTotalCount")]
        public int GetExcelReportTemplatesUrlTotalCount([FromBody] GridRequestOptions gridOptions)
        {
            // Counts over the template query with the same grid options, without building models.
            return dbContext.Session.Query.All<ExcelReportTemplate>().GetCount(gridOptions);
        }

        [HttpPost("getReports")]
        public GridRequestResult<ReportInfoLocalized> GetReports([FromBody] GridRequestOptions gridOptions, [FromServices] ICurrentUserProvider userProvider)
        {
            var userId = userProvider.GetCurrentUserId();
            // Only the current user's reports are listed; GetAllReports lists everyone's and needs
            // the template-management permission.
            return generatedReportsStore.GetReports(userId)
                .ToGridRequestResult(gridOptions, ReportInfoLocalized.Create, GridRequestProcessor.CamelCaseRenamer);
        }

        [Demand(ExcelReportPermission.ManageReportTemplates)]
        [HttpPost("getAllReports")]
        public GridRequestResult<ReportInfoLocalized> GetAllReports([FromBody] GridRequestOptions gridOptions)
        {
            return generatedReportsStore.GetReports().ToGridRequestResult(gridOptions, ReportInfoLocalized.Create, GridRequestProcessor.CamelCaseRenamer);
        }

        [Demand(ExcelReportPermission.ManageReportTemplates)]
        [HttpPost("removeExcelReportTemplate/{excelReportTemplateId}")]
        public async Task RemoveExcelReportTemplate(long excelReportTemplateId)
        {
            await excelReportService.RemoveReportTemplateAsync(excelReportTemplateId);
        }

        [Demand(ExcelReportPermission.ManageReportTemplates)]
        [HttpPost("saveExcelReportTemplate/{excelReportTemplateId}/{name}/{description?}")]
        public async Task<ActionResult> SaveExcelReportTemplate(long excelReportTemplateId, string name, string description)
        {
            // Unlike creation, a request without exactly one file is not rejected; it updates only
            // the name and description through the overload without file arguments.
            var containsFile = Request.Form?.Files != null && Request.Form.Files.Count == 1;
            var excelReportTemplate = dbContext.Session.Query.Single<ExcelReportTemplate>(excelReportTemplateId);

            // Here the text "null" becomes null, not the empty string used on creation, and an
            // empty description is passed on as given.
            if (description == "null")
                description = null;

            if (containsFile)
            {
                var file = new byte[Request.Form.Files[0].Length];
                using (var s = Request.Form.Files[0].OpenReadStream())
                {
                    // The whole file is read into a buffer of its declared length, as on creation.
                    await s.ReadExactlyAsync(file, CancellationToken.None);
                }
                
                await excelReportService.UpdateTemplateAsync(excelReportTemplate, name, description, FileNameHelper.GetFileName(Request.Form.Files[0]), file, false);
            }
            else
            {
                await excelReportService.UpdateTemplateAsync(excelReportTemplate, name, description);
            }
            // Answers 200 with the name, unlike the 201 of creation.
            return new ObjectResult(name);
        }

        /// <summary>
        /// Reset excel template file to default
        /// </summary>
        [Demand(ExcelReportPermission.ManageReportTemplates)]
        [HttpPost("{excelReportTemplateId}/resetToDefault")]
        public async Task ResetToDefault(long excelReportTemplateId)
        {
            await excelReportService.ResetToDefaultAsync(excelReportTemplateId);
        }

        /// <summary>
        /// Get excel report options (filters)
        /// </summary>
        [HttpGet("getReportOptions/{excelReportTemplateId}")]
        public async Task<object[]> GetReportOptions(long excelReportTemplateId)
        {
            // Each filter option is wrapped in an object with a single option property, so the
            // JSON is an array of objects such as [{"option": ...}].
            return (await excelReportService.GetFilterOptionsAsync(excelReportTemplateId)).Select(o => (object) new {option = o})
                .ToArray();
        }

        public ExcelReportController(IDatabaseContext dbContext,
            ReportBuildCoordinator reportsBuilderCoordinator,
            ExcelReportService excelReportService,
            GeneratedReportsStore generatedReportsStore)
        {
            this.dbContext = dbContext;
            this.reportsBuilderCoordinator = reportsBuilderCoordinator;
            // Only the report service is checked for null here; a null in any other dependency
            // shows up only when an action uses it.
            this.excelReportService = excelReportService ?? throw new System.ArgumentNullException(nameof(excelReportService));
            this.generatedReportsStore = generatedReportsStore;
        }
    }
}
