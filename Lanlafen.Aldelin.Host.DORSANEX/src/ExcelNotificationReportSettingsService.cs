/*
 * Builds the Excel attachments for a signal notification from a report template. It loads the
 * template, reads the options the template supports, and from them picks one combined report, one
 * report per department, or one report per work center. Each report gets a filter string from
 * GetTemplateFilters and is built by the report service on behalf of the user found by a fixed
 * SID. A failed build is replaced by an error workbook, or by null if that also fails, and nulls
 * are dropped before the array is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using Lanlafen.Orm;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Repository;
using DORSANEX.Messenger.Client.Models;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

#pragma warning disable IDE0130

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ExcelNotificationReportSettingsService : NotificationReportSettingsService<ExcelNotificationReportSettings>
{
    /// <summary>
    /// Used only by the exception fallback, to render the error workbook.
    /// </summary>
    private readonly ExcelReportService excelReportService;
    /// <summary>
    /// Looks up the user whose Id is passed to BuildReportAsync.
    /// </summary>
    private readonly IUserStore userStore;
    private readonly IInScopeExecutor<ReportService> reportServiceExecutor;
    private readonly IInScopeExecutor<IRepository<ReportTemplateLocalizedInfoDto>> reportRepositoryExecutor;
    private readonly ILogger<ExcelNotificationReportSettingsService> logger;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public override async Task<Attachment[]> CreateAttachmentsAsync(SignalFireContext context, ExcelNotificationReportSettings excelReportSettings)
    {
        ArgumentNullException.ThrowIfNull(excelReportSettings);

        var reportTemplateId = excelReportSettings.ReportTemplateId;
        // First throws if no template has the configured Guid; that exception is not caught here,
        // so the whole call fails rather than falling back.
        var reportTemplate = reportRepositoryExecutor.ExecuteRead(r => r.Get().First(report => report.Guid == reportTemplateId));

        var attachments = new List<Attachment>();

        // A list of work centers takes priority over a single work center; when both are null the
        // result is an empty array.
        if (context.WorkCenters != null)
        {
            var reportOptions = await reportServiceExecutor.ExecuteReadAsync(async reportService =>
                await reportService.GetReportOptionsAsync(reportTemplateId));
            // If the template supports any of these filter options, reports are grouped by
            // department; otherwise "EquipmentId" support gives one report per work center, and
            // supporting neither gives no attachments.
            var departmentFilterOptions = new[] { "EquipmentIdList", "DepartmentAndEquipment", "Department", "Departments" };

            if (reportOptions.Any(o => departmentFilterOptions.Contains(o)))
            {
                if (excelReportSettings.SplitReportByDepartments)
                {
                    // Example: three work centers in departments 1, 1 and 2 give two groups, so
                    // the result is the combined "all" report followed by one report for each
                    // department, three attachments in total.
                    var groupsByDepartment = context.WorkCenters.GroupBy(workCenter => workCenter.DepartmentId).ToArray();

                    // With a single department the combined report would duplicate that
                    // department's report, so it is added only for two or more groups.
                    if (groupsByDepartment.Length > 1)
                    {
                        attachments.Add(await CreateAttachmentByDepartmentAsync(
                            excelReportSettings,
                            reportTemplate,
                            context,
                            localizer.Translate("all"),
                            context.WorkCenters.ToList()));
                    }

                    foreach (var group in groupsByDepartment)
                    {
                        // A group from GroupBy is never empty, so only a null DepartmentName falls
                        // back to an empty name.
                        var departmentName = group.FirstOrDefault()?.DepartmentName ?? "";
                        var attachment = await CreateAttachmentByDepartmentAsync(
                            excelReportSettings,
                            reportTemplate,
                            context,
                            departmentName,
                            group.ToList());
                        attachments.Add(attachment);
                    }
                }
                else
                {
                    attachments.Add(await CreateAttachmentByDepartmentAsync(
                        excelReportSettings,
                        reportTemplate,
                        context,
                        localizer.Translate("all"),
                        context.WorkCenters.ToList()));
                }
            }
            else if (reportOptions.Contains("EquipmentId"))
            {
                foreach (var workCenter in context.WorkCenters)
                {
                    attachments.Add(await CreateAttachmentByWorkCenterAsync(excelReportSettings, reportTemplate, context, workCenter));
                }
            }
        }
        else if (context.WorkCenter != null)
        {
            attachments.Add(await CreateAttachmentByWorkCenterAsync(excelReportSettings, reportTemplate, context, context.WorkCenter));
        }

        return attachments.Where(attachment => attachment is not null).OfType<Attachment>().ToArray();
    }

    private async Task<Attachment> CreateAttachmentByDepartmentAsync(
        ExcelNotificationReportSettings excelReportSettings,
        ReportTemplateLocalizedInfoDto template,
        SignalFireContext context,
        string departmentName,
        List<EquipmentModel> workCenters)
    {
        // Local time to the minute is part of the requested output name; the attachment's own name
        // comes from the FileName the report service returns.
        var fileName = $"{template.Name}_{departmentName}_{DateTime.Now:dd.MM.yy HH:mm}";

        return await CreateReportAttachmentAsync(excelReportSettings, template, context, workCenters, fileName);
    }

    private async Task<Attachment> CreateAttachmentByWorkCenterAsync(
        ExcelNotificationReportSettings excelReportSettings,
        ReportTemplateLocalizedInfoDto template,
        SignalFireContext context,
        EquipmentModel workCenter)
    {
        // A null work center or null Driverinfo puts "UnknownDriver" in the name.
        var driverInfo = workCenter?.Driverinfo ?? "UnknownDriver";
        var fileName = $"{template.Name}_{driverInfo}_{DateTime.Now:dd.MM.yy HH:mm}";

        return await CreateReportAttachmentAsync(excelReportSettings, template, context, [workCenter], fileName);
    }

    private async Task<Attachment> CreateReportAttachmentAsync(
        ExcelNotificationReportSettings excelReportSettings,
        ReportTemplateLocalizedInfoDto template,
        SignalFireContext context,
        List<EquipmentModel> workCenters,
        string fileName)
    {
        // Any failure in building filters, looking up the user or building the report becomes an
        // error attachment instead of ending the whole notification.
        try
        {
            var reportFilters = GetTemplateFilters(excelReportSettings, context, workCenters);
            var templateId = template.Guid;
            const string startSystemSignalsProcessSid = "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF";
            var user = userStore.GetUserInfoBySid(startSystemSignalsProcessSid);
            var report = await reportServiceExecutor.ExecuteReadAsync(async reportService =>
                await reportService.BuildReportAsync(templateId, new ReportUrlDataModel { Filter = reportFilters, OutputFileName = fileName }, user.Id));

            // The report's returned FileName, not the requested one, sets both the attachment name
            // and its MIME type.
            return CreateAttachment(report.FileBody, report.FileName);
        }
        catch (Exception ex)
        {
            return await CreateExceptionFallbackAsync(template.Name, ex);
        }
    }

    private static Attachment CreateAttachment(byte[] reportData, string fileName)
    {
        // The MIME type is derived only from the file extension.
        var mimeType = MimeTypeHelper.Get(Path.GetExtension(fileName));

        return new Attachment
        {
            Data = reportData,
            FileName = FileNameHelper.GetFilteredFileName(fileName, "_"),
            MediaType = mimeType
        };
    }

    private async Task<Attachment> CreateExceptionFallbackAsync(
        string name,
        Exception exception)
    {
        // The failure is logged before the fallback is tried, so it is recorded even when the
        // fallback also fails.
        logger.LogError(exception, "Build attachment {TemplateName} for email notification failed", name);

        try
        {
            // The localized "exceptionReportMessage" format receives the template name as {0} and
            // the exception message as {1}.
            var exceptionReport = await excelReportService.GetExceptionReportAsync(
                string.Format(localizer.Translate("exceptionReportMessage"), name, exception.Message), exception);

            return CreateAttachment(exceptionReport, $"{name}_{DateTime.Now:dd.MM.yy HH:mm}_error.xlsx");
        }
        catch (Exception subException)
        {
            logger.LogError(subException, "Build exception attachment ${TemplateName} for email notification failed", name);
            // Null tells CreateAttachmentsAsync to leave this report out; it filters nulls before
            // returning.
            return null;
        }
    }

    /// <summary>
    /// The cast below requires the settings to be ExcelNotificationReportSettings, although the
    /// parameter is the base type.
    /// </summary>
    private static string GetTemplateFilters(
        EmailNotificationReportSettings emailReportSettings,
        SignalFireContext context,
        List<EquipmentModel> workCenters)
    {
        // The context's single work center wins over the list; with neither, the id is 0 and the
        // indicator list will normally be empty.
        var workCenterId = (context.WorkCenter ?? workCenters.FirstOrDefault())?.Id ?? 0;

        // Loads the equipment through the ORM query and takes its indicator ids; if no equipment
        // matches, the list is empty.
        var workCenterIndicatorIds = Query.All<Equipment>()
            .SingleOrDefault(workCenter => workCenter.Id == workCenterId)?
            .Indicators.Select(indicator => indicator.Id).ToList() ?? [];

        var startDate = StartDate(emailReportSettings);
        var endDate = EndDate(emailReportSettings);
        var templateSettings = ((ExcelNotificationReportSettings)emailReportSettings).TemplateSettings;
        // An empty work-center list falls back to all of the context's work centers.
        var equipmentIds = (workCenters.Count > 0 ? workCenters : context.WorkCenters).Select(workCenter => workCenter.Id).ToList();

        return ExcelReportFilterFormat.EncodeFilters(workCenterId, equipmentIds, workCenterIndicatorIds, startDate, endDate, templateSettings);
    }

    public ExcelNotificationReportSettingsService(
        ExcelReportService excelReportService,
        IUserStore userStore,
        IInScopeExecutor<ReportService> reportServiceExecutor,
        ILogger<ExcelNotificationReportSettingsService> logger,
        ILocalizationService<LocalizationResources> localizer,
        IInScopeExecutor<IRepository<ReportTemplateLocalizedInfoDto>> reportRepositoryExecutor)
    {
        this.excelReportService = excelReportService;
        this.userStore = userStore;
        this.logger = logger;
        this.localizer = localizer;
        this.reportServiceExecutor = reportServiceExecutor;
        this.reportRepositoryExecutor = reportRepositoryExecutor;
    }
}
