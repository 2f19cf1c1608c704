/*
 * Starts report builds. RunReport finds the template info, resolves the user, derives the output
 * file name and passes the options to the build coordinator, returning the file's Guid;
 * BuildReportAsync also waits for that file and reads it from the generated reports store.
 * GetReportOptionsAsync returns a template's filter options, from the Excel service for Excel
 * templates and otherwise from the template's JSON filter list, decoded by ReportFilterSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Services;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.DORSANEX.Model.ExcelReport;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportService
{
    private readonly ReportBuildCoordinator reportBuildCoordinator;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly ExcelReportService excelReportService;
    private readonly GeneratedReportsStore generatedReportsStore;

    private readonly IRepository<ExcelReportTemplate> excelReportTemplates;
    private readonly IRepository<ReportTemplateLocalizedInfoDto> reportTemplateInfoRepository;
    private readonly IUserStore userStore;

    public ReportService(
        ReportBuildCoordinator reportsBuildCoordinator,
        GeneratedReportsStore generatedReportsStore,
        IDateTimeOffsetProvider dateTimeOffsetProvider,
        ExcelReportService excelReportService,
        IUserStore userStore,
        IRepository<ExcelReportTemplate> excelReportTemplates,
        IRepository<ReportTemplateLocalizedInfoDto> reportTemplateInfoRepository)
    {
        reportBuildCoordinator = reportsBuildCoordinator;
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        this.excelReportService = excelReportService;
        this.generatedReportsStore = generatedReportsStore;
        this.userStore = userStore;
        this.excelReportTemplates = excelReportTemplates;
        this.reportTemplateInfoRepository = reportTemplateInfoRepository;
    }

    /// <summary>
    /// A given output name is only filtered and used as is; derived names get the current time
    /// appended, so Sales becomes Sales followed by yyyy.MM.dd HH_mm.
    /// </summary>
    private string CoerceFileName(ReportUrlDataModel data, ReportTemplateLocalizedInfoDto template)
    {
        if (!string.IsNullOrEmpty(data.OutputFileName))
        {
            return FileNameHelper.GetFilteredFileName(data.OutputFileName, string.Empty);
        }

        string name;
        if (template.BuilderGuid == DorsanexReportBuilderId.Excel)
        {
            // Throws InvalidOperationException when no Excel template has a ReportId equal to the
            // template's Guid.
            var excelTemplate = excelReportTemplates.Get().First(excelTemplate => excelTemplate.ReportId == template.Guid);

            name = FileNameHelper.GetFilteredFileName(excelTemplate.Name, string.Empty);
            // Falls back to GetActualFileName when filtering leaves the template name empty.
            if (string.IsNullOrEmpty(name))
            {
                name = excelTemplate.GetActualFileName();
            }
        }
        else
        {
            name = template.Name;
        }

        return $"{name} {dateTimeOffsetProvider.Now:yyyy.MM.dd HH_mm}";
    }

    public Guid RunReport(Guid reportTemplateId, ReportUrlDataModel data, long userId)
    {
        // An unknown template id throws InvalidOperationException before any user lookup or build
        // starts.
        var template = reportTemplateInfoRepository.Get().FirstOrDefault(r => r.Guid == reportTemplateId) ?? throw new InvalidOperationException($"Report ${reportTemplateId} not found");
        var user = userStore.GetUserInfo(userId);
        var outputFileName = CoerceFileName(data, template);

        var reportOptions = new ReportOptions
        {
            Filters = data.Filter,
            Name = outputFileName,
            User = user,
            ReportTemplateId = reportTemplateId,
            ReportTemplateName = template.Name,
        };
        var fileGuid = reportBuildCoordinator.GenerateReport(reportOptions);
        return fileGuid;
    }

    public async Task<ReportFile> BuildReportAsync(Guid reportTemplateId, ReportUrlDataModel data, long userId)
    {
        var fileGuid = RunReport(reportTemplateId, data, userId);
        // The default token means this wait cannot be cancelled from here.
        await reportBuildCoordinator.WaitForFileAsync(fileGuid, default);
        return generatedReportsStore.GetReport(fileGuid);
    }

    public async Task<IEnumerable<string>> GetReportOptionsAsync(Guid templateGuid)
    {
        // SingleOrDefault also throws when two templates share the Guid, unlike the lookup in
        // RunReport.
        var template = reportTemplateInfoRepository.Get().SingleOrDefault(x => x.Guid == templateGuid) ?? throw new InvalidOperationException($"Report ${templateGuid} not found");

        if (template.BuilderGuid == DorsanexReportBuilderId.Excel)
        {
            return await excelReportService.GetFilterOptionsAsync(templateGuid);
        }

        return ReportFilterSerializer.Deserialize(template.Filters);
    }
}

internal static class ReportFilterSerializer
{
    internal static IEnumerable<string> Deserialize(string filters)
    {
        // Json.NET by default manage null. For arrays, "[]" returns an empty IEnumerable
        // We don't allow null filters, so a null result becomes an empty filter list.
        return JsonConvert.DeserializeObject< string[]>(filters)
               ?? Enumerable.Empty<string>();
    }

    /// <summary>
    /// Produces a JSON array such as ["a","b"] that Deserialize reads back; a null list serializes
    /// to null, which Deserialize turns into an empty list.
    /// </summary>
    internal static string Serialize(IEnumerable<string> filterOptions)
    {
        return JsonConvert.SerializeObject(filterOptions);
    }
}
